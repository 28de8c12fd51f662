// Stand-ins for the device plugins the shared pages call: Connectivity (this machine's network),
// Permissions (each starts not granted; a request grants it, as a user who taps Allow), Geolocator
// (the position in EVBERA_POSITION, "lat,lon"; EVBERA_GPS=off turns it off) and FilePicker (the file
// named by EVBERA_FILE, with its real bytes; none named: the user cancelled).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;
using Plugin.FilePicker.Abstractions;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new Connectivity();

        class Connectivity : IConnectivity
        {
            public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                n.OperationalStatus == OperationalStatus.Up
                || n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down);
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }

    public enum Permission { Unknown, Location, Microphone, Phone, Storage }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();
        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
    }

    public abstract class BasePermission
    {
    }
}

namespace Plugin.Permissions
{
    public class LocationPermission : BasePermission { }
    public class MicrophonePermission : BasePermission { }
    public class PhonePermission : BasePermission { }
    public class StoragePermission : BasePermission { }

    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new Permissions();

        class Permissions : IPermissions
        {
            readonly HashSet<Type> granted = new HashSet<Type>();

            public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
            {
                lock (granted)
                    return Task.FromResult(granted.Contains(typeof(T)) ? PermissionStatus.Granted : PermissionStatus.Denied);
            }

            public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
            {
                lock (granted)
                    granted.Add(typeof(T));
                return Task.FromResult(PermissionStatus.Granted);
            }

            /// <summary>
            /// Always false here; on Android the real plugin gives true once the user has denied
            /// the permission before.
            /// </summary>
            public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(false);
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public interface IGeolocator
    {
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new Geolocator();

        class Geolocator : IGeolocator
        {
            public bool IsGeolocationAvailable => true;

            public bool IsGeolocationEnabled => Environment.GetEnvironmentVariable("EVBERA_GPS") != "off";

            /// <summary>
            /// Timeout and token are ignored here, so the call never times out or cancels as the
            /// real plugin's does.
            /// </summary>
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
            {
                var parts = (Environment.GetEnvironmentVariable("EVBERA_POSITION") ?? "45.4642,9.19").Split(',');
                return Task.FromResult(new Position
                {
                    Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                    Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture),
                });
            }
        }
    }
}

namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
        public byte[] DataArray { get; set; }
    }

    public interface IFilePicker
    {
        Task<FileData> PickFile(string[] allowedTypes = null);
    }
}

namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static IFilePicker Current { get; } = new FilePicker();

        class FilePicker : IFilePicker
        {
            /// <summary>
            /// allowedTypes is ignored, so any named file is returned, whereas the real picker
            /// offers only files of the allowed types.
            /// </summary>
            public Task<FileData> PickFile(string[] allowedTypes = null)
            {
                var path = Environment.GetEnvironmentVariable("EVBERA_FILE");
                if (string.IsNullOrEmpty(path)) return Task.FromResult<FileData>(null);
                return Task.FromResult(new FileData { FileName = Path.GetFileName(path), FilePath = path, DataArray = File.ReadAllBytes(path) });
            }
        }
    }
}
