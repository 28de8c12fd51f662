/*
 * Handles the reply to a registration upload and three taps that open a message popup.
 * IscrizioneUtenteCompleted sorts the server reply into one of four outcomes: server error, user
 * already registered, email failure or success. It then picks a message for the device language,
 * stores it in settings under "messaggio", shows a new MessaggiPopupPage and restores the send
 * button's look. On success it also saves the returned ids and phone numbers in settings, shows
 * the card number and sends a request to a URL taken from the reply. SOS shows a message only once
 * an id is stored. The other two handlers reuse the shared messaggiPopupPage field: they hide its
 * other controls and show a web view with the terms of service or the banner URL. Each handler
 * first writes the "isMessage" setting: true before a plain text message, false before web
 * content.
 */
using System;
using System.Text;
using System.Net;
using Xamarin.Forms;
using Plugin.Settings;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;

namespace Evbera
{
    /// <summary>
	/// Pagina di iscrizione di un cliente, implementa la logica del codice dietro
	/// </summary>
    public partial class IscrizioneUtentePage : ContentPage
    {
        /// <summary>
		/// Evento lanciato dopo la spedizione dei dati per creare il utente
		/// </summary>
		/// <param name="sender">Oggetto chiamante</param>
        /// <param name="e">Parametri dell'upload</param>
        private async void IscrizioneUtenteCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // Set before any branch, so every outcome of the upload, including a network failure,
            // is flagged as a plain text message.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);
            // A failed or cancelled upload has no result: its error is read as an "error: ..."
            // reply, so a network failure takes the error branch. The bytes are decoded as UTF-8.
            string result = e.Error == null ? System.Text.Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
            // Contains, not Equals: any reply holding the substring "error" anywhere
            // (case-sensitive) takes this branch, and it is tested before the exact-match replies
            // below. So does any other reply without the five fields of a registration.
            if (result.Contains("error") || (result.Split('|').Length < 5 && !result.Equals("Utente presente in archivio") && !result.Equals("Errore invio email")))
            {
                //apro popup modale messaggio
                if (linguaDevice.Equals("it"))
                {
                    // linguaDevice is compared with exact, case-sensitive Equals. Only the listed
                    // lowercase two-letter codes match, so a value such as "IT" or "it-IT" falls
                    // through to the English text at the end.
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
                    // Fallback for any language code not listed above. For example, "nl" or "ja"
                    // gets this English message.
                    messaggio = "Server error. We apologize for the inconvenience, the server will be restored as soon as possible";
                }
                //invio email a sistemista con errore
                string lingua = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                // The report is built as HTML markup. It carries the raw reply, or the "error:
                // ..." text built from the exception, after the Errore label. The language part is
                // the code in upper case, then " - " and the current culture's display name. For
                // example, linguaDevice "it" gives "IT - " followed by that name.
                Utils.InviaErrore("Un utente ha riscontrato un errore<br><br><b>Lingua Device:</b> " + lingua + "<br><b>Schermata:</b> IscrizioneUtentePage/IscrizioneUtente<br><b>Errore:</b>" + result);
            }
            else if (result.Equals("Utente presente in archivio"))
            {
                //apro popup modale
                if (linguaDevice.Equals("it"))
                {
                    // Reached only when the whole reply is exactly this text. A reply with extra
                    // whitespace or a trailing newline would not match, and with fewer than five
                    // fields it would take the server-error branch instead.
                    messaggio = "Quest'utente è già iscritto";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Este usuario ya está registrado";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Cet utilisateur est déjà enregistré";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Este usuário já está registrado";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Этот пользователь уже зарегистрирован";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Dieser benutzer ist bereits registriert";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "هذا المستخدم مسجل بالفعل";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "此用戶已註冊";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Denne bruger er allerede registreret";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Acest utilizator este deja înregistrat";
                }
                else
                {
                    messaggio = "This user is already registered";
                }
            }
            else if (result.Equals("Errore invio email"))
            {
                //apro popup modale
                if (linguaDevice.Equals("it"))
                {
                    // "Errore invio email" starts with a capital E. The case-sensitive test for
                    // "error" in the first condition does not match it, and that condition also
                    // excludes this exact text, so the reply arrives here.
                    messaggio = "C'è stato un errore nell'invio dell'email";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Hubo un error al enviar el email";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Une erreur s'est produite lors de l'envoi de l'email";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Ocorreu um erro ao enviar o email";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "При отправке письма произошла ошибка";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Beim senden der E-Mail ist ein fehler aufgetreten";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "كان هناك خطأ في إرسال البريد الإلكتروني";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "發送電子郵件時出錯";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Der opstod en fejl ved afsendelse af e-mailen";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "A apărut o eroare la trimiterea e-mailului";
                }
                else
                {
                    messaggio = "There was an error in sending the email";
                }
            }
            else
            {
                // Reached only for a reply of five fields that is not "error", "Utente presente
                // in archivio" or "Errore invio email".
                CrossSettings.Current.AddOrUpdateValue("utente", "yes");
                // The "utente" flag is written as "yes" before the message is chosen and before
                // the reply fields are read and stored.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "L'iscrizione è avvenuta con successo";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "El registro fue exitoso";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "L'inscription a été couronnée de succès";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "O registro foi bem sucedido";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Регистрация прошла успешно";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Die registrierung war erfolgreich";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "التسجيل كان ناجحا";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "註冊成功";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Registreringen var vellykket";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Înregistrarea a avut succes";
                }
                else
                {
                    messaggio = "The registration was successful";
                }
                // A success reply is read as pipe-separated fields: 0 id, 1 card number, 2
                // services phone, 3 phone, 4 a URL. A reply with fewer than five fields took the
                // error branch above.
                string[] campi = result.Split(new Char[] { '|' });
                // Each field is stored as a string exactly as received, and fields past the fifth
                // are ignored. An empty field, as in "a||c|d|e", stores an empty string. The
                // idUtente saved here is one of the two values SOS checks before it shows its
                // message.
                CrossSettings.Current.AddOrUpdateValue("idUtente", campi[0]);
                CrossSettings.Current.AddOrUpdateValue("numeroCarta", campi[1]);
                CrossSettings.Current.AddOrUpdateValue("telefonoServizi", campi[2]);
                CrossSettings.Current.AddOrUpdateValue("telefono", campi[3]);
                // The card number from the second field is put on the page, and the frame that
                // holds it is made visible.
                lblCarta.Text = campi[1];
                frameCarta.IsVisible = true;
                // The fifth field is taken as the URL for the request below.
                var newUrlTraffico = campi[4];
                // The URL comes from the server reply. The request is sent only for its side
                // effect; the response is not read, only closed.
                var req = (HttpWebRequest)HttpWebRequest.Create(newUrlTraffico);
                // GetResponse blocks the calling thread until the server answers. Its WebException
                // on a failed status or connection is let go, so the popup and the button reset
                // below still run: the registration itself is done.
                try
                {
                    HttpWebResponse risposta = (HttpWebResponse)req.GetResponse();
                    // Closing the response releases its stream and connection, since nothing reads
                    // the body.
                    risposta.Close();
                }
                catch (WebException)
                {
                }
            }
            // messaggio now holds the text chosen by whichever branch ran. The new popup page is
            // created with no arguments, so this setting is the only way the text reaches it.
            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
            //apro popup messaggi
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
            //riporto al colore originale il bottone
            activityIndicator.IsRunning = false;
            // The spinner stop and this colour reset follow every branch, since no branch returns
            // early: orange background, white border and white label text.
            frameInvia.BackgroundColor = coloreArancio;
            frameInvia.BorderColor = Color.White;
            lblInvia.TextColor = Color.White;
        }

        /// <summary>
		/// Evento lanciato sul click per richiamare l'operatore
		/// </summary>
		/// <param name="sender">Oggetto chiamante</param>
        /// <param name="e">Parametri dell'evento</param>
        private async void SOS(System.Object sender, System.EventArgs e)
        {
            // A missing key reads as the empty-string default. If neither a user id nor an
            // interpreter id is stored, the tap does nothing and no popup opens.
            string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
            string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
            // One stored id is enough. A device that has finished registration (idUtente saved on
            // success) or has an interpreter id passes this check.
            if (!string.IsNullOrEmpty(idUtente) || !string.IsNullOrEmpty(idInterprete))
            {
                //apro popup modale
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                // This list has no "da" or "ro" case, unlike the registration messages, so Danish
                // and Romanian devices get the English text here.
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
                    messaggio = "This feature will be added in a next update";
                }
                // As in IscrizioneUtenteCompleted, the text is handed over through the "messaggio"
                // setting to a newly created popup page.
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                //apro popup messaggi
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
            }
        }

        /// <summary>
		/// Evento lanciato sul click della condizioni di servizio per fare aprire il popup
		/// </summary>
		/// <param name="sender">Oggetto chiamante</param>
        /// <param name="e">Parametri dell'evento</param>
        private async void ShowPopupCondizioniServizio(System.Object sender, System.EventArgs e)
        {
            // isMessage is false here, marking the popup content as web content rather than a text
            // message.
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);
            // The shared messaggiPopupPage field is reused across opens, not created anew, so
            // controls left visible by an earlier use must be hidden here. GetBtnAccetto is not
            // touched in this method and keeps whatever visibility it already had.
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPaypal.IsVisible = false;
            HtmlWebViewSource bodyHtmlWebViewSource = new HtmlWebViewSource();
            // Only "it" gets the Italian text. Every other language code, including those with
            // localised messages elsewhere in this class, gets the English terms.
            StringBuilder testoSb = new StringBuilder("");
            if (linguaDevice.Equals("it"))
            {
                // Each Append adds one HTML paragraph. Double quotes inside the text are escaped
                // so they stay part of the markup.
                testoSb.Append("<p><b><u>Condizioni di servizio</u></b></p>");
                testoSb.Append("<p>L’erogazione del servizio \"Parla per me\" è regolata dalle condizioni di seguito riportate.</p>");
                testoSb.Append("<p><b>Utente - servizio</b></p>");
                testoSb.Append("<p>L’Utente viene riconosciuto dal Sistema Informatico (S.I.) attraverso una chiave alfanumerica composta da 8 caratteri tra lettere e numeri, generata da un algoritmo proprio, in combinazione con una password definita dall’utente stesso.</p>");
                testoSb.Append("<p>Non sono memorizzate le informazioni personali quali Nome e Cognome ma unicamente, se voluto, un nomignolo di fantasia proposto dall’utente. Il solo dato sensibile è il Codice Fiscale, peraltro normalmente usato in molteplici situazioni di relazione tra individui. È richiesto un indirizzo e-mail.</p>");
                testoSb.Append("<p>L’installazione dell’Applicazione “Parla per me” è gratuita, l’attivazione volontaria da parte dell’utente avviene con l’inserimento delle informazioni richieste che generano la creazione della Chiave di Utilizzo.</p>");
                testoSb.Append("<p>Il servizio di interpretazione offerto dalla applicazione è condizionato al pagamento di una tariffa a tempo fissata in 0.83 €/minuto, con la richiesta personale dell’utente della lingua di arrivo, che sale a 0.95 €/minuto se si richiede una specializzazione settoriale. Le tariffe possono essere soggette a variazione in funzione della ubicazione geografica dei colloquianti e dei cambi valutari. L’incremento non potrà essere, comunque, in ogni situazione, superiore al 5% della tariffa fissata anche in presenza di considerevoli variazioni valutarie.</p>");
                testoSb.Append("<p>La carta personale potrà essere caricata a mezzo Paypal con qualsiasi carta di credito; si consiglia una prima carica di almeno 10.00 €. Le successive saranno valorizzate dall’esperienza acquisita dall’Utente e dallo scopo del suo utilizzo. Il deposito di valuta non genera rendimento.</p>");
                testoSb.Append("<p>L’Utente può decidere di recedere dal servizio in qualsiasi momento, richiedendo la restituzione dell’importo residuo non utilizzato. Questo verrà rimborsato attraverso la stesso canale di acquisizione, decurtato di un 5% per spese di chiusura.</p>");
                testoSb.Append("<p>La chiave verrà disattivata ma resterà in pausa per un anno dalla data dell’evento, periodo entro il quale, se richiesto, potrà nuovamente essere rimessa in linea. Dopo tale periodo la chiave verrà cancellata.</p>");
                testoSb.Append("<p>Il S.I., a richiesta, invierà, esclusivamente via mail, rendiconto dei movimenti avvenuti a giustificazione dei costi sostenuti dall’Utente, indicando, per ogni utilizzo, ggmmaa di esecuzione, hms inizio collegamento, hms di fine collegamento, località di utilizzo servizio, costo addebitato, specializzazione settoriale, se richiesta.</p>");
            }
            else
            {
                testoSb.Append("<p><b>Terms of Service</b></p>");
                testoSb.Append("<p>The provision of the \"Speak for me\" service is governed by the following conditions.</p>");
                testoSb.Append("<p><b>User - service</b></p>");
                testoSb.Append("<p>The User is recognized by the Computer System (S.I.) through an alphanumeric key consisting of 8 characters between letters and numbers, generated by an own algorithm, in combination with a password defined by the user himself.</p>");
                testoSb.Append("<p>Personal information such as name and surname are not stored but only, if desired, a fancy name proposed by the user. The only sensitive data is the Fiscal Code, which is normally used in many situations of relationships between individuals. An e-mail address is required.</p>");
                testoSb.Append("<p>The installation of the \"Speak for me\" application is free, the voluntary activation by the user takes place with the insertion of the requested information that generates the creation of the Use Key.</p>");
                testoSb.Append("<p>The interpretation service offered by the application is conditional upon the payment of a fixed-term tariff in 0.83 €/minute, with the personal request of the user of the target language, which rises to 0.95 €/minute if sectorial specialization is required. Rates may be subject to change depending on the geographical location of the interview ants and currency exchange rates. The increase can not be, however, in any situation, more than 5% of the fixed rate even in the presence of significant currency variations.</p>");
                testoSb.Append("<p>The personal card can be loaded by Paypal with any credit card; we recommend a first charge of at least 10.00 €. The following will be enhanced by the experience acquired by the User and the purpose of its use.</p>");
                testoSb.Append("<p>The currency deposit does not generate returns.</p>");
                testoSb.Append("<p>The User may decide to withdraw from the service at any time, requesting the return of the unused residual amount. This will be reimbursed through the same acquisition channel, reduced by 5% for closing costs.</p>");
                testoSb.Append("<p>The key will be deactivated but will remain on hold for one year from the date of the event, period within which, if required, it will be able to be put back online. After this period the key will be deleted.</p>");
                testoSb.Append("<p>The SI, upon request, will send, exclusively via e-mail, a statement of the movements made to justify the costs incurred by the User, indicating, for each use, ggmmaa of execution, hms start connection, hms of end of connection, location of service use, cost charged, sectoral specialization, if requested.</p>");
            }
            // The built HTML goes into an HtmlWebViewSource, which the popup's privacy and terms
            // web view displays as its content.
            bodyHtmlWebViewSource.Html = testoSb.ToString();
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.Source = bodyHtmlWebViewSource;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = true;
            // The close label is given a width of 340, the same value OpenLinkBanner sets when it
            // shows web content.
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            //apro il popup messaggi
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }

        /// <summary>
		/// Evento lanciato sul tap del banner e apro l'url
		/// </summary>
		/// <param name="sender">Oggetto chiamante</param>
        /// <param name="e">Parametri dell'evento</param>
        private async void OpenLinkBanner(System.Object sender, System.EventArgs e)
        {
            // isMessage is false because the popup will show a web page, not a text message. The
            // banner page is loaded in the popup's PayPal web view.
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
            // urlBanner is assigned directly as the web view source; Xamarin.Forms converts a
            // string into a URL web view source.
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            // Unlike ShowPopupCondizioniServizio, this method also hides the privacy web view and
            // the accept button. Only the banner page and the close label are left for the user.
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;
            //apro popup messaggi
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
    }
}
