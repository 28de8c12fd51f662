// Stand-in for Xamarin.Forms.Platform.Android and the Android-side packages the head calls (Firebase
// messaging, AndroidX notifications, Plugin.CurrentActivity, Plugin.AudioRecorder, the Android parts of
// Plugin.Permissions and Xamarin.Essentials). Forms.Init gives Xamarin.Forms its platform services on
// the main loop; LoadApplication shows each page the app sets as MainPage, and answers its alerts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static bool initialized;

        /// <summary>The alerts the pages showed, each answered with its first button.</summary>
        public static List<AlertArguments> Alerts { get; } = new List<AlertArguments>();

        public static void Init(Context activity, Bundle bundle)
        {
            Device.PlatformServices = new AndroidPlatformServices();
            Device.SetIdiom(TargetIdiom.Phone);
            if (initialized) return;
            initialized = true;
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Subscribe<Page, AlertArguments>(Alerts, Page.AlertSignalName, (page, arguments) =>
            {
                Alerts.Add(arguments);
                arguments.SetResult(arguments.Accept != null);
            });
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class AndroidPlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Always Light, whatever the phone's dark-mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);

            public Ticker CreateTicker() => new LooperTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: case NamedSize.Caption: return 12;
                    case NamedSize.Medium: case NamedSize.Body: case NamedSize.Subtitle: return 16;
                    case NamedSize.Large: return 20;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                using (var client = new HttpClient())
                    return new MemoryStream(await client.GetByteArrayAsync(uri, cancellationToken));
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            /// <summary>
            /// Opens nothing, whereas Android hands the URI to another app such as a browser.
            /// </summary>
            public void OpenUriAction(Uri uri)
            {
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                void Tick()
                {
                    if (callback()) Looper.MainLooper.PostDelayed(Tick, interval);
                }
                Looper.MainLooper.PostDelayed(Tick, interval);
            }

            public void QuitApplication()
            {
            }

            /// <summary>
            /// Every view measures 0 by 0, because no native view is created.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));
        }

        /// <summary>
        /// Sends animation frames of 16 ms one after another on the main loop, without waiting for the
        /// clock: an animation ends a few dozen loop turns after it starts, as it would after a few frames.
        /// </summary>
        class LooperTicker : Ticker
        {
            bool enabled;

            protected override void EnableTimer()
            {
                enabled = true;
                Looper.MainLooper.Post(Frame);
            }

            protected override void DisableTimer() => enabled = false;

            void Frame()
            {
                if (!enabled) return;
                SendSignals(16);
                if (enabled) Looper.MainLooper.Post(Frame);
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Application application)
        {
            Page shown = null;
            void Show()
            {
                if (application.MainPage == shown) return;
                shown?.SendDisappearing();
                shown = application.MainPage;
                shown.IsPlatformEnabled = true;
                AndroidHost.OnScreenShown(shown);
                shown.SendAppearing();
            }
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage)) Show();
            };
            Show();
            application.SendStart();
        }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivity();

        class CurrentActivity : ICurrentActivity
        {
            public Activity Activity { get; private set; }

            /// <summary>
            /// Keeps only the activity passed here, whereas the real plugin follows later
            /// activities through lifecycle callbacks.
            /// </summary>
            public void Init(Activity activity, Bundle bundle) => Activity = activity;
        }
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>
        /// Drops the results, whereas the real plugin completes the pending permission request with
        /// them.
        /// </summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
        {
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Does nothing, whereas the real call hands Xamarin.Essentials the activity its features
        /// need.
        /// </summary>
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }
}

namespace Plugin.AudioRecorder
{
    /// <summary>Records a short silent WAV file to a real path.</summary>
    public class AudioRecorderService
    {
        string path;
        TaskCompletionSource<string> recording;

        public bool StopRecordingOnSilence { get; set; }
        public bool StopRecordingAfterTimeout { get; set; }

        /// <summary>
        /// Writes the whole silent file at once. StopRecordingOnSilence and
        /// StopRecordingAfterTimeout are ignored, so the inner task ends only when StopRecording is
        /// called.
        /// </summary>
        public Task<Task<string>> StartRecording()
        {
            path = Path.Combine(Path.GetTempPath(), "evbera-" + Guid.NewGuid().ToString("N") + ".wav");
            File.WriteAllBytes(path, SilentWav(8000));
            recording = new TaskCompletionSource<string>();
            return Task.FromResult(recording.Task);
        }

        public Task StopRecording()
        {
            recording?.TrySetResult(path);
            return Task.CompletedTask;
        }

        /// <summary>The file of the last recording, or null when none was made.</summary>
        public string GetAudioFilePath() => path;

        static byte[] SilentWav(int samples)
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + samples * 2);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(8000);
                writer.Write(16000);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(samples * 2);
                writer.Write(new byte[samples * 2]);
            }
            return stream.ToArray();
        }
    }

    public class AudioPlayer
    {
        /// <summary>
        /// Plays nothing and returns at once.
        /// </summary>
        public void Play(string pathToAudioFile)
        {
        }
    }
}

namespace Firebase.Messaging
{
    public class RemoteMessage
    {
        readonly Notification notification;

        public RemoteMessage(string from, Notification notification)
        {
            From = from;
            this.notification = notification;
        }

        public string From { get; }

        public Notification GetNotification() => notification;

        public class Notification
        {
            public Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public override IBinder OnBind(Intent intent) => null;
    }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Builder
        {
            readonly Notification notification;

            public Builder(Context context, string channelId)
            {
                notification = new Notification { ChannelId = channelId };
            }

            public Builder SetSmallIcon(int icon) => With(() => notification.SmallIcon = icon);
            public Builder SetLargeIcon(global::Android.Graphics.Bitmap icon) => With(() => notification.LargeIcon = icon);
            public Builder SetContentTitle(string title) => With(() => notification.Title = title);
            public Builder SetContentText(string text) => With(() => notification.Text = text);
            public Builder SetSound(global::Android.Net.Uri sound) => With(() => notification.Sound = sound);
            public Builder SetContentIntent(PendingIntent intent) => With(() => notification.ContentIntent = intent);

            /// <summary>
            /// Returns the same Notification each time, so setters called after Build still change
            /// a notification already built, unlike NotificationCompat, which builds a new one.
            /// </summary>
            public Notification Build() => notification;

            Builder With(Action set)
            {
                set();
                return this;
            }
        }
    }
}
