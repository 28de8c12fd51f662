// Stand-in for the Android API the head calls: contexts, activities, services, intents, broadcasts,
// dialogs, notifications, media and the keyboard. Services, activities and broadcasts go through the
// main loop as on a phone; what is shown, played or notified is kept in AndroidHost for a test to read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android
{
    /// <summary>Placeholder of the namespace.</summary>
    public static class Manifest
    {
    }
}

namespace Android.Widget
{
    /// <summary>Placeholder of the namespace.</summary>
    public class Toast
    {
    }
}

namespace Android.Speech
{
    /// <summary>Placeholder of the namespace.</summary>
    public class RecognizerIntent
    {
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>Placeholder of the namespace.</summary>
    public class ContextCompat
    {
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>
        /// Writes to the debug output and returns 0, whereas Android's Log.Debug writes to logcat
        /// and returns the number of bytes written.
        /// </summary>
        public static int Debug(string tag, string msg)
        {
            System.Diagnostics.Debug.WriteLine(tag + ": " + msg);
            return 0;
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
    }

    public interface IBinder
    {
    }

    public class Binder : IBinder
    {
    }

    public interface IParcelable
    {
    }

    public class Handler
    {
        /// <summary>
        /// Always posts to the main looper and returns true, whereas a real Handler posts to the
        /// looper it was made on and returns false when that looper is quitting.
        /// </summary>
        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.MainLooper.PostDelayed(action, TimeSpan.FromMilliseconds(delayMillis));
            return true;
        }
    }

    public enum BuildVersionCodes { M = 23, N = 24, O = 26, P = 28, Q = 29 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>Settable, so a test can be an older phone.</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
        }
    }
}

namespace Android.Net
{
    public class Uri
    {
        public Uri(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}

namespace Android.Graphics
{
    public class Bitmap
    {
        public int ResourceId { get; internal set; }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeResource(Resources res, int id) => new Bitmap { ResourceId = id };
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>The text of a string resource, from the head's Resources/values/strings.xml.</summary>
        public string GetString(int id)
        {
            // Reads strings.xml from the output folder on every call, and an unknown id throws
            // from First, whereas Android throws Resources.NotFoundException.
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.FullName.EndsWith(".Resource+String"));
            var name = type.GetFields().First(f => f.IsLiteral && (int)f.GetRawConstantValue() == id).Name;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", "values", "strings.xml");
            return XDocument.Load(file).Root.Elements("string").First(e => (string)e.Attribute("name") == name).Value;
        }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }

    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Content
{
    public class Context
    {
        public const string NotificationService = "notification";
        public const string TelephonyService = "phone";

        public Resources Resources { get; } = new Resources();

        public string GetString(int resId) => Resources.GetString(resId);

        /// <summary>
        /// Knows only these two names and gives null for any other, with a new TelephonyManager on
        /// each call, unlike Android's many system services.
        /// </summary>
        public object GetSystemService(string name)
        {
            if (name == NotificationService) return AndroidHost.NotificationManager;
            if (name == TelephonyService) return new Telephony.TelephonyManager();
            return null;
        }

        public void StartService(Intent service) => AndroidHost.StartService(service);

        public void StartActivity(Intent intent) => AndroidHost.StartActivity(intent);

        public void SendBroadcast(Intent intent) => AndroidHost.SendBroadcast(intent);

        /// <summary>
        /// Ignores the permission and sends an ordinary broadcast, so there is no ordering by
        /// priority and no restriction to receivers holding the permission, as Android applies.
        /// </summary>
        public void SendOrderedBroadcast(Intent intent, string receiverPermission) => AndroidHost.SendBroadcast(intent);
    }

    [Flags]
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000 }

    public class Intent
    {
        public const string ActionMediaButton = "android.intent.action.MEDIA_BUTTON";
        public const string ExtraKeyEvent = "android.intent.extra.KEY_EVENT";

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action)
        {
            Action = action;
        }

        public string Action { get; }
        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);

        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        public string GetStringExtra(string name)
            => Extras != null && Extras.values.TryGetValue(name, out var value) ? value as string : null;

        public object GetExtra(string name)
            => Extras != null && Extras.values.TryGetValue(name, out var value) ? value : null;

        Intent Put(string name, object value)
        {
            Extras = Extras ?? new Bundle();
            Extras.values[name] = value;
            return this;
        }
    }

    public abstract class BroadcastReceiver
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager
    {
        public const string ActionPhoneStateChanged = "android.intent.action.PHONE_STATE";
        public const string ExtraState = "state";
        public const string ExtraStateRinging = "RINGING";
        public const string ExtraStateOffhook = "OFFHOOK";
        public const string ExtraStateIdle = "IDLE";
    }
}

namespace Android.Media
{
    public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4 }

    public static class RingtoneManager
    {
        /// <summary>
        /// Builds the path from the enum name, so only Notification matches Android's default URI;
        /// the real ringtone and alarm defaults end in ringtone and alarm_alert.
        /// </summary>
        public static Net.Uri GetDefaultUri(RingtoneType type) => new Net.Uri("content://settings/system/" + type.ToString().ToLower() + "_sound");
    }

    /// <summary>Plays nothing: keeps which raw resource was started, and whether it was stopped.</summary>
    public class MediaPlayer
    {
        public int ResourceId { get; private set; }
        public bool IsPlaying { get; private set; }

        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer { ResourceId = resid };

        public void SetVolume(float leftVolume, float rightVolume)
        {
        }

        public void Start()
        {
            IsPlaying = true;
            AndroidHost.Played.Add(this);
        }

        public void Stop() => IsPlaying = false;

        public void Release() => IsPlaying = false;
    }
}

namespace Android.Views
{
    public enum SoftInput { StateHidden = 2 }

    public enum KeyEventActions { Down = 0, Up = 1 }

    public enum Keycode { Headsethook = 79 }

    public class KeyEvent : IParcelable
    {
        public KeyEvent(KeyEventActions action, Keycode code)
        {
            Action = action;
            KeyCode = code;
        }

        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }

    public class View
    {
        public IBinder WindowToken { get; } = new OS.Binder();
    }

    public class Window
    {
        public View DecorView { get; } = new View();
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }

    public class InputMethodManager
    {
        public static InputMethodManager FromContext(Context context) => new InputMethodManager();

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            AndroidHost.KeyboardHidden++;
            return true;
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    public class Activity : Context
    {
        public Window Window { get; } = new Window();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Content.PM.Permission[] grantResults)
        {
        }

        /// <summary>
        /// Runs OnCreate and then OnResume, always with no saved state; Android calls OnStart
        /// between the two, and this stub has no such step.
        /// </summary>
        internal void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
            OnResume();
        }
    }

    public enum StartCommandResult { StickyCompatibility = 0, Sticky = 1, NotSticky = 2, RedeliverIntent = 3 }

    [Flags]
    public enum StartCommandFlags { Redelivery = 1, Retry = 2 }

    public abstract class Service : Context
    {
        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        public abstract IBinder OnBind(Intent intent);

        public virtual void OnDestroy()
        {
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
    }

    public class Dialog
    {
        public string Title { get; private set; }
        public string Message { get; internal set; }
        public string PositiveButton { get; internal set; }

        public void SetTitle(int titleId) => Title = AndroidHost.Context.GetString(titleId);

        public void Show() => AndroidHost.Dialogs.Add(this);
    }

    public class AlertDialog : Dialog
    {
        public class Builder
        {
            string message, positiveButton;

            public Builder(Context context)
            {
            }

            public Builder SetMessage(string message)
            {
                this.message = message;
                return this;
            }

            /// <summary>
            /// The handler is dropped and never called, whereas on Android it runs when the button
            /// is clicked.
            /// </summary>
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                positiveButton = text;
                return this;
            }

            public AlertDialog Create() => new AlertDialog { Message = message, PositiveButton = positiveButton };
        }
    }

    public class Notification
    {
        public string ChannelId { get; internal set; }
        public int SmallIcon { get; internal set; }
        public Graphics.Bitmap LargeIcon { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public Net.Uri Sound { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
    }

    public enum NotificationImportance { Low = 2, Default = 3, High = 4 }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
    }

    public class NotificationManager
    {
        public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();

        /// <summary>The notifications shown, by id: a new one with the same id replaces the old.</summary>
        public Dictionary<int, Notification> Shown { get; } = new Dictionary<int, Notification>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            // A repeated id keeps the first channel unchanged, whereas Android updates the
            // existing channel's name and description.
            if (!Channels.ContainsKey(channel.Id)) Channels[channel.Id] = channel;
        }

        public void Notify(int id, Notification notification) => Shown[id] = notification;
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, UpdateCurrent = 0x8000000 }

    public class PendingIntent
    {
        public Intent Intent { get; private set; }

        /// <summary>
        /// Ignores requestCode and flags and wraps the intent in a new object on each call. Android
        /// instead returns the existing PendingIntent for a matching intent and request code, and
        /// UpdateCurrent replaces its extras.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
            => new PendingIntent { Intent = intent };

        /// <summary>What a tap on the notification does: starts its activity.</summary>
        public void Send() => AndroidHost.StartActivity(Intent);
    }

    /// <summary>
    /// The system's side of the stand-in: starts services and activities and delivers broadcasts on the
    /// main loop, and keeps what was shown, played or notified.
    /// </summary>
    public static class AndroidHost
    {
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static int startId;

        /// <summary>The application's context, as a receiver gets it.</summary>
        public static Context Context { get; } = new Context();

        public static NotificationManager NotificationManager { get; private set; } = new NotificationManager();
        public static List<Dialog> Dialogs { get; } = new List<Dialog>();
        public static List<Media.MediaPlayer> Played { get; } = new List<Media.MediaPlayer>();
        public static List<Intent> Broadcasts { get; } = new List<Intent>();
        public static int KeyboardHidden { get; set; }

        /// <summary>The activity created last.</summary>
        public static Activity Activity { get; private set; }

        public static IReadOnlyDictionary<Type, Service> Services => services;

        /// <summary>Each screen shown by an activity (Xamarin.Forms page), in order.</summary>
        public static event Action<object> ScreenShown;

        internal static void OnScreenShown(object page) => ScreenShown?.Invoke(page);

        public static void StartService(Intent intent) => Looper.MainLooper.Post(() =>
        {
            if (!services.TryGetValue(intent.Component, out var service))
            {
                service = (Service)Activator.CreateInstance(intent.Component, true);
                services[intent.Component] = service;
                service.OnCreate();
            }
            // The returned StartCommandResult is discarded, so Sticky never brings a service back,
            // and the flags passed are always 0.
            service.OnStartCommand(intent, 0, ++startId);
        });

        public static void StartActivity(Intent intent) => Looper.MainLooper.Post(() =>
        {
            // Makes a new activity on every call, whatever the flags, and accepts a missing
            // NewTask from a non-activity context, where Android throws.
            Activity = (Activity)Activator.CreateInstance(intent.Component, true);
            Activity.PerformCreate(null);
        });

        /// <summary>A new instance of each receiver whose filter names the action gets it, as on a phone.</summary>
        public static void SendBroadcast(Intent intent) => Looper.MainLooper.Post(() =>
        {
            Broadcasts.Add(intent);
            foreach (var type in AppTypes().Where(t => t.GetCustomAttribute<BroadcastReceiverAttribute>() != null
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action))))
                ((BroadcastReceiver)Activator.CreateInstance(type, true)).OnReceive(Context, intent);
        });

        /// <summary>A push message handed to the app's messaging service, as the system does.</summary>
        public static void DeliverMessage(Firebase.Messaging.RemoteMessage message)
        {
            var type = AppTypes().First(t => t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains("com.google.firebase.MESSAGING_EVENT")));
            StartService(new Intent(Context, type));
            Looper.MainLooper.Post(() => ((Firebase.Messaging.FirebaseMessagingService)services[type]).OnMessageReceived(message));
        }

        /// <summary>Stops every service and forgets what was kept: a phone just switched on.</summary>
        public static void Reset()
        {
            foreach (var service in services.Values) service.OnDestroy();
            services.Clear();
            Activity = null;
            NotificationManager = new NotificationManager();
            Dialogs.Clear();
            Played.Clear();
            Broadcasts.Clear();
            KeyboardHidden = 0;
        }

        static IEnumerable<Type> AppTypes() => AppDomain.CurrentDomain.GetAssemblies()
            .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == "Android"))
            .SelectMany(a => a.GetTypes());
    }
}
