/*
 * Each start command writes "RichiestaUtentePage" under the "page" setting and then launches
 * MainActivity in a new task. The setting is written first, so it already holds this page name
 * when the activity starts.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Plugin.Settings;

using Xamarin.Forms;

namespace Evbera.Droid

{
    [Service(Exported = false, Enabled = true, Name = "net.evbera.ppm.RichiestaUtentePageService")]
    public class RichiestaUtentePageService : Service
    {
        public override void OnCreate()
        {
            base.OnCreate();
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            CrossSettings.Current.AddOrUpdateValue("page", "RichiestaUtentePage");

            // apre la pagina RichiestaUtentePage
            Intent openIntent = new Intent(this, typeof(MainActivity));
            // Android requires NewTask when an activity is started from a Service, which is not an
            // Activity context.
            openIntent.AddFlags(ActivityFlags.NewTask);
            StartActivity(openIntent);

            // Sticky asks the system to re-create the service if it is killed, which calls this
            // method again with a null intent and launches the activity again.
            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            // Returning null means the service can only be started, never bound.
            return null;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
