/*
 * Hosts the Android side of a Xamarin.Forms app. The launcher activity initialises its plugins,
 * starts background services, fills the shared static alert builder, recorder and player, then
 * loads the shared App. Two of the services start only when a stored "idInterprete" setting is
 * non-empty. A Firebase messaging service turns incoming messages into a system notification that
 * reopens the activity. NativeHelper is registered through the Dependency attribute so shared code
 * can reach it via DependencyService; it acts on whatever activity CrossCurrentActivity reports,
 * so it relies on the activity's OnCreate having run first.
 */
using System;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Content;
using Android.App;
using Android.Media;
using AndroidX.Core.App;
using Android.Widget;
using Plugin.CurrentActivity;
using Xamarin.Forms.Platform.Android;
using Evbera;



using Plugin.Permissions;
using Android;


using System.Timers;

using Android.Graphics;
using System.Collections.Generic;
using Android.Content;
using Android.Views.InputMethods;
using Firebase.Messaging;
using Android.Speech;
using Plugin.Geolocator;
using Xamarin.Forms;
using Plugin.Settings;

[assembly: Dependency(typeof(Evbera.Droid.NativeHelper))]

namespace Evbera.Droid
{
    [Activity(Icon = "@drawable/icona", Theme = "@style/MainTheme", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation, WindowSoftInputMode = SoftInput.StateHidden)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Created in OnCreate and bound to that activity instance, so it stays null until the
        /// activity has been created.
        /// </summary>
        public static AlertDialog.Builder alert;

        /// <summary>
        /// Both are set up once in OnCreate and shared statically; with both auto-stop options off,
        /// a recording ends only when it is stopped explicitly.
        /// </summary>
        public static Plugin.AudioRecorder.AudioRecorderService recorder;
        public static Plugin.AudioRecorder.AudioPlayer player;

        protected override void OnCreate(Bundle bundle)
        {
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // Runs before base.OnCreate so the plugin tracks this activity from the start;
            // NativeHelper reads the current activity through it.
            CrossCurrentActivity.Current.Init(this, bundle);
            base.OnCreate(bundle);
            // Forms, Essentials and Popup must all be initialised before LoadApplication builds
            // the shared App.
            Xamarin.Forms.Forms.Init(this, bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);
            Rg.Plugins.Popup.Popup.Init(this, bundle);

            StartService(new Intent(this, typeof(IncomingCallReceiverService)));
            // An empty default means no interpreter id is stored, and then only the incoming-call
            // service is started.
            string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
            if (!String.IsNullOrEmpty(idInterprete))
            {
                StartService(new Intent(this, typeof(UpdateLocationService)));
                StartService(new Intent(this, typeof(TraduzioneDocumentoUtentePageService)));

            }

            alert = new AlertDialog.Builder(this);

            recorder = new Plugin.AudioRecorder.AudioRecorderService
            {
                StopRecordingOnSilence = false,
                StopRecordingAfterTimeout = false,
            };
            player = new Plugin.AudioRecorder.AudioPlayer();
            LoadApplication(new App());
        }

        /// <summary>
        /// Hands the result to Plugin.Permissions so its pending permission requests can complete,
        /// then lets the base class handle it too.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }




    }


    /// <summary>
    /// Receives Firebase messaging events through the intent filter; not exported, so only the
    /// system and this app can start it.
    /// </summary>
    [Service(Name = "net.evbera.ppm.MyFirebaseMessagingService", Enabled = true, Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        // These fields persist across messages, so a data-only message with no notification
        // payload is shown with the title and body of the previous notification message, or with
        // the app's name and empty text if none came before.
        string title = "", message = "";

        const string TAG = "MyFireBaseMessagingService";
        public override void OnMessageReceived(Firebase.Messaging.RemoteMessage remoteMessage)
        {
            if (remoteMessage.GetNotification() != null)
            {
                //These is how most messages will be received
                Android.Util.Log.Debug(TAG, "From: " + remoteMessage.From);
                title = remoteMessage.GetNotification().Title;
                message = remoteMessage.GetNotification().Body;

            }
            SendPushNotification(title, message);


        }


        void SendPushNotification(string title, string message)



        {

            var intent = new Intent(this, typeof(MainActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            // OneShot makes the pending intent usable once, and ClearTop returns to an existing
            // MainActivity instead of stacking a new one.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);
            NotificationManager notificationManager = (NotificationManager)this.GetSystemService(Context.NotificationService);
            NotificationCompat.Builder notificationBuilder;



            // Notification channels exist from Android 8 (API 26) onward; on older versions the
            // "1" passed to the builder has no effect.
            if (Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                // Called for every message, but recreating a channel with the same id and values
                // does nothing, so repeated calls are harmless.
                NotificationChannel channel = new NotificationChannel("1", "notifica", NotificationImportance.High);
                notificationManager?.CreateNotificationChannel(channel);
                notificationBuilder = new NotificationCompat.Builder(this, channel.Id);

            }
            else
            {
                notificationBuilder = new NotificationCompat.Builder(this, "1");

            }
            var defaultSoundUri = RingtoneManager.GetDefaultUri(RingtoneType.Notification);
            notificationBuilder
                      .SetSmallIcon(Resource.Drawable.xamagonblue96)
                      .SetLargeIcon(BitmapFactory.DecodeResource(this.Resources, Resource.Drawable.icona))
                      .SetContentTitle(string.IsNullOrEmpty(title) ? GetString(Resource.String.app_name) : title)
                      .SetContentText(message)
                      .SetSound(defaultSoundUri)
                      .SetContentIntent(pendingIntent);
            // The fixed id 1 means each new notification replaces the previous one instead of
            // adding another.
            notificationManager?.Notify(1, notificationBuilder.Build());
            Android.Util.Log.Debug(TAG, "Notification Message Body: " + message);
        }
    }

    public class NativeHelper : INativeHelper
    {
        public void AnswerPhoneCall()
        {

        }

        public void NascondiTastiera()
        {
            var currentActivity = CrossCurrentActivity.Current.Activity;
            InputMethodManager inputMethodManager = InputMethodManager.FromContext(currentActivity);
            // Uses the current activity's decor view token; the NotAlways flag leaves the keyboard
            // up if it was shown with a forced request.
            inputMethodManager.HideSoftInputFromWindow(currentActivity.Window.DecorView.WindowToken, HideSoftInputFlags.NotAlways);
        }



       /// <summary>
       /// Starts the same two services as OnCreate does for a stored interpreter id; starting an
       /// already running started service only delivers another start command to it.
       /// </summary>
       public void  StartServiceInterpreti()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            activity.StartService(new Intent(activity, typeof(UpdateLocationService)));
            activity.StartService(new Intent(activity, typeof(TraduzioneDocumentoUtentePageService)));
        }

    }

}
