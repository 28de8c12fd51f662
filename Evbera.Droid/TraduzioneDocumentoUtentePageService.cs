/*
 * Polls a server every 10 seconds for a new document translation assigned to the interpreter. Each
 * tick posts the stored "idInterprete" to check_nuova_traduzione.php. When the reply is exactly
 * "Nuova traduzione", the service plays the raw ringtone02 sound, stores
 * "TraduzioneDocumentoUtentePage" under the "page" setting and launches MainActivity. The
 * MediaPlayer is held in a field so each new alert releases the previous one, and OnDestroy stops
 * it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Media;
using Android.Views;
using Android.Widget;

using Plugin.Connectivity;
using Plugin.Settings;

using Xamarin.Forms;

namespace Evbera.Droid

{
    [Service(Exported = false, Enabled = true, Name = "net.evbera.ppm.TraduzioneDocumentoUtentePageService")]
    class TraduzioneDocumentoUtentePageService : Service
    {
        private string linguaDevice;
        private Context context;
        /// <summary>
        /// At most one player is alive at a time: it is released before being replaced and when the
        /// service is destroyed.
        /// </summary>
        private MediaPlayer suonoNotifica;

        public override void OnCreate()
        {
            base.OnCreate();
            context = this;
            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            TimeSpan span = TimeSpan.FromSeconds(10);
            // Returning true from the callback keeps the Xamarin.Forms timer repeating every 10
            // seconds.
            Xamarin.Forms.Device.StartTimer(span, () =>
            {
                CheckNuovaTraduzione();
                return true;
            });

            return StartCommandResult.Sticky;
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // The player stays null until the first translation alert, so the check skips cleanup
            // when no sound was ever played.
            if (suonoNotifica != null)
            {
                suonoNotifica.Stop();
                suonoNotifica.Release();
            }
        }

        private void CheckNuovaTraduzione()
        {
            // Without a connection or a stored interpreter id, the tick does nothing and waits for
            // the next one.
            if (CrossConnectivity.Current.IsConnected)
            {
                string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                
                if (!String.IsNullOrEmpty(idInterprete))
                {
                    Uri uri = new Uri(Utils.url + "check_nuova_traduzione.php");
                    NameValueCollection param = new NameValueCollection();
                    param["idInterprete"] = idInterprete;

                    WebClient client = new WebClient();
                    client.UploadValuesAsync(uri, "POST", param);
                    client.UploadValuesCompleted += new UploadValuesCompletedEventHandler(CheckNuovaTraduzioneCompleted);
                }
            }
        }

        private void CheckNuovaTraduzioneCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // Transport failures become "error: " plus the message, so they can never equal the
            // success text below.
            string result = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

            // The match is exact and case-sensitive: a reply of "Nuova traduzione" followed by a
            // newline would not trigger the alert.
            if (result.Equals("Nuova traduzione"))
            {
                // Riproduce il suono di notifica
                suonoNotifica?.Release();
                // The player is created with the service as context and the raw ringtone02
                // resource, then started at full volume on both channels.
                suonoNotifica = MediaPlayer.Create(context, Resource.Raw.ringtone02);
                suonoNotifica.SetVolume(1f, 1f);
                suonoNotifica.Start();

                CrossSettings.Current.AddOrUpdateValue("page", "TraduzioneDocumentoUtentePage");

                // apre la pagina TraduzioneDocumentoUtentePage
                Intent openIntent = new Intent(this, typeof(MainActivity));
                openIntent.AddFlags(ActivityFlags.NewTask);
                StartActivity(openIntent);
            }
        } 
    }
}
