/*
 * Saves "FineChiamataPage" under the "page" setting, then opens MainActivity from this service in
 * a new task. The service is only started, never bound, so OnBind returns no binder.
 */
using Android.App;
using Android.Content;
using Android.OS;

using Plugin.Settings;

namespace Evbera.Droid
{
    [Service(Exported = false, Enabled = true, Name = "net.evbera.ppm.FineChiamataPageService")]
    public class FineChiamataPageService : Service
    {
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            CrossSettings.Current.AddOrUpdateValue("page", "FineChiamataPage");

            // apre la pagina FineChiamataPage
            Intent openIntent = new Intent(this, typeof(MainActivity));
            // Android requires NewTask when an activity is started from a service's context rather
            // than from an activity.
            openIntent.AddFlags(ActivityFlags.NewTask);
            StartActivity(openIntent);

            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }
}
