/*
 * Shows the profile of the interpreter whose id is kept in settings, with every label rendered in
 * the device's two-letter language. The constructor reads that id and the language, builds the
 * localized specializzazione list and then calls GetInterprete, which probes test.php and posts to
 * get_interprete.php. GetInterpreteCompleted splits the comma-separated reply into labels,
 * re-renders the availability day names in the device language and saves nazioneInterprete and gg2
 * to settings. Popups get their text through the "isMessage" and "messaggio" settings, written
 * just before each push. The fields below are shared with the document-sending handlers of the
 * same page.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Text;
using Plugin.FilePicker.Abstractions;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AreaRiservataInterpretePage : ContentPage
    {
		/// <summary>
		/// Popup text last built by SOS, GetInterprete, GetInterpreteCompleted or
		/// ShowMessageDocumentazioneNonInviata. Each writer copies it into the "messaggio" setting
		/// right after choosing it, so whatever it held between calls has no effect on what a popup
		/// shows.
		/// </summary>
		string messaggio;
		/// <summary>
		/// Set once in the constructor, for example "it" on an it-IT device. Every text choice on
		/// the page compares against it with exact, case-sensitive Equals, so any code outside a
		/// given chain takes that chain's English branch.
		/// </summary>
		string linguaDevice;
		/// <summary>
		/// Only the Italian branch of the constructor assigns it. For every other language it stays
		/// null, and OpenLinkBanner reads it as the source of the shared popup's web view.
		/// </summary>
		string urlBanner;
		/// <summary>
		/// Read from settings with an empty default, so a missing key sends an empty idInterprete
		/// to the server and puts an empty ID into every error report built on this page.
		/// </summary>
		string idInterprete;
		/// <summary>
		/// Comma-separated list of three localized specialization names. GetInterpreteCompleted
		/// splits it and picks one entry by the 1-based position in data[26], so the order of the
		/// three names must be the same in every language.
		/// </summary>
		string specializzazione;
		/// <summary>
		/// Created once per page and reused by OpenLinkBanner, which reconfigures its controls on
		/// every tap. Every other popup on this page pushes a fresh MessaggiPopupPage instead, so
		/// the banner layout set on this instance never reaches them.
		/// </summary>
		MessaggiPopupPage messaggiPopupPage;
		/// <summary>
		/// The document chosen in SelezionaDocumento, kept until the next pick.
		/// InviaDocumentoTradotto reads its DataArray and FileName, so it must be non-null whenever
		/// isDocument is true.
		/// </summary>
		FileData file;
		/// <summary>
		/// True only after a pick with an allowed extension. InviaDocumentoTradottoCompleted clears
		/// it on every outcome, so each send needs a new pick.
		/// </summary>
		bool isDocument;

		/// <summary>
		/// Order matters here: controls exist only after InitializeComponent, and specializzazione
		/// and linguaDevice are set before GetInterprete, whose reply handler reads both.
		/// GetInterprete is async void, so the constructor returns without waiting for the profile
		/// and the page first appears with its labels unfilled.
		/// </summary>
		public AreaRiservataInterpretePage()
		{
			// InitializeComponent creates imgBanner, slBanner, the labels and activityIndicator,
			// which the rest of the constructor and GetInterprete use. Moving any of those lines
			// above it would touch controls that do not exist yet.
			InitializeComponent();
			// Built here, before any tap, so the first OpenLinkBanner call already has an instance
			// to reconfigure and push.
			this.messaggiPopupPage = new MessaggiPopupPage();
			this.idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
			// TwoLetterISOLanguageName drops the region, so it-IT and it-CH both give "it" and
			// share every Italian text on the page.
			this.linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
			// Stesso ordine di IscrizioneInterpretePage e ModificaInterpretePage: il server
			// restituisce la specializzazione come posizione (da 1) in questa lista.
			if (this.linguaDevice.Equals("it"))
			{
				// The banner image, its link and its container are set only for Italian. Every
				// other language keeps slBanner as the XAML declares it and leaves urlBanner null.
				this.imgBanner.Source = "pub.png";
				// urlBanner is read only by OpenLinkBanner, which loads it into the shared popup's
				// web view when the banner is tapped.
				this.urlBanner = "https://agency.example/lavora-con-noi/interprete-on-line/";
				this.slBanner.IsVisible = true;
				this.specializzazione = "Interprete,Traduttore,Interprete e Traduttore";
			}
			else if (this.linguaDevice.Equals("es"))
				this.specializzazione = "Intérprete,Traductor,Intérprete y Traductor";
			else if (this.linguaDevice.Equals("fr"))
				this.specializzazione = "Interprète,Traductrice,Interprète et Traductrice";
			else if (this.linguaDevice.Equals("pt"))
				this.specializzazione = "Intérprete,Tradutor,Intérprete e Tradutor";
			else if (this.linguaDevice.Equals("ru"))
				this.specializzazione = "переводчик,переводчик,Переводчик и переводчик";
			else if (this.linguaDevice.Equals("de"))
				this.specializzazione = "Dolmetscher,Übersetzer,Dolmetscher und Übersetzer";
			else if (this.linguaDevice.Equals("ar"))
				this.specializzazione = "مترجم,مترجم,مترجم ومترجم";
			else if (this.linguaDevice.Equals("zh"))
				this.specializzazione = "翻譯員,翻譯者,口譯和筆譯";
			else if (this.linguaDevice.Equals("da"))
				this.specializzazione = "Tolk, Oversætter, Tolk og Oversætter";
			else if (this.linguaDevice.Equals("ro"))
				this.specializzazione = "Interpret,Traducător,Interpret și Traducător";
			else
				this.specializzazione = "Interpreter,Translator,Interpreter and Translator";
			// carica i dati dell'interprete
			this.GetInterprete();
		}

		/// <summary>
		/// Shows a localized "coming in a later update" popup. Danish and Romanian fall back to
		/// English here, although the error messages cover them.
		/// </summary>
		async void SOS(object sender, EventArgs e)
		{
            // The flag and the message are written to settings before the popup is pushed, so both
            // are stored by the time the popup is created.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            // Each branch only assigns messaggio. Nothing is shown until the setting write and the
            // push below, so adding a language needs a new entry in this chain only.
            if (linguaDevice.Equals("it"))
            {
                messaggio = "Questa funzionalità verrà aggiunta in un prossimo aggiornamento";
            }
            else if (linguaDevice.Equals("es"))
            {
                messaggio = "Esta característica se añadirá en una próxima actualización";
            }
            else if (linguaDevice.Equals("fr"))
            {
                messaggio = "Cette fonctionnalité sera ajoutée dans une prochaine mise à jour";
            }
            else if (linguaDevice.Equals("pt"))
            {
                messaggio = "Este recurso será adicionado em uma próxima atualização";
            }
            else if (linguaDevice.Equals("ru"))
            {
                messaggio = "Эта функция будет добавлена в следующее обновление";
            }
            else if (linguaDevice.Equals("de"))
            {
                messaggio = "Diese funktion wird in einem nächsten update hinzugefügt";
            }
            else if (linguaDevice.Equals("ar"))
            {
                messaggio = "سيتم إضافة هذه الميزة في التحديث القادم";
            }
            else if (linguaDevice.Equals("zh"))
            {
                messaggio = "此功能將在以後的更新中添加";
            }
            else
            {
                // The chain stops at Chinese, so Danish, Romanian and any other code all land on
                // this English text.
                messaggio = "This feature will be added in a next update";
            }
            // The popup is built with no argument, so this setting is the only channel in this
            // code that carries the chosen text to it. Writing it after the push would leave the
            // popup with whatever text was stored before.
            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
            // A fresh popup is pushed, not the shared messaggiPopupPage, so any banner layout
            // OpenLinkBanner applied to the shared instance does not carry over into this message.
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
        }
		/// <summary>
		/// Probes connectivity, then posts the profile request. The result is handled in
		/// GetInterpreteCompleted, and a failed probe shows a popup and sends a report instead.
		/// </summary>
		async void GetInterprete()
		{
            // The server is probed with test.php first. The profile request is sent only when that
            // probe reports "OK", and any other status text becomes the error reported below.
            string httpStatusCode = Utils.GetHttpStatusCode("test.php");
            if (httpStatusCode.Equals("OK"))
            {
                // The indicator starts only on the probe-success path. GetInterpreteCompleted
                // stops it on the error branch and after all labels are filled, and the
                // failed-probe branch below never starts it.
                activityIndicator.IsRunning = true;

                // The endpoint name is appended to Utils.url with no separator, so the base
                // address has to carry its trailing slash itself.
                Uri uri = new Uri(Utils.url + "get_interprete.php");

                // The interpreter id and device language go as form fields, so the server can
                // return localized values such as day names.
                var postValue = new NameValueCollection();
                // idInterprete was read from settings in the constructor. With the empty default,
                // the server is asked for an empty id and its reply decides which branch of
                // GetInterpreteCompleted runs.
                postValue["idInterprete"] = idInterprete;
                // Only the short code is sent here, not the culture display name that the error
                // reports use.
                postValue["linguaDevice"] = linguaDevice;
                // A new WebClient is made on every call, so calling GetInterprete twice sends two
                // requests and runs GetInterpreteCompleted twice, each filling the same labels.
                WebClient webClient = new WebClient();
                // UploadValuesAsync returns without waiting for the reply. The reply reaches the
                // page only through the UploadValuesCompleted handler attached on the next line.
                webClient.UploadValuesAsync(uri, "POST", postValue);
                webClient.UploadValuesCompleted += GetInterpreteCompleted;
            }
            else
            {
                // isMessage is set before the text and the popup, the same order SOS uses, so the
                // flag is already stored when the popup is pushed.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                // The same language chain as the other connection-error texts on this page, with
                // English for any code not listed.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Errore di connessione. Riprova più tardi";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Error de conexión. Inténtalo de nuevo más tarde";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Erreur de connexion. Réessayez plus tard";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Erro de conexão. Tente novamente mais tarde";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Ошибка подключения. Повторите попытку позже";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Verbindungsfehler versuchen sie es später noch einmal";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "خطأ اتصال. حاول مرة أخرى في وقت لاحق";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "連接錯誤。 請稍後再試";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Forbindelsesfejl. Prøv senere";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Eroare de conexiune. Încercați mai târziu";
                }
                else
                {
                    messaggio = "Connection error. Try later";
                }
                // The text goes through settings rather than a constructor argument, so
                // MessaggiPopupPage takes no parameters here.
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                // The push is awaited, so the error report below goes out only after the popup has
                // been pushed.
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // The report pairs the short language code with the culture display name, so the
                // receiving side sees both the code and the full locale.
                string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                // The report body is HTML, with <br> and <b> tags, and embeds the probe status as
                // the error text.
                Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione<br><br><b>ID:</b> " + idInterprete + "<br><b>Lingua Device:</b> " + lingua + "<br><b>Schermata:</b> AreaRiservataInterpretePage/GetInterprete<br><b>Errore:</b> " + httpStatusCode);
            }
        }
		/// <summary>
		/// Handles the profile response. It either shows the server-error popup and reports it, or
		/// fills every label from the positional record.
		/// </summary>
		async void GetInterpreteCompleted(object sender, UploadValuesCompletedEventArgs e)
		{
			// e.Result is read only when e.Error is null, because reading Result of a failed
			// operation throws. A transport failure such as a timeout becomes "error: " plus the
			// exception message, which the next test routes to the server-error branch.
			string response = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

			// Any response containing the substring "error" anywhere is treated as a server
			// failure. This includes a successful record whose text happens to contain that word,
			// so the check must stay ahead of the split.
			if (response.Contains("error"))
			{
                // Picks the localized server-error text. Unlike SOS, this chain covers Danish and
                // Romanian as well.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Errore del server. Ci scusiamo per il disagio, il server sarà ripristinato al più presto";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Error del servidor. Pedimos disculpas por las molestias, el servidor será restaurado tan pronto como sea posible";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Erreur du serveur. Nous nous excusons pour la gêne occasionnée, le serveur sera restauré dans les meilleurs délais";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Erro do servidor. Pedimos desculpas pelo inconveniente, o servidor será restaurado o mais rapidamente possível";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Ошибка сервера. Приносим извинения за неудобства, сервер будет восстановлен как можно скорее";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Serverfehler. Wir entschuldigen uns für die unannehmlichkeiten, der server wird so schnell wie möglich wiederhergestellt";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "خطأ في الخادم. نعتذر عن الإزعاج ، سيتم استعادة الخادم في أقرب وقت ممكن";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "服務器錯誤。 對於給您帶來的不便，我們深表歉意，服務器將盡快恢復";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Server Fejl. Vi beklager ulejligheden, serveren gendannes snart";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Eroare de server. Ne cerem scuze pentru neplăceri, serverul va fi restaurat cât mai curând posibil";
                }
                else
                {
                    // Every code other than the ten listed, such as "nl", gets this English text.
                    messaggio = "Server error. We apologize for the inconvenience, the server will be restored as soon as possible";
                }
                // The flag and the text are stored right before the push, so the popup created two
                // lines below finds both already written.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); 
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                // The indicator is stopped only after the awaited push, so it keeps running under
                // the popup until the push completes.
                activityIndicator.IsRunning = false;

                // Unlike the report in GetInterprete, the code is not upper-cased here, so an
                // Italian device reports "it - " followed by the culture display name.
                string lingua = linguaDevice + " - " + CultureInfo.CurrentCulture.DisplayName;
                // The whole raw response is appended to the report, so the server's error text
                // reaches the report unchanged.
                Utils.InviaErrore("Un interprete ha riscontrato un errore<br><br><b>ID:</b> " + idInterprete + "<br><b>Lingua Device:</b> " + lingua + "<br><b>Schermata:</b> AreaRiservataInterpretePage/GetInterprete<br><b>Errore:</b>" + response);
			}
			else
			{
				// The response is one comma-separated record read by fixed position, so no field
				// may contain a comma. An extra comma shifts every later index, and a short record
				// throws on the first missing index.
				string[] data = response.Split(',');

				// Amounts are shown with a euro prefix exactly as the server formats them. No
				// number parsing or rounding happens on the device.
				lblAccreditoTotale.Text = "€ " + data[0];
                // data[1] and data[2] get the same euro prefix as data[0]. An empty field still
                // shows the prefix with nothing after it.
                lblCreditoMaturato.Text = "€ " + data[1];
				lblCreditoAccantonato.Text = "€ " + data[2];
                // data[3] to data[6] are copied verbatim. Indexes 7 to 12 are read further down,
                // after the fields that need no translation.
                lblCodiceFiscale.Text = data[3];
                lblNome.Text = data[4];
				lblCognome.Text = data[5];
				// The same data[6] value is shown here and saved to settings on the next step, so
				// the label and "nazioneInterprete" always agree after a successful parse.
				lblNazione.Text = data[6];

                // The country is stored so other screens can read it without another request. It
                // is saved before the rest of the parsing, so a later exception still leaves it
                // set.
                CrossSettings.Current.AddOrUpdateValue("nazioneInterprete", data[6]);

				// Any value other than "M", including an empty field, takes the female branch.
				// Languages not listed here show the raw letter "M" or "F".
				if (data[8].Equals("M"))
				{
                    if (linguaDevice.Equals("es"))
                    {
                        lblSesso.Text = "Masculino";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblSesso.Text = "Мужской";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblSesso.Text = "Männlich";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblSesso.Text = "الذكر";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblSesso.Text = "男性";
                    }
                    else
                    {
                        lblSesso.Text = "M";
                    }
                }
				else
				{
                    if (linguaDevice.Equals("es"))
                    {
                        lblSesso.Text = "Hembra";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblSesso.Text = "Женский";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblSesso.Text = "Weiblich";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblSesso.Text = "أنثى";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblSesso.Text = "女性";
                    }
                    else
                    {
                        lblSesso.Text = "F";
                    }
                }

                // Spaces are stripped for display, so "+39 333 123" shows as "+39333123".
                lblTelefono.Text = data[13].Replace(" ", "");
                // data[14] to data[18] go straight to their labels with no trimming or
                // translation, unlike the phone number above.
                lblEmail.Text = data[14];
				lblIndirizzo.Text = data[15];
				lblResidenza.Text = data[16];
                // The value is displayed exactly as stored. No spacing or grouping is applied,
                // unlike the space-stripping done for the phone number.
                lblIban.Text = data[17];
				lblLinguaMadre.Text = data[18];

				//codice per riattaccare effettivamente la specializzazione
				string[] specializzazioni = specializzazione.Split(',');
				// The loop only looks for the one matching position, so at most one assignment
				// happens.
				for (var i = 0; i < specializzazioni.Length; i++)
				{
					// data[26] is a 1-based position in the specializzazione list, so "3" selects
					// specializzazioni[2]. A value of 0 or one past the list leaves the label as
					// it was. A non-numeric value throws in Int32.Parse.
					if (Int32.Parse(data[26]) - 1 == i)
					{
						// Every iteration parses data[26] again. With the three-entry list that is
						// three Int32.Parse calls, and a parse failure throws before lblChiamate
						// and every later label is set.
						lblSpecializzazione.Text = specializzazioni[i];
					}
				}

				// The call, answer and conference counts are shown as raw text.
				lblChiamate.Text = data[27];
				// data[27] to data[29] are the last positional fields read in this handler.
				lblRisposte.Text = data[28];
				lblConferenze.Text = data[29];
				// The interpreted languages are trimmed so a field holding only spaces counts as
				// empty and keeps its frame hidden.
				string linguaInterpretata1 = data[19].Trim();
				// Fields 19 to 23 hold up to five interpreted languages in order. Trimming turns a
				// field of only spaces into "", which IsNullOrEmpty then treats as missing.
				string linguaInterpretata2 = data[20].Trim();
				string linguaInterpretata3 = data[21].Trim();
				string linguaInterpretata4 = data[22].Trim();
				string linguaInterpretata5 = data[23].Trim();

				// The first interpreted language is always shown, even when empty.
				lblLinguaInterpretata.Text = linguaInterpretata1;
				// Frames 2 to 5 are only ever made visible here, never hidden again. A later call
				// with fewer languages keeps the earlier frames showing.
				if (!string.IsNullOrEmpty(linguaInterpretata2))
				{
					lblLinguaInterpretata2.Text = linguaInterpretata2;
					frameLinguaInterpretata2.IsVisible = true;
				}
				// Each extra language fills its label and shows its frame independently of the
				// others. A gap such as an empty data[20] with a filled data[21] shows frame 3 but
				// leaves frame 2 hidden.
				if (!string.IsNullOrEmpty(linguaInterpretata3))
				{
					lblLinguaInterpretata3.Text = linguaInterpretata3;
					frameLinguaInterpretata3.IsVisible = true;
				}
				if (!string.IsNullOrEmpty(linguaInterpretata4))
				{
					lblLinguaInterpretata4.Text = linguaInterpretata4;
					frameLinguaInterpretata4.IsVisible = true;
				}
				if (!string.IsNullOrEmpty(linguaInterpretata5))
				{
					lblLinguaInterpretata5.Text = linguaInterpretata5;
					frameLinguaInterpretata5.IsVisible = true;
				}

				// data[24] is shown as received, without trimming, unlike the interpreted
				// languages.
				lblLinguaSettoriale.Text = data[24];

				// data[7] needs at least two '-' separators. A value such as "21/05/1990" splits
				// into one piece, and the dataNascita[2] read below throws.
				string[] dataNascita = data[7].Split('-');
                // data[9] and data[10] are the first and last available day, and data[11] and
                // data[12] are the start and end hour. The hours are shown as received, with no
                // translation.
                string disponibilitaGG1 = data[9];
                string disponibilitaGG2 = data[10];
                // The hours in data[11] and data[12] are never matched against any list. They go
                // straight into lblHH, so "09:00" stays "09:00" in every language.
                string disponibilitaHH1 = data[11];
                string disponibilitaHH2 = data[12];
                // gg1 and gg2 start empty so that an unrecognised day still builds a label. With
                // "it" and an unknown start day, lblGG reads "da  a Venerdì", with a double space.
                string gg1 = "";
                string gg2 = "";

                // data[7] is split on '-' and shown in reverse order. For example, "1990-05-21"
                // becomes "21/05/1990". The English fallback branches below overwrite this with
                // the original order, "1990/05/21".
                lblDataNascita.Text = dataNascita[2] + "/" + dataNascita[1] + "/" + dataNascita[0];

                // The stored start day may come in any of eleven languages, so every spelling is
                // accepted and then re-rendered in the device language. A value matching none of
                // them leaves gg1 empty, and the label shows only the connecting words.
                if(disponibilitaGG1.Equals("Lunedì") || disponibilitaGG1.Equals("Lunes") || disponibilitaGG1.Equals("Lundi") || disponibilitaGG1.Equals("Segunda-feira") || disponibilitaGG1.Equals("понедельник") || disponibilitaGG1.Equals("Montag") || disponibilitaGG1.Equals("الإثنين") || disponibilitaGG1.Equals("星期一") || disponibilitaGG1.Equals("Mandag") || disponibilitaGG1.Equals("Luni") || disponibilitaGG1.Equals("Monday"))
                {
                    // Within a matched day, the output spelling follows the device language, not
                    // the stored value. A stored "Montag" on an Italian device shows "Lunedì".
                    if (linguaDevice.Equals("it"))
                    {
                        gg1 = "Lunedì";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg1 = "Lunes";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg1 = "Lundi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg1 = "Segunda-feira";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg1 = "понедельник";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg1 = "Montag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg1 = "الإثنين";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg1 = "星期一";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg1 = "Mandag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        // The Romanian forms are written without diacritics, and only those
                        // spellings are accepted on input as well.
                        gg1 = "Luni";
                    }
                    else
                    {
                        // This runs only when disponibilitaGG1 matched Monday and the device language is none of
                        // the listed ones. It is the only place the birth date keeps year-first
                        // order, and each day branch repeats it.
                        lblDataNascita.Text = dataNascita[0] + "/" + dataNascita[1] + "/" + dataNascita[2];
                        gg1 = "Monday";
                    }
                }
                else if (disponibilitaGG1.Equals("Martedì") || disponibilitaGG1.Equals("Martes") || disponibilitaGG1.Equals("Mardi") || disponibilitaGG1.Equals("Terça-feira") || disponibilitaGG1.Equals("вторник") || disponibilitaGG1.Equals("Dienstag") || disponibilitaGG1.Equals("الثلاثاء") || disponibilitaGG1.Equals("星期二") || disponibilitaGG1.Equals("Tirsdag") || disponibilitaGG1.Equals("Marti") || disponibilitaGG1.Equals("Tuesday"))
                {
                    // Input matching is exact and case-sensitive, so "martedì" in lower case, or
                    // "Martedi" without the accent, matches no branch and leaves gg1 empty.
                    if (linguaDevice.Equals("it"))
                    {
                        gg1 = "Martedì";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg1 = "Martes";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg1 = "Mardi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg1 = "Terça-feira";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg1 = "вторник";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg1 = "Dienstag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg1 = "الثلاثاء";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg1 = "星期二";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg1 = "Tirsdag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg1 = "Marti";
                    }
                    else
                    {
                        // When gg1 matches no day, none of these English fallbacks runs, and an
                        // unlisted language keeps the day-first birth date set above.
                        lblDataNascita.Text = dataNascita[0] + "/" + dataNascita[1] + "/" + dataNascita[2];
                        gg1 = "Tuesday";
                    }
                }
                else if (disponibilitaGG1.Equals("Mercoledì") || disponibilitaGG1.Equals("Miércoles") || disponibilitaGG1.Equals("Mercredi") || disponibilitaGG1.Equals("Quarta-feira") || disponibilitaGG1.Equals("среда") || disponibilitaGG1.Equals("Mittwoch") || disponibilitaGG1.Equals("الأربعاء") || disponibilitaGG1.Equals("星期三") || disponibilitaGG1.Equals("Onsdag") || disponibilitaGG1.Equals("Miercuri") || disponibilitaGG1.Equals("Wednesday"))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        gg1 = "Mercoledì";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg1 = "Miércoles";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg1 = "Mercredi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg1 = "Quarta-feira";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg1 = "среда";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg1 = "Mittwoch";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg1 = "الأربعاء";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg1 = "星期三";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg1 = "Onsdag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg1 = "Miercuri";
                    }
                    else
                    {
                        lblDataNascita.Text = dataNascita[0] + "/" + dataNascita[1] + "/" + dataNascita[2];
                        gg1 = "Wednesday";
                    }
                }
                else if (disponibilitaGG1.Equals("Giovedì") || disponibilitaGG1.Equals("Jueves") || disponibilitaGG1.Equals("Jeudi") || disponibilitaGG1.Equals("Quinta-feira") || disponibilitaGG1.Equals("четверг") || disponibilitaGG1.Equals("Donnerstag") || disponibilitaGG1.Equals("الخميس") || disponibilitaGG1.Equals("星期四") || disponibilitaGG1.Equals("Torsdag") || disponibilitaGG1.Equals("Joi") || disponibilitaGG1.Equals("Thursday"))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        gg1 = "Giovedì";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg1 = "Jueves";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg1 = "Jeudi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg1 = "Quinta-feira";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg1 = "четверг";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg1 = "Donnerstag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg1 = "الخميس";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg1 = "星期四";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg1 = "Torsdag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg1 = "Joi";
                    }
                    else
                    {
                        lblDataNascita.Text = dataNascita[0] + "/" + dataNascita[1] + "/" + dataNascita[2];
                        gg1 = "Thursday";
                    }
                }
                else if (disponibilitaGG1.Equals("Venerdì") || disponibilitaGG1.Equals("Viernes") || disponibilitaGG1.Equals("Vendredi") || disponibilitaGG1.Equals("Sexta-feira") || disponibilitaGG1.Equals("пятница") || disponibilitaGG1.Equals("Freitag") || disponibilitaGG1.Equals("الجمعة") || disponibilitaGG1.Equals("星期五") || disponibilitaGG1.Equals("Fredag") || disponibilitaGG1.Equals("Vineri") || disponibilitaGG1.Equals("Friday"))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        gg1 = "Venerdì";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg1 = "Viernes";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg1 = "Vendredi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg1 = "Sexta-feira";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg1 = "пятница";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg1 = "Freitag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg1 = "الجمعة";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg1 = "星期五";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg1 = "Fredag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg1 = "Vineri";
                    }
                    else
                    {
                        lblDataNascita.Text = dataNascita[0] + "/" + dataNascita[1] + "/" + dataNascita[2];
                        gg1 = "Friday";
                    }
                }
                else if (disponibilitaGG1.Equals("Sabato") || disponibilitaGG1.Equals("Sábado") || disponibilitaGG1.Equals("Samedi") || disponibilitaGG1.Equals("Sábado") || disponibilitaGG1.Equals("суббота") || disponibilitaGG1.Equals("Samstag") || disponibilitaGG1.Equals("السبت") || disponibilitaGG1.Equals("安息日") || disponibilitaGG1.Equals("Lørdag") || disponibilitaGG1.Equals("Sambata") || disponibilitaGG1.Equals("Saturday"))
                {
                    // Spanish and Portuguese share the spelling "Sábado", so the input test lists
                    // it twice and a value from either source maps to the same day.
                    if (linguaDevice.Equals("it"))
                    {
                        gg1 = "Sabato";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg1 = "Sábado";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg1 = "Samedi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg1 = "Sábado";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg1 = "суббота";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg1 = "Samstag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg1 = "السبت";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        // The Chinese Saturday spelling here is the same one accepted on input, so
                        // a value stored from a Chinese device maps back to itself.
                        gg1 = "安息日";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg1 = "Lørdag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg1 = "Sambata";
                    }
                    else
                    {
                        lblDataNascita.Text = dataNascita[0] + "/" + dataNascita[1] + "/" + dataNascita[2];
                        gg1 = "Saturday";
                    }
                }
                else if (disponibilitaGG1.Equals("Domenica") || disponibilitaGG1.Equals("Domingo") || disponibilitaGG1.Equals("Dimanche") || disponibilitaGG1.Equals("Domingo") || disponibilitaGG1.Equals("воскресенье") || disponibilitaGG1.Equals("Sonntag") || disponibilitaGG1.Equals("الأحد") || disponibilitaGG1.Equals("星期天") || disponibilitaGG1.Equals("Søndag") || disponibilitaGG1.Equals("Duminica") || disponibilitaGG1.Equals("Sunday"))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        gg1 = "Domenica";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg1 = "Domingo";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg1 = "Dimanche";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg1 = "Domingo";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg1 = "воскресенье";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg1 = "Sonntag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg1 = "الأحد";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg1 = "星期天";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg1 = "Søndag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        // As with the other Romanian days, the output has no diacritics, matching
                        // the only Romanian input spelling accepted above.
                        gg1 = "Duminica";
                    }
                    else
                    {
                        lblDataNascita.Text = dataNascita[0] + "/" + dataNascita[1] + "/" + dataNascita[2];
                        gg1 = "Sunday";
                    }
                }

                // disponibilitaGG2 (data[10]) is the end day of the availability range and is mapped the same
                // way as disponibilitaGG1. Unlike the start-day branches, its English fallback leaves the birth
                // date untouched.
                if (disponibilitaGG2.Equals("Lunedì") || disponibilitaGG2.Equals("Lunes") || disponibilitaGG2.Equals("Lundi") || disponibilitaGG2.Equals("Segunda-feira") || disponibilitaGG2.Equals("понедельник") || disponibilitaGG2.Equals("Montag") || disponibilitaGG2.Equals("الإثنين") || disponibilitaGG2.Equals("星期一") || disponibilitaGG2.Equals("Mandag") || disponibilitaGG2.Equals("Luni") || disponibilitaGG2.Equals("Monday"))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        gg2 = "Lunedì";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg2 = "Lunes";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg2 = "Lundi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg2 = "Segunda-feira";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg2 = "понедельник";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg2 = "Montag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg2 = "الإثنين";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg2 = "星期一";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg2 = "Mandag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg2 = "Luni";
                    }
                    else
                    {
                        gg2 = "Monday";
                    }
                }
                else if (disponibilitaGG2.Equals("Martedì") || disponibilitaGG2.Equals("Martes") || disponibilitaGG2.Equals("Mardi") || disponibilitaGG2.Equals("Terça-feira") || disponibilitaGG2.Equals("вторник") || disponibilitaGG2.Equals("Dienstag") || disponibilitaGG2.Equals("الثلاثاء") || disponibilitaGG2.Equals("星期二") || disponibilitaGG2.Equals("Tirsdag") || disponibilitaGG2.Equals("Marti") || disponibilitaGG2.Equals("Tuesday"))
                {
                    // gg2 is mapped independently of gg1, so nothing checks the order of the
                    // range. A stored range that ends before it starts is shown as received, for
                    // example "from Friday to Monday".
                    if (linguaDevice.Equals("it"))
                    {
                        gg2 = "Martedì";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg2 = "Martes";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg2 = "Mardi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg2 = "Terça-feira";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg2 = "вторник";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg2 = "Dienstag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg2 = "الثلاثاء";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg2 = "星期二";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg2 = "Tirsdag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg2 = "Marti";
                    }
                    else
                    {
                        gg2 = "Tuesday";
                    }
                }
                else if (disponibilitaGG2.Equals("Mercoledì") || disponibilitaGG2.Equals("Miércoles") || disponibilitaGG2.Equals("Mercredi") || disponibilitaGG2.Equals("Quarta-feira") || disponibilitaGG2.Equals("среда") || disponibilitaGG2.Equals("Mittwoch") || disponibilitaGG2.Equals("الأربعاء") || disponibilitaGG2.Equals("星期三") || disponibilitaGG2.Equals("Onsdag") || disponibilitaGG2.Equals("Miercuri") || disponibilitaGG2.Equals("Wednesday"))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        gg2 = "Mercoledì";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg2 = "Miércoles";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg2 = "Mercredi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg2 = "Quarta-feira";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg2 = "среда";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg2 = "Mittwoch";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg2 = "الأربعاء";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg2 = "星期三";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg2 = "Onsdag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg2 = "Miercuri";
                    }
                    else
                    {
                        gg2 = "Wednesday";
                    }
                }
                else if (disponibilitaGG2.Equals("Giovedì") || disponibilitaGG2.Equals("Jueves") || disponibilitaGG2.Equals("Jeudi") || disponibilitaGG2.Equals("Quinta-feira") || disponibilitaGG2.Equals("четверг") || disponibilitaGG2.Equals("Donnerstag") || disponibilitaGG2.Equals("الخميس") || disponibilitaGG2.Equals("星期四") || disponibilitaGG2.Equals("Torsdag") || disponibilitaGG2.Equals("Joi") || disponibilitaGG2.Equals("Thursday"))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        gg2 = "Giovedì";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg2 = "Jueves";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg2 = "Jeudi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg2 = "Quinta-feira";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg2 = "четверг";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg2 = "Donnerstag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg2 = "الخميس";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg2 = "星期四";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg2 = "Torsdag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg2 = "Joi";
                    }
                    else
                    {
                        gg2 = "Thursday";
                    }
                }
                else if (disponibilitaGG2.Equals("Venerdì") || disponibilitaGG2.Equals("Viernes") || disponibilitaGG2.Equals("Vendredi") || disponibilitaGG2.Equals("Sexta-feira") || disponibilitaGG2.Equals("пятница") || disponibilitaGG2.Equals("Freitag") || disponibilitaGG2.Equals("الجمعة") || disponibilitaGG2.Equals("星期五") || disponibilitaGG2.Equals("Fredag") || disponibilitaGG2.Equals("Vineri") || disponibilitaGG2.Equals("Friday"))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        gg2 = "Venerdì";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg2 = "Viernes";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg2 = "Vendredi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg2 = "Sexta-feira";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg2 = "пятница";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg2 = "Freitag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg2 = "الجمعة";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg2 = "星期五";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg2 = "Fredag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg2 = "Vineri";
                    }
                    else
                    {
                        gg2 = "Friday";
                    }
                }
                else if (disponibilitaGG2.Equals("Sabato") || disponibilitaGG2.Equals("Sábado") || disponibilitaGG2.Equals("Samedi") || disponibilitaGG2.Equals("Sábado") || disponibilitaGG2.Equals("суббота") || disponibilitaGG2.Equals("Samstag") || disponibilitaGG2.Equals("السبت") || disponibilitaGG2.Equals("安息日") || disponibilitaGG2.Equals("Lørdag") || disponibilitaGG2.Equals("Sambata") || disponibilitaGG2.Equals("Saturday"))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        gg2 = "Sabato";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg2 = "Sábado";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg2 = "Samedi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg2 = "Sábado";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg2 = "суббота";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg2 = "Samstag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg2 = "السبت";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg2 = "安息日";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg2 = "Lørdag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg2 = "Sambata";
                    }
                    else
                    {
                        // Like the other gg2 fallbacks, this branch sets only the day name. The
                        // birth date was settled by the gg1 chain above.
                        gg2 = "Saturday";
                    }
                }
                else if (disponibilitaGG2.Equals("Domenica") || disponibilitaGG2.Equals("Domingo") || disponibilitaGG2.Equals("Dimanche") || disponibilitaGG2.Equals("Domingo") || disponibilitaGG2.Equals("воскресенье") || disponibilitaGG2.Equals("Sonntag") || disponibilitaGG2.Equals("الأحد") || disponibilitaGG2.Equals("星期天") || disponibilitaGG2.Equals("Søndag") || disponibilitaGG2.Equals("Duminica") || disponibilitaGG2.Equals("Sunday"))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        gg2 = "Domenica";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        gg2 = "Domingo";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        gg2 = "Dimanche";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        gg2 = "Domingo";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        gg2 = "воскресенье";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        gg2 = "Sonntag";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        gg2 = "الأحد";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        gg2 = "星期天";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        gg2 = "Søndag";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        gg2 = "Duminica";
                    }
                    else
                    {
                        gg2 = "Sunday";
                    }
                }

                // The connecting words follow the device language, so with "it" the output reads
                // "da Lunedì a Venerdì" and "da 09:00 a 18:00".
                if (linguaDevice.Equals("it"))
                {
                    // Each branch writes both labels together, so the day range and the hour range
                    // always use the same connecting words.
                    lblGG.Text = "da " + gg1 + " a " + gg2;
                    lblHH.Text = "da " + disponibilitaHH1 + " a " + disponibilitaHH2;
                }
                else if (linguaDevice.Equals("es"))
                {
                    lblGG.Text = "de " + gg1 + " a " + gg2;
                    lblHH.Text = "de " + disponibilitaHH1 + " a " + disponibilitaHH2;
                }
                else if (linguaDevice.Equals("fr"))
                {
                    lblGG.Text = "de " + gg1 + " à " + gg2;
                    lblHH.Text = "de " + disponibilitaHH1 + " à " + disponibilitaHH2;
                }
                else if (linguaDevice.Equals("pt"))
                {
                    lblGG.Text = "de " + gg1 + " para " + gg2;
                    lblHH.Text = "de " + disponibilitaHH1 + " para " + disponibilitaHH2;
                }
                else if (linguaDevice.Equals("ru"))
                {
                    lblGG.Text = "от " + gg1 + " до " + gg2;
                    lblHH.Text = "от " + disponibilitaHH1 + " до " + disponibilitaHH2;
                }
                else if (linguaDevice.Equals("de"))
                {
                    lblGG.Text = "von " + gg1 + " zu " + gg2;
                    lblHH.Text = "von " + disponibilitaHH1 + " zu " + disponibilitaHH2;
                }
                else if (linguaDevice.Equals("ar"))
                {
                    lblGG.Text = "من " + gg1 + " إلى " + gg2;
                    lblHH.Text = "من " + disponibilitaHH1 + " إلى " + disponibilitaHH2;
                }
                else if (linguaDevice.Equals("zh"))
                {
                    // The Chinese connectors are joined with spaces like the other languages,
                    // giving "從 星期一 至 星期五" for a Monday-to-Friday range.
                    lblGG.Text = "從 " + gg1 + " 至 " + gg2;
                    lblHH.Text = "從 " + disponibilitaHH1 + " 至 " + disponibilitaHH2;
                }
                else if (linguaDevice.Equals("da"))
                {
                    lblGG.Text = "fra " + gg1 + " til " + gg2;
                    lblHH.Text = "fra " + disponibilitaHH1 + " til " + disponibilitaHH2;
                }
                else if (linguaDevice.Equals("ro"))
                {
                    lblGG.Text = "din " + gg1 + " la " + gg2;
                    lblHH.Text = "din " + disponibilitaHH1 + " la " + disponibilitaHH2;
                }
                else
                {
                    // Any unlisted code gets English, for example "from Monday to Friday", with
                    // the hours shown as received.
                    lblGG.Text = "from " + gg1 + " to " + gg2;
                    lblHH.Text = "from " + disponibilitaHH1 + " to " + disponibilitaHH2;
                }

                // Only the localized end day is persisted. It is saved in the device language, not
                // in the form the server sent.
                CrossSettings.Current.AddOrUpdateValue("gg2", gg2);

                // The indicator stops only after every label is filled. An exception earlier in
                // parsing leaves it running.
                activityIndicator.IsRunning = false;

				// The default "" never equals "no", so the message appears only when the key was
				// explicitly stored as "no".
				if (CrossSettings.Current.GetValueOrDefault("documentazioneInviata", "").Equals("no"))
				{
					// ShowMessageDocumentazioneNonInviata is async void and is not awaited, so
					// this handler returns while the reminder popup is still being pushed. That
					// method writes "isMessage" and "messaggio" itself before pushing.
					ShowMessageDocumentazioneNonInviata();
				}
			}
		}
    }
}
