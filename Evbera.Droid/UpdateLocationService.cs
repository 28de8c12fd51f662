/*
 * Every hour, reads the device's GPS position and reports it for the interpreter identified by the
 * stored "email" setting. Each tick runs several gates in turn: network connectivity, a granted
 * location permission, and available and enabled geolocation. It then fetches a position within
 * Utils.timeoutGPS seconds. The coordinates are saved in settings and posted with the device
 * language to aggiorna_posizione_interprete.php. GPS exceptions and replies containing "error" are
 * each turned into an HTML report passed to Utils.InviaErrore.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Globalization;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Settings;

using Xamarin.Forms;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace Evbera.Droid

{
    [Service(Exported = false, Enabled = true, Name = "net.evbera.ppm.UpdateLocationService")]
    public class UpdateLocationService : Service
    {
        public override void OnCreate()
        {
            base.OnCreate();
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // INIZIO - Dopo un certo periodo di tempo abilita i permessi dell'interprete e aggiorna la posizione GPS
            TimeSpan span = TimeSpan.FromHours(1);
            // Returning true keeps the timer firing every hour; the first update happens one hour
            // after the start, not immediately.
            Xamarin.Forms.Device.StartTimer(span, () =>
            {
                UpdateLocation();
                return true;
            });
            // FINE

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

        /// <summary>
        /// async void lets the timer callback start this without waiting, so the tick returns while
        /// the permission check, position fetch and upload continue.
        /// </summary>
        private async void UpdateLocation()
        {
            string email = CrossSettings.Current.GetValueOrDefault("email", "");
            string linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // controlla se è connesso a Internet
            if (CrossConnectivity.Current.IsConnected)
            {
                // controlla se l'app ha permesso per usare la posizione dell'interprete
                PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
                // If the permission is not granted, nothing is read, sent or requested on this
                // tick.
                if (status == PermissionStatus.Granted)
                {
                    if (CrossGeolocator.Current.IsGeolocationAvailable && CrossGeolocator.Current.IsGeolocationEnabled)
                    {
                        try
                        {
                            // A timeout or other failure of the position fetch is caught below and
                            // reported instead of ending the method.
                            Position position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(Utils.timeoutGPS));

                            string latitudine = position.Latitude.ToString();
                            string longitudine = position.Longitude.ToString();

                            if (!String.IsNullOrEmpty(latitudine) && !String.IsNullOrEmpty(longitudine) && !String.IsNullOrEmpty(email))
                            {
                                // Doubles are formatted with the current culture, so a comma
                                // decimal separator, as in 45,4642, becomes 45.4642 before storing
                                // and sending.
                                latitudine = latitudine.Replace(",", ".");
                                longitudine = longitudine.Replace(",", ".");

                                // The last known coordinates are kept in settings even though the
                                // upload result arrives later.
                                CrossSettings.Current.AddOrUpdateValue("latitudine", latitudine);
                                CrossSettings.Current.AddOrUpdateValue("longitudine", longitudine);

                                Uri uri = new Uri(Utils.url + "aggiorna_posizione_interprete.php");
                                NameValueCollection param = new NameValueCollection();
                                param["latitudine"] = latitudine;
                                param["longitudine"] = longitudine;
                                param["email"] = email;
                                param["linguaDevice"] = linguaDevice;
                                // Both the two-letter language code and the culture's full display
                                // name are sent.
                                param["nomeLinguaDevice"] = CultureInfo.CurrentCulture.DisplayName;

                                WebClient client = new WebClient();
                                client.UploadValuesAsync(uri, "POST", param);
                                client.UploadValuesCompleted += new UploadValuesCompletedEventHandler(UpdateLocationCompleted);
                            }
                        }
                        catch (Exception ex)
                        {
                            string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                            // Combines the upper-case code with the display name, for example "IT
                            // - " followed by the Italian culture's display name.
                            string linguaDeviceDisplay = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                            string oggetto = "Un interprete ha riscontrato un errore del GPS<br><br>" +
                                             "<b>ID:</b> " + idInterprete + "<br>" +
                                             "<b>Email:</b> " + email + "<br>" +
                                             "<b>Lingua Device:</b> " + linguaDeviceDisplay + "<br>" +
                                             "<b>Schermata:</b> UpdateLocationService/UpdateLocation<br>" +
                                             "<b>Errore:</b> " + ex.Message;

                            // Only exceptions from this try block are reported; upload failures
                            // are reported through UpdateLocationCompleted instead.
                            Utils.InviaErrore(oggetto);
                        }
                    }

                    // Imposta nuovamente i permessi effettuati dall'interprete
                    await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                }
            }
        }

        private void UpdateLocationCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            string result = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

            // Contains catches both transport failures, which are prefixed "error: " above, and
            // any server reply that includes the word "error".
            if (result.Contains("error"))
            {
                string idInterprete = Plugin.Settings.CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                string linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                string linguaDeviceDisplay = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;

                // Unlike the GPS report, this one carries no email and puts the raw result right
                // after the label.
                string oggetto = "Un interprete ha riscontrato un errore<br><br>" +
                                "<b>ID:</b> " + idInterprete + "<br>" +
                                "<b>Lingua Device:</b> " + linguaDeviceDisplay + "<br>" +
                                "<b>Schermata:</b> UpdateLocationService/UpdateLocation<br>" +
                                "<b>Errore:</b>" + result;

                Utils.InviaErrore(oggetto);
            }
        }
    }
}
