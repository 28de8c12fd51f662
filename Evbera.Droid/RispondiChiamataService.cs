/*
 * Answers an incoming phone call on request, once per request. Each start command checks the
 * "answerPhoneCall" setting. When it reads "yes", the service sends a headset-hook key event as a
 * media-button broadcast and resets the flag to "no".
 */
using System;
using System.Collections.Generic;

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
    [Service(Exported = false, Enabled = true, Name = "net.evbera.ppm.RispondiChiamataService")]
    class RispondiChiamataService : Service
    {
        /// <summary>
        /// Set in OnCreate to the service itself and used as the sender of the broadcast.
        /// </summary>
        private Context context;

        public override void OnCreate()
        {
            base.OnCreate();
            context = this;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            string answerPhoneCall = CrossSettings.Current.GetValueOrDefault("answerPhoneCall", "");
            // Any value other than exactly "yes", including a missing key, leaves the call alone
            // and only keeps the service sticky.
            if (answerPhoneCall.Equals("yes"))
            {
                // risponde alla chiamata
                Intent rispondiChiamata = new Intent(Intent.ActionMediaButton);
                // The Up action of the Headsethook key travels as the broadcast's key-event extra,
                // the same shape as a wired headset's button press.
                rispondiChiamata.PutExtra(Intent.ExtraKeyEvent, new KeyEvent(KeyEventActions.Up, Keycode.Headsethook));
                // The ordered broadcast is delivered only to receivers holding CALL_PRIVILEGED,
                // one at a time.
                context.SendOrderedBroadcast(rispondiChiamata, "android.permission.CALL_PRIVILEGED");
                // Resetting to "no" stops a later start command from sending the key event a
                // second time.
                CrossSettings.Current.AddOrUpdateValue("answerPhoneCall", "no");
            }

            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
