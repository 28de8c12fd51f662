// Stand-in for Xam.Plugins.Settings 2.x: one process-wide store of string and bool values, saved to a
// file (EVBERA_SETTINGS, else LocalApplicationData/Evbera/settings.txt) so that it survives a new start.
using System;
using System.Collections.Generic;
using System.IO;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue = default(T), string fileName = null);
        bool AddOrUpdateValue<T>(string key, T value, string fileName = null);
        void Clear(string fileName = null);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SettingsStore();
    }

    class SettingsStore : ISettings
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly string path = Environment.GetEnvironmentVariable("EVBERA_SETTINGS")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Evbera", "settings.txt");

        public SettingsStore()
        {
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                var value = Uri.UnescapeDataString(parts[2]);
                values[Uri.UnescapeDataString(parts[0])] = parts[1] == "b" ? (object)bool.Parse(value) : value;
            }
        }

        public T GetValueOrDefault<T>(string key, T defaultValue = default(T), string fileName = null)
        {
            lock (values)
                return values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
        }

        public bool AddOrUpdateValue<T>(string key, T value, string fileName = null)
        {
            lock (values)
            {
                // Any value but a bool is kept as its string, so reading it back as an int or
                // double gives the default, unlike the real plugin, which keeps those types;
                // fileName is ignored throughout.
                values[key] = value is bool ? (object)value : Convert.ToString(value) ?? "";
                Save();
            }
            return true;
        }

        public void Clear(string fileName = null)
        {
            lock (values)
            {
                values.Clear();
                Save();
            }
        }

        void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            var lines = new List<string>();
            foreach (var pair in values)
                lines.Add(Uri.EscapeDataString(pair.Key) + "\t" + (pair.Value is bool ? "b" : "s") + "\t"
                    + Uri.EscapeDataString(pair.Value is bool flag ? flag.ToString() : (string)pair.Value));
            File.WriteAllLines(path, lines);
        }
    }
}
