/*
 * Fills the interpreter profile edit form from the server and keeps the mother-tongue picker in
 * step with the chosen nation; it also resizes the popup web views, handles back navigation and
 * shows a placeholder notice for the SOS button. Each server call first probes test.php through
 * Utils.GetHttpStatusCode, then posts form values with a new WebClient and handles the reply in a
 * matching Completed handler that parses the text or reports an error. User messages are stored
 * under the settings keys isMessage and messaggio before a MessaggiPopupPage is pushed. Failures
 * are also sent as an HTML report through Utils.InviaErrore. The page fields linguaDevice,
 * idInterprete, messaggio and days are shared by all these methods.
 */
using Obnoro.CCheck;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity.Abstractions;
using Plugin.Connectivity;
using System.Net;
using System.Net.Http;
using System.Globalization;
using System.Text;
using System.Security.Cryptography;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;

namespace Evbera
{
    public partial class ModificaInterpretePage : ContentPage
    {
        /// <summary>
        /// Height greater than Width counts as portrait; a square size uses the landscape height.
        /// Both web views of the messaggiPopupPage field get the same value.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            int height = Height > Width ? Utils.heightRequestPopupPortrait : Utils.heightRequestPopupLandscape;

            messaggiPopupPage.GetWvPrivacyCondizioniServizio.HeightRequest = height;
            messaggiPopupPage.GetWvPaypal.HeightRequest = height;
        }

        /// <summary>
        /// The keyboard is hidden before MainPage is replaced. Replacing the root page, rather than
        /// popping, drops the current navigation stack.
        /// </summary>
        private void BackLastPage(object sender, EventArgs e)
        {
            DependencyService.Get<INativeHelper>().NascondiTastiera();

            Application.Current.MainPage = new AreaRiservataInterpretePage();
        }

        /// <summary>
        /// Shows a localized "coming in a future update" notice. Only it, es, fr, pt, ru, de and ar
        /// have their own text here, so zh, da and ro fall through to English, unlike the error
        /// messages below.
        /// </summary>
        private async void SOS(object sender, EventArgs e)
        {
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            // Languages are matched by exact, case-sensitive two-letter code; any other value,
            // including an unlisted code, gets the English text.
            if (linguaDevice.Equals("it"))
                messaggio = "Questa funzionalità verrà aggiunta in un prossimo aggiornamento";
            else if (linguaDevice.Equals("es"))
                messaggio = "Esta característica se añadirá en una próxima actualización";
            else if (linguaDevice.Equals("fr"))
                messaggio = "Cette fonctionnalité sera ajoutée dans une prochaine mise à jour";
            else if (linguaDevice.Equals("pt"))
                messaggio = "Este recurso será adicionado em uma próxima atualização";
            else if (linguaDevice.Equals("ru"))
                messaggio = "Эта функция будет добавлена в следующее обновление";
            else if (linguaDevice.Equals("de"))
                messaggio = "Diese funktion wird in einem nächsten update hinzugefügt";
            else if (linguaDevice.Equals("ar"))
                messaggio = "سيتم إضافة هذه الميزة في التحديث القادم";
            else
                messaggio = "This feature will be added in a next update";

            // Both settings entries are written before the popup is created, because the popup
            // page is built with no arguments.
            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);

            await Navigation.PushPopupAsync(new MessaggiPopupPage());
        }

        /*
         * OPERAZIONI
         */

        private async void GetInterprete()
        {
            // The request goes ahead only when the probe returns exactly "OK". Any other status
            // string is treated as a connection error, and that string is the Errore field of the
            // report.
            string httpStatusCode = Utils.GetHttpStatusCode("test.php");

            if (httpStatusCode.Equals("OK"))
            {
                // The spinner is started only on this path; GetInterpreteCompleted turns it off in
                // both of its branches.
                activityIndicator.IsRunning = true;

                System.Uri uri = new System.Uri(Utils.url + "get_interprete.php");
                // The server identifies the profile by idInterprete and receives linguaDevice as
                // well, so it can reply with localized values such as day names.
                NameValueCollection nameValueCollection = new NameValueCollection();
                nameValueCollection["idInterprete"] = idInterprete;
                nameValueCollection["linguaDevice"] = linguaDevice;

                // A new WebClient is created for each call. The POST runs asynchronously, and its
                // body or error reaches GetInterpreteCompleted.
                WebClient webClient = new WebClient();
                webClient.UploadValuesAsync(uri, "POST", nameValueCollection);
                webClient.UploadValuesCompleted += new UploadValuesCompletedEventHandler(GetInterpreteCompleted);
            }
            else
            {
                // The spinner was never started on this path, so it is not stopped here.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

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

                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // The report includes the stored email, which is empty when no email was saved.
                string emailInterprete = CrossSettings.Current.GetValueOrDefault("email", "");
                // For device language "it" this gives "IT - " followed by the display name of the
                // current culture.
                string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;

                // The report body is HTML, using <br> line breaks and <b> labels, and names the
                // screen and method so the failure can be located.
                Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione<br><br>" +
                    "<b>ID:</b> " + idInterprete + "<br>" +
                    "<b>Email:</b> " + emailInterprete + "<br>" +
                    "<b>Lingua Device:</b> " + lingua + "<br>" +
                    "<b>Schermata:</b> ModificaInterpretePage/GetInterprete<br>" +
                    "<b>Errore:</b> " + httpStatusCode);
            }
        }

        private async void GetInterpreteCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // A transport error becomes "error: " plus its message, so the Contains check below
            // catches it just like a server reply that reports an error. A successful body that
            // contains "error" anywhere, even inside a field value, also takes the error branch.
            String response = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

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

                // Here isMessage is set only when there is an error. On success no popup is shown.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);

                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                // The spinner is stopped after the popup has been pushed.
                activityIndicator.IsRunning = false;

                // This local variable hides the idInterprete field, so the report uses the value
                // from settings. Unlike the connection-error report, this one carries no email.
                string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;

                Utils.InviaErrore("Un interprete ha riscontrato un errore<br><br>" +
                    "<b>ID:</b> " + idInterprete + "<br>" +
                    "<b>Lingua Device:</b> " + lingua + "<br>" +
                    "<b>Schermata:</b> ModificaInterpretePage/GetInterprete<br>" +
                    "<b>Errore:</b>" + response);
            }
            else
            {
                // The reply is one comma-separated record read by position: 3 tax code, 4 first
                // name, 5 surname, 6 nation, 7 birth date, 8 sex, 9 first day, 11 and 12 start and
                // end hours, 13 phone, 14 email, 15 address, 16 residence, 17 IBAN, 18 mother
                // tongue, 19 to 23 interpreted languages, 24 sector language, 25 language count,
                // 26 specialization. Indexes 0 to 2 and 10 are not read. A comma inside any value
                // shifts every later field.
                String[] dati = response.Split(',');

                // dati generali

                enCodiceFiscale.Text = dati[3];
                enNome.Text = dati[4];
                enCognome.Text = dati[5];
                piNazione.SelectedItem = dati[6];

                // Only an exact "M" picks index 0; any other value, empty included, picks index 1.
                if (dati[8].Equals("M"))
                    piSesso.SelectedIndex = 0;
                else
                    piSesso.SelectedIndex = 1;

                // giorni disponibilità

                string giorno1 = dati[9];

                // The hours are kept here and applied to the pickers only after the end-day picker
                // has been rebuilt.
                string oraInizio = dati[11];
                string oraFine = dati[12];

                // Starts at 0, so a day name matching none of the lists below leaves Monday
                // selected.
                int giorno1Selezionato = 0;

                // The first day may arrive in any of eleven languages. The chains map Monday to 0
                // through Sunday to 6, and that number is used as the picker index.
                if (giorno1.Equals("Lunedì") || giorno1.Equals("Lunes") || giorno1.Equals("Lundi") || giorno1.Equals("Segunda-feira") || giorno1.Equals("понедельник") || giorno1.Equals("Montag") || giorno1.Equals("الإثنين") || giorno1.Equals("星期一") || giorno1.Equals("Mandag") || giorno1.Equals("Monday") || giorno1.Equals("Luni"))
                    giorno1Selezionato = 0;
                else if (giorno1.Equals("Martedì") || giorno1.Equals("Martes") || giorno1.Equals("Mardi") || giorno1.Equals("Terça-feira") || giorno1.Equals("вторник") || giorno1.Equals("Dienstag") || giorno1.Equals("الثلاثاء") || giorno1.Equals("星期二") || giorno1.Equals("Tirsdag") || giorno1.Equals("Tuesday") || giorno1.Equals("Marti"))
                    giorno1Selezionato = 1;
                else if (giorno1.Equals("Mercoledì") || giorno1.Equals("Miércoles") || giorno1.Equals("Mercredi") || giorno1.Equals("Quarta-feira") || giorno1.Equals("среда") || giorno1.Equals("Mittwoch") || giorno1.Equals("الأربعاء") || giorno1.Equals("星期三") || giorno1.Equals("Onsdag") || giorno1.Equals("Wednesday") || giorno1.Equals("Miercuri"))
                    giorno1Selezionato = 2;
                else if (giorno1.Equals("Giovedì") || giorno1.Equals("Jueves") || giorno1.Equals("Jeudi") || giorno1.Equals("Quinta-feira") || giorno1.Equals("четверг") || giorno1.Equals("Donnerstag") || giorno1.Equals("الخميس") || giorno1.Equals("星期四") || giorno1.Equals("Torsdag") || giorno1.Equals("Thursday") || giorno1.Equals("Joi"))
                    giorno1Selezionato = 3;
                else if (giorno1.Equals("Venerdì") || giorno1.Equals("Viernes") || giorno1.Equals("Vendredi") || giorno1.Equals("Sexta-feira") || giorno1.Equals("пятница") || giorno1.Equals("Freitag") || giorno1.Equals("الجمعة") || giorno1.Equals("星期五") || giorno1.Equals("Fredag") || giorno1.Equals("Friday") || giorno1.Equals("Vineri"))
                    giorno1Selezionato = 4;
                else if (giorno1.Equals("Sabato") || giorno1.Equals("Sábado") || giorno1.Equals("Samedi") || giorno1.Equals("Sábado") || giorno1.Equals("суббота") || giorno1.Equals("Samstag") || giorno1.Equals("السبت") || giorno1.Equals("安息日") || giorno1.Equals("Lørdag") || giorno1.Equals("Saturday") || giorno1.Equals("Sambata"))
                    giorno1Selezionato = 5;
                else if (giorno1.Equals("Domenica") || giorno1.Equals("Domingo") || giorno1.Equals("Dimanche") || giorno1.Equals("Domingo") || giorno1.Equals("воскресенье") || giorno1.Equals("Sonntag") || giorno1.Equals("الأحد") || giorno1.Equals("星期天") || giorno1.Equals("Søndag") || giorno1.Equals("Sunday") || giorno1.Equals("Duminica"))
                    giorno1Selezionato = 6;

                // The start-day picker uses the same Monday-first order as the index computed
                // above.
                piGG1.SelectedIndex = giorno1Selezionato;

                // The end-day picker is cleared and refilled, so it never keeps entries from an
                // earlier load.
                piGG2.Items.Clear();

                // The end-day list is built from the days field, which must list day names
                // Monday-first to match giorno1Selezionato.
                string[] giorni = days.Split(',');

                // Only days from the start day onward are offered, so the end day cannot come
                // before it. For example, a Wednesday start (index 2) with seven names in days
                // gives five entries, Wednesday to Sunday.
                for (int i = giorno1Selezionato; i < giorni.Length; i++)
                    piGG2.Items.Add(giorni[i]);

                // The end day comes from the gg2 setting, not from the server record. When gg2 is
                // missing the value is empty.
                piGG2.SelectedItem = CrossSettings.Current.GetValueOrDefault("gg2", "");

                piHH1.SelectedItem = oraInizio;
                piHH2.SelectedItem = oraFine;

                // dati personali

                var partiTelefono = dati[13].Split(' ');
                // The phone field must hold the prefix and the number separated by a space. Only
                // the first two parts are used, so any text after a second space is dropped.
                var prefisso = partiTelefono[0];
                var telefono = partiTelefono[1];
                     
                piPrefisso.SelectedItem = prefisso;

                enTelefono.Text = telefono;

                enEmail.Text = dati[14];

                enIndirizzo.Text = dati[15];
                enResidenza.Text = dati[16];
                enIban.Text = dati[17];

                // dati professionali

                piLinguaMadre.SelectedItem = dati[18];
                // The sector language is at index 24, after the five interpreted-language slots.
                piLinguaSettoriale.SelectedItem = dati[24];

                // The server count is reduced by one. For example, "3" gives 2. int.Parse throws
                // if the field is not a number.
                numClickLinguaInterpretata = int.Parse(dati[25]) - 1;

                // The language slots are trimmed so that a slot holding only spaces counts as
                // empty in the checks below.
                var linguaInterpretata = dati[19].Trim();
                var linguaInterpretata2 = dati[20].Trim();
                var linguaInterpretata3 = dati[21].Trim();
                var linguaInterpretata4 = dati[22].Trim();
                var linguaInterpretata5 = dati[23].Trim();

                piLinguaInterpretata.SelectedItem = linguaInterpretata;

                // Extra language frames are only ever made visible here, never hidden, so a frame
                // shown earlier stays shown even when its slot is now empty.
                if (!string.IsNullOrEmpty(linguaInterpretata2))
                {
                    piLinguaInterpretata2.SelectedItem = linguaInterpretata2;
                    frameLinguaInterpretata2.IsVisible = true;
                }
                if (!string.IsNullOrEmpty(linguaInterpretata3))
                {
                    piLinguaInterpretata3.SelectedItem = linguaInterpretata3;
                    frameLinguaInterpretata3.IsVisible = true;
                }
                if (!string.IsNullOrEmpty(linguaInterpretata4))
                {
                    piLinguaInterpretata4.SelectedItem = linguaInterpretata4;
                    frameLinguaInterpretata4.IsVisible = true;
                }
                if (!string.IsNullOrEmpty(linguaInterpretata5))
                {
                    piLinguaInterpretata5.SelectedItem = linguaInterpretata5;
                    frameLinguaInterpretata5.IsVisible = true;
                }

                // "0000-00-00" means no birth date was saved, and the date picker keeps its
                // current value.
                if (!dati[7].Equals("0000-00-00"))
                {
                    // The date is read as year-month-day. For example, "1985-07-23" gives new
                    // DateTime(1985, 7, 23); an impossible date makes the constructor throw.
                    string[] partiDataNascita = dati[7].Split('-');
                    dpDataNascita.Date = new DateTime(int.Parse(partiDataNascita[0]), int.Parse(partiDataNascita[1]), int.Parse(partiDataNascita[2]));
                }

                // The specialization is stored from 1, and the picker index starts at 0. For
                // example, "1" selects index 0.
                piSpecializzazione.SelectedIndex = int.Parse(dati[26]) - 1;

                // The spinner is stopped only after every field has been filled.
                activityIndicator.IsRunning = false;
            }
        }

        /// <summary>
        /// Runs when the nation changes. It fetches the language linked to the chosen nation, which
        /// the completion handler may put into the mother-tongue picker.
        /// </summary>
        private async void GetSelectedNazione(object sender, EventArgs e)
        {
            // If the device reports no connectivity, nothing happens and no message is shown. The
            // HTTP probe runs only when a connection exists.
            if (CrossConnectivity.Current.IsConnected)
            {
                string httpStatusCode = Utils.GetHttpStatusCode("test.php");

                if (httpStatusCode.Equals("OK"))
                {
                    activityIndicator.IsRunning = true;

                    // A nation must already be selected, because SelectedItem is converted to a
                    // string without a null check.
                    string nazione = piNazione.SelectedItem.ToString();

                    System.Uri uri = new System.Uri(Utils.url + "get_lingua.php");
                    NameValueCollection nameValueCollection = new NameValueCollection();
                    nameValueCollection["linguaDevice"] = linguaDevice;
                    nameValueCollection["nazione"] = nazione;

                    // The reply is handled by GetSelectedNazioneCompleted, which stops the spinner
                    // on both paths.
                    WebClient webClient = new WebClient();
                    webClient.UploadValuesAsync(uri, "POST", nameValueCollection);
                    webClient.UploadValuesCompleted += new UploadValuesCompletedEventHandler(GetSelectedNazioneCompleted);
                }
                else
                {
                    CrossSettings.Current.AddOrUpdateValue("isMessage", true);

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

                    await Navigation.PushPopupAsync(new MessaggiPopupPage());

                    // This builds the same report as in GetInterprete; only the screen label
                    // differs.
                    string emailInterprete = CrossSettings.Current.GetValueOrDefault("email", "");
                    string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;

                    Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione<br><br>" +
                        "<b>ID:</b> " + idInterprete + "<br>" +
                        "<b>Email:</b> " + emailInterprete + "<br>" +
                        "<b>Lingua Device:</b> " + lingua + "<br>" +
                        "<b>Schermata:</b> ModificaInterpretePage/GetSelectedNazione<br>" +
                        "<b>Errore:</b> " + httpStatusCode);
                }
            }
        }

        private async void GetSelectedNazioneCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // isMessage is set before the outcome is known, so it stays true even on success, when
            // no popup is shown.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            // Transport errors are turned into an "error: " string here as well, so one Contains
            // check covers both kinds of failure.
            String response = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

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

                // This local variable hides the field, so the report takes the ID from settings.
                string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;

                Utils.InviaErrore("Un interprete ha riscontrato un errore<br><br>" +
                    "<b>ID:</b> " + idInterprete + "<br>" +
                    "<b>Lingua Device:</b> " + lingua + "<br>" +
                    "<b>Schermata:</b> ModificaInterpretePage/GetSelectedNazione<br>" +
                    "<b>Errore:</b>" + response);
            }
            else
            {
                // The mother tongue is replaced only when the selection differs from the stored
                // nazioneInterprete. For example, stored "Italia" with "Spagna" selected applies
                // the reply. If the selection still equals the stored nation, the mother tongue
                // already in the form is kept.
                string nazioneInterprete = CrossSettings.Current.GetValueOrDefault("nazioneInterprete", "");
                string nazione = piNazione.SelectedItem.ToString();

                if (!nazioneInterprete.Equals(nazione))
                {
                    // The whole reply body becomes the selected item, so it must match a picker
                    // entry exactly.
                    piLinguaMadre.SelectedItem = response;

                    // Clearing the stored nation means every later selection differs from it, so
                    // after the first change each new nation always overwrites the mother tongue.
                    CrossSettings.Current.AddOrUpdateValue("nazioneInterprete", "");
                }
            }

            // This runs after both branches, so the spinner started in GetSelectedNazione is
            // always stopped.
            activityIndicator.IsRunning = false;
        }
    }
}
