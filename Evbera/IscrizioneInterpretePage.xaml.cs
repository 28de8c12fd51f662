/*
 * Looks up the mother tongue for the nation picked by an interpreter signing up and keeps the
 * popup web views sized to the screen orientation. The nation is first checked against the server
 * with a status probe, then posted to get_lingua.php, and the reply arrives in
 * GetSelectedNazioneCompleted. Any failure picks a message in the device language, stores it with
 * an isMessage flag in app settings, shows MessaggiPopupPage and emails an HTML error report. The
 * activity indicator starts before the upload and is stopped only by the completion handler.
 */
using Plugin.Connectivity;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
    public partial class IscrizioneInterpretePage : ContentPage
    {
        /// <summary>
        /// Holds the localized text chosen last, which is written to settings under "messaggio"
        /// before a popup is shown.
        /// </summary>
        string messaggio;
        /// <summary>
        /// Compared by exact, case-sensitive match with two-letter codes such as "it" or "ru", and
        /// uppercased for the error reports.
        /// </summary>
        string linguaDevice;
        string urlBanner;
        string sesso;
        string nazioni;
        string days;
        string lingue;
        string lingueSettoriali;
        string specializzazione;
        MessaggiPopupPage messaggiPopupPage;
        int numClickLinguaInterpretata;

        /// <summary>
        /// A page taller than wide counts as portrait, so a square page gets the landscape height;
        /// for example 400 wide by 800 high takes Utils.heightRequestPopupPortrait.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            int heightRequestPopup;

            if (Height > Width)
            {
                heightRequestPopup = Utils.heightRequestPopupPortrait;
            }
            else
            {
                heightRequestPopup = Utils.heightRequestPopupLandscape;
            }

            // Both web views of the stored popup instance get the same height, so only the popup
            // kept in messaggiPopupPage is resized, not popups created later with new.
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.HeightRequest = heightRequestPopup;
            messaggiPopupPage.GetWvPaypal.HeightRequest = heightRequestPopup;
        }

        /// <summary>
        /// The keyboard is hidden first and the root page is then replaced, so nothing is popped
        /// and the navigation stack is discarded.
        /// </summary>
        private void BackLastPage(object sender, EventArgs e)
        {
            DependencyService.Get<INativeHelper>().NascondiTastiera();

            Application.Current.MainPage = new IscrivitiPage();
        }

        /// <summary>
        /// When the device is offline nothing happens at all: no popup, no report and no spinner.
        /// </summary>
        private async void GetSelectedNazione(object sender, EventArgs e)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                // The server is probed before posting; any answer other than "OK" is shown to the
                // user as a connection error and sent in the report.
                string codiceRisposta = Utils.GetHttpStatusCode("test.php");
                if (codiceRisposta.Equals("OK"))
                {
                    activityIndicator.IsRunning = true;

                    // The picker's selected item is sent as text together with the device
                    // language.
                    string nazione = piNazione.SelectedItem.ToString();

                    Uri uri = new Uri(Utils.url + "get_lingua.php");
                    NameValueCollection data = new NameValueCollection();
                    data.Add("linguaDevice", linguaDevice);
                    data.Add("nazione", nazione);

                    WebClient client = new WebClient();
                    // The reply is handled asynchronously by GetSelectedNazioneCompleted, which
                    // also stops the indicator started above.
                    client.UploadValuesAsync(uri, "POST", data);
                    client.UploadValuesCompleted += new UploadValuesCompletedEventHandler(GetSelectedNazioneCompleted);
                }
                else
                {
                    // The popup is built without arguments, so the flag and the message travel
                    // through settings and must be stored before it is pushed.
                    CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                    // Any code not listed, such as "en" or an uppercase "IT", falls through to the
                    // English message.
                    if (linguaDevice.Equals("it"))
                        messaggio = "Errore di connessione. Riprova più tardi";
                    else if (linguaDevice.Equals("es"))
                        messaggio = "Error de conexión. Inténtalo de nuevo más tarde";
                    else if (linguaDevice.Equals("fr"))
                        messaggio = "Erreur de connexion. Réessayez plus tard";
                    else if (linguaDevice.Equals("pt"))
                        messaggio = "Erro de conexão. Tente novamente mais tarde";
                    else if (linguaDevice.Equals("ru"))
                        messaggio = "Ошибка подключения. Повторите попытку позже";
                    else if (linguaDevice.Equals("de"))
                        messaggio = "Verbindungsfehler versuchen sie es später noch einmal";
                    else if (linguaDevice.Equals("ar"))
                        messaggio = "خطأ اتصال. حاول مرة أخرى في وقت لاحق";
                    else if (linguaDevice.Equals("zh"))
                        messaggio = "連接錯誤。 請稍後再試";
                    else if (linguaDevice.Equals("da"))
                        messaggio = "Forbindelsesfejl. Prøv senere";
                    else if (linguaDevice.Equals("ro"))
                        messaggio = "Eroare de conexiune. Încercați mai târziu";
                    else
                        messaggio = "Connection error. Try later";

                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                    // The report below is sent after the popup push is awaited.
                    await Navigation.PushPopupAsync(new MessaggiPopupPage());

                    // An interpreter not yet registered has no stored id and is reported with an
                    // empty one.
                    string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                    // Gives, for example, "IT - " followed by the display name of the current
                    // culture.
                    string linguaDeviceNazione = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                    // An email field not typed in yet is null and reported as empty; the address
                    // is normalized only for the report.
                    string email = enEmail.Text ?? "";
                    email = email.ToLower().Trim();

                    // The report is an HTML fragment naming the screen and carrying the probe's
                    // status text as the error.
                    Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione<br><br>" +
                    "<b>ID:</b> " + idInterprete + "<br>" +
                    "<b>Email:</b> " + email + "<br>" +
                    "<b>Lingua Device:</b> " + linguaDeviceNazione + "<br>" +
                    "<b>Schermata:</b> IscrizioneInterpretePage/Login<br>" +
                    "<b>Errore:</b> " + codiceRisposta);
                }
            }
        }

        private async void GetSelectedNazioneCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // The flag is set on success too, before the reply is checked.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            // A failed or cancelled upload has no result: its error is read as an "error: ..."
            // reply, so transport errors end in the "error" branch.
            string response = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
            // This is a case-sensitive substring test, so any reply containing "error" anywhere,
            // including a transport failure wrapped above, takes the error branch.
            if (response.Contains("error"))
            {
                if (linguaDevice.Equals("it"))
                    messaggio = "Errore del server. Ci scusiamo per il disagio, il server sarà ripristinato al più presto";
                else if (linguaDevice.Equals("es"))
                    messaggio = "Error del servidor. Pedimos disculpas por las molestias, el servidor será restaurado tan pronto como sea posible";
                else if (linguaDevice.Equals("fr"))
                    messaggio = "Erreur du serveur. Nous nous excusons pour la gêne occasionnée, le serveur sera restauré dans les meilleurs délais";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Erro do servidor. Pedimos desculpas pelo inconveniente, o servidor será restaurado o mais rapidamente possível";
                else if (linguaDevice.Equals("ru"))
                    messaggio = "Ошибка сервера. Приносим извинения за неудобства, сервер будет восстановлен как можно скорее";
                else if (linguaDevice.Equals("de"))
                    messaggio = "Serverfehler. Wir entschuldigen uns für die unannehmlichkeiten, der server wird so schnell wie möglich wiederhergestellt";
                else if (linguaDevice.Equals("ar"))
                    messaggio = "خطأ في الخادم. نعتذر عن الإزعاج ، سيتم استعادة الخادم في أقرب وقت ممكن";
                else if (linguaDevice.Equals("zh"))
                    messaggio = "服務器錯誤。 對於給您帶來的不便，我們深表歉意，服務器將盡快恢復";
                else if (linguaDevice.Equals("da"))
                    messaggio = "Server Fejl. Vi beklager ulejligheden, serveren gendannes snart";
                else if (linguaDevice.Equals("ro"))
                    messaggio = "Eroare de server. Ne cerem scuze pentru neplăceri, serverul va fi restaurat cât mai curând posibil";
                else
                    messaggio = "Server error. We apologize for the inconvenience, the server will be restored as soon as possible";

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Unlike the connection report, this one carries no id or email, only language,
                // screen and the raw reply.
                string linguaDeviceNazione = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;

                Utils.InviaErrore("Un interprete ha riscontrato un errore<br><br>" +
                    "<b>Lingua Device:</b> " + linguaDeviceNazione + "<br>" +
                    "<b>Schermata:</b> IscrizioneInterpretePage/GetSelectedNazione<br>" +
                    "<b>Errore:</b>" + response);
            }
            else
            {
                // The reply body is used as is, so it selects a language only if it equals one of
                // the picker's items.
                piLinguaMadre.SelectedItem = response;
            }

            // Reached on both branches, so the spinner stops whether the reply was a language or
            // an error.
            activityIndicator.IsRunning = false;
        }
    }
}
