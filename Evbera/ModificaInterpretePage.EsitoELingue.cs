/*
 * Handles three events of the page for editing an interpreter's profile: the end of the
 * preferences upload, taps on the button that adds another interpreted-language row, and taps on
 * the banner. Each text the user sees is chosen by comparing the device language code in
 * linguaDevice against ten two-letter codes, with English as the fallback. The text reaches the
 * popup through the shared CrossSettings store under "messaggio", next to the "isMessage" flag.
 * The upload handler sorts the server reply, shows exactly one popup, reports server errors
 * through Utils.InviaErrore and then restores the send button. The add-language handler uses the
 * numClickLinguaInterpretata counter to reveal up to four extra picker rows, one per successful
 * tap, while the banner handler reuses the stored messaggiPopupPage instance to show a web view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text;

using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace Evbera
{
    public partial class ModificaInterpretePage : ContentPage
    {
        /* Questo metodo permette di gestire l'esito della query di aggiornamento delle preferenze dell'interprete,
           a seconda del risultato viene visualizzato un popup differente che viene gestito anche dalla variabile
           globale isMessage che serve a non permettere di effettuare altre operazioni su PlayInterprete */
        private async void ModificaInterpreteCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // The flag is written before the reply is even read, so it ends up true on every
            // outcome: not found, server error, failed upload and success alike.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            // The server reply is decoded as UTF-8 text and then matched against plain strings.
            // The exact sentence is checked first, then any reply containing "error", and anything
            // else counts as success. A failed upload is read as an "error: ..." reply.
            String response = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

            // With a string argument, Equals does an ordinal, case-sensitive comparison of the
            // whole reply, so only that exact sentence selects this branch, with no extra
            // whitespace or trailing newline. This branch only stores the text and relies on the
            // shared popup push after the if/else.
            if (response.Equals("Interprete inesistente"))
            {
                // Language ladder used in every handler of this file: linguaDevice is compared
                // exactly against each code in turn and the first match wins. Any code not listed,
                // for example "en" or "ja", falls through to the English text in the final else.
                // Supporting a new language means adding a branch to every ladder here.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Quest'interprete non è presente nei nostri archivi";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Este intérprete no está presente en nuestros archivos";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Cet interprète n'est pas présent dans nos archives";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Este intérprete não está presente em nosso arquivo";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Этот переводчик отсутствует в наших архивах";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Dieser dolmetscher ist in unseren archiven nicht vorhanden";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "هذا المترجم غير موجود في أرشيفاتنا";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "我們的檔案中沒有這個翻譯";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Denne tolk findes ikke i vores arkiver";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Acest interpret nu este prezent în arhivele noastre";
                }
                else
                {
                    messaggio = "This interpreter is not present in our archives";
                }

                // Only the settings entry is written at this point. The page pushed after the
                // if/else is built with no arguments, so the text must be stored before that push
                // happens.
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); //Setto la variabile di conferma o di avviso per l'utente
            }
            else if (response.Contains("error"))
            {
                // Contains is ordinal and case-sensitive, so this branch takes the "error: "
                // prefix built for failed uploads and any server reply that has lowercase "error"
                // anywhere in it. A reply matching the exact not-found sentence never gets here
                // because that test runs first.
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
                    messaggio = "Server error. We apologize for the inconvenience, the server will be restored as soon as possible";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); //Setto la variabile di conferma o di avviso per l'utente
                // The error branch pushes its popup here, before the report is built. The final
                // push below is skipped because it repeats the same Contains test, so the two
                // tests must stay identical or the user would see two popups or none.
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                //Invio un'email al sistema contenente un errore del sistema
                String idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                // GetValueOrDefault returns the empty-string default when the key was never
                // stored, so the report is still built and sent with a blank ID or email instead
                // of failing.
                String emailInterprete = CrossSettings.Current.GetValueOrDefault("email", "");
                // Joins the upper-cased device code with the current culture's display name: "it"
                // becomes "IT - " followed by that name. ToUpper uses the current culture's casing
                // rules.
                String lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                // The report body is HTML, using <br> for line breaks and <b> for labels. response
                // is appended unchanged, so for a failed upload it carries the "error: " prefix
                // followed by the exception message.
                Utils.InviaErrore("Un interprete ha riscontrato un errore<br><br>" +
                                  "<b>ID:</b> " + idInterprete + "<br>" +
                                  "<b>Email:</b> " + emailInterprete + "<br>" +
                                  "<b>Lingua Device:</b> " + lingua + "<br>" +
                                  "<b>Schermata:</b> ModificaInterpretePage/ModificaInterprete<br>" +
                                  "<b>Errore:</b>" + response);
            }
            else
            {
                // Reached by any reply that is neither the exact not-found sentence nor contains
                // "error". This includes an empty body, which decodes to an empty string and
                // counts as success.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Le modifiche sono avvenute con successo";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Los cambios han sucedido con éxito";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Les changements ont eu lieu avec succès";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "As mudanças ocorreram com sucesso";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Изменения произошли успешно";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Die Änderungen sind erfolgreich verlaufen";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "لقد حدثت التغييرات بنجاح";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "變化是成功的";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Ændringerne er sket med succes";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Modificările au avut loc cu succes";
                }
                else
                {
                    messaggio = "The changes have happened successfully";
                }

                // Same hand-off as in the other branches: the text is stored first, and the popup
                // pushed below is created with no arguments.
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); //Setto la variabile di conferma o di avviso per l'utente
            }

            // Every branch ends here, so the user always gets a popup after the upload completes;
            // the error branch has already shown its own.
            if (!response.Contains("error"))
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

            //Resetto il bottone inserisci e le variabili
            activityIndicator.IsRunning = false;

            // Restores the send button's idle look: white background, with grey border and label.
            // This runs on every outcome, after the popup push has been awaited and the activity
            // indicator stopped.
            frameInvia.BackgroundColor = Color.White;
            frameInvia.BorderColor = Color.FromHex("5f5f5f");
            lblInvia.TextColor = Color.FromHex("5f5f5f");
        }

        // Gestisce l'aggiunta di un nuovo valore della lingua interpretata
        private async void AggiungiLinguaInterpretata(object sender, EventArgs e)
        {
            // numClickLinguaInterpretata counts the extra rows already revealed and picks which
            // picker must hold a value before the next row appears: 0 checks the first picker and
            // reveals row 2, 1 checks row 2 and reveals row 3, and so on up to row 5.
            // Picker.SelectedIndex is -1 when nothing is chosen, so > -1 means a selection exists.
            // A counter value outside 0 to 3 matches no case and the tap does nothing.
            switch (numClickLinguaInterpretata)
            {
                case 0:
                    if (piLinguaInterpretata.SelectedIndex > -1)
                    {
                        frameLinguaInterpretata2.IsVisible = true;
                        // The counter advances only on success. A rejected tap leaves it
                        // unchanged, so the user stays on the same row until its picker has a
                        // value.
                        numClickLinguaInterpretata += 1;
                    }
                    else
                    {
                        if (linguaDevice.Equals("it"))
                        {
                            // The same ladder in all four cases differs only in the ordinal word
                            // (first, second, third, fourth) naming the picker still empty.
                            messaggio = "Devi selezionare la prima lingua interpretata prima di poter aggiungere un nuovo campo";
                        }
                        else if (linguaDevice.Equals("es"))
                        {
                            messaggio = "Debe seleccionar el primer idioma que interpreta antes de poder agregar un nuevo campo";
                        }
                        else if (linguaDevice.Equals("fr"))
                        {
                            messaggio = "Vous devez sélectionner la première langue que vous interprétez avant de pouvoir ajouter un nouveau champ";
                        }
                        else if (linguaDevice.Equals("pt"))
                        {
                            messaggio = "Você deve selecionar o primeiro idioma que você interpreta antes de adicionar um novo campo";
                        }
                        else if (linguaDevice.Equals("ru"))
                        {
                            messaggio = "Вы должны выбрать первый язык, который вы интерпретируете, прежде чем вы сможете добавить новое поле";
                        }
                        else if (linguaDevice.Equals("de"))
                        {
                            messaggio = "Sie müssen die erste sprache auswählen, die sie interpretieren, bevor sie ein neues feld hinzufügen können";
                        }
                        else if (linguaDevice.Equals("ar"))
                        {
                            messaggio = "يجب عليك تحديد اللغة الأولى التي تقوم بتفسيرها قبل أن تتمكن من إضافة حقل جديد";
                        }
                        else if (linguaDevice.Equals("zh"))
                        {
                            messaggio = "您必須先選擇第一種解釋語言，然後才能添加新字段";
                        }
                        else if (linguaDevice.Equals("da"))
                        {
                            messaggio = "Du skal vælge det første fortolkede sprog, før du kan tilføje et nyt felt";
                        }
                        else if (linguaDevice.Equals("ro"))
                        {
                            messaggio = "Trebuie să selectați prima limbă interpretată înainte de a putea adăuga un câmp nou";
                        }
                        else
                        {
                            messaggio = "You must select the first interpreted language before you can add a new field";
                        }

                        // Unlike the upload handler, this handler sets isMessage only on the
                        // rejection path; a successful tap leaves the flag untouched. The flag and
                        // the text are stored before the popup is pushed.
                        CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        // A fresh MessaggiPopupPage is created for each rejection, unlike the
                        // stored instance that OpenLinkBanner reuses.
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());
                    }
                    break;
                // Second step: row 2 must have a selection before row 3 is shown, so row 2 must
                // already be visible, which happens only after case 0 succeeds.
                case 1:
                    if (piLinguaInterpretata2.SelectedIndex > -1)
                    {
                        frameLinguaInterpretata3.IsVisible = true;
                        numClickLinguaInterpretata += 1;
                    }
                    else
                    {
                        if (linguaDevice.Equals("it"))
                        {
                            messaggio = "Devi selezionare la seconda lingua interpretata prima di poter aggiungere un nuovo campo";
                        }
                        else if (linguaDevice.Equals("es"))
                        {
                            messaggio = "Debe seleccionar el segundo idioma interpretado antes de poder agregar un nuevo campo";
                        }
                        else if (linguaDevice.Equals("fr"))
                        {
                            messaggio = "Vous devez sélectionner le deuxième langage interprété avant de pouvoir ajouter un nouveau champ";
                        }
                        else if (linguaDevice.Equals("pt"))
                        {
                            messaggio = "Você deve selecionar o segundo idioma interpretado antes de adicionar um novo campo";
                        }
                        else if (linguaDevice.Equals("ru"))
                        {
                            messaggio = "Вы должны выбрать второй интерпретируемый язык, прежде чем вы сможете добавить новое поле";
                        }
                        else if (linguaDevice.Equals("de"))
                        {
                            messaggio = "Sie müssen die zweite interpretierte sprache auswählen, bevor sie ein neues feld hinzufügen können";
                        }
                        else if (linguaDevice.Equals("ar"))
                        {
                            messaggio = "يجب عليك تحديد اللغة الثانية المفسرة قبل أن تتمكن من إضافة حقل جديد";
                        }
                        else if (linguaDevice.Equals("zh"))
                        {
                            messaggio = "您必須先選擇解釋的第二語言，然後才能添加新字段";
                        }
                        else if (linguaDevice.Equals("da"))
                        {
                            messaggio = "Du skal vælge det andet fortolkede sprog, før du kan tilføje et nyt felt";
                        }
                        else if (linguaDevice.Equals("ro"))
                        {
                            messaggio = "Trebuie să selectați a doua limbă interpretată înainte de a putea adăuga un câmp nou";
                        }
                        else
                        {
                            messaggio = "You must select the second interpreted language before you can add a new field";
                        }

                        CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());
                    }
                    break;
                // Third step, the same pattern: a selection in row 3 reveals row 4 and moves the
                // counter to 3.
                case 2:
                    if (piLinguaInterpretata3.SelectedIndex > -1)
                    {
                        frameLinguaInterpretata4.IsVisible = true;
                        numClickLinguaInterpretata += 1;
                    }
                    else
                    {
                        if (linguaDevice.Equals("it"))
                        {
                            messaggio = "Devi selezionare la terza lingua interpretata prima di poter aggiungere un nuovo campo";
                        }
                        else if (linguaDevice.Equals("es"))
                        {
                            messaggio = "Debe seleccionar el tercer idioma que se interpreta antes de poder agregar un nuevo campo";
                        }
                        else if (linguaDevice.Equals("fr"))
                        {
                            messaggio = "Vous devez sélectionner la troisième langue interprétée avant de pouvoir ajouter un nouveau champ";
                        }
                        else if (linguaDevice.Equals("pt"))
                        {
                            messaggio = "Você deve selecionar o terceiro idioma que é interpretado antes de adicionar um novo campo";
                        }
                        else if (linguaDevice.Equals("ru"))
                        {
                            messaggio = "Вы должны выбрать третий интерпретируемый язык, прежде чем сможете добавить новое поле";
                        }
                        else if (linguaDevice.Equals("de"))
                        {
                            messaggio = "Sie müssen die dritte sprache auswählen, die interpretiert wird, bevor Sie ein neues feld hinzufügen können";
                        }
                        else if (linguaDevice.Equals("ar"))
                        {
                            messaggio = "يجب عليك تحديد اللغة الثالثة التي يتم تفسيرها قبل أن تتمكن من إضافة حقل جديد";
                        }
                        else if (linguaDevice.Equals("zh"))
                        {
                            messaggio = "您必須先選擇解釋的第三種語言，然後才能添加新字段";
                        }
                        else if (linguaDevice.Equals("da"))
                        {
                            messaggio = "Du skal vælge det tredje fortolkede sprog, før du kan tilføje et nyt felt";
                        }
                        else if (linguaDevice.Equals("ro"))
                        {
                            messaggio = "Trebuie să selectați a treia limbă interpretată înainte de a putea adăuga un câmp nou";
                        }
                        else
                        {
                            messaggio = "You must select the third interpreted language before you can add a new field";
                        }

                        CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());
                    }
                    break;
                case 3:
                    if (piLinguaInterpretata4.SelectedIndex > -1)
                    {
                        // Last step: the fifth row is revealed but the counter is not advanced, so
                        // it stays at 3. Hiding imgAggiungi is what ends the sequence; any further
                        // tap reaching this handler would only repeat this case.
                        frameLinguaInterpretata5.IsVisible = true;
                        imgAggiungi.IsVisible = false; //Nascondo il pulsante di aggiunta lingue interpretate se il valore è stato aggiunto correttamente
                        // Thickness takes left, top, right and bottom. The top value of -30 pulls
                        // the sector-language frame 30 units up toward the rows above once the add
                        // image is hidden.
                        frameLinguaSettoriale.Margin = new Thickness(20, -30, 20, 0);
                    }
                    else
                    {
                        if (linguaDevice.Equals("it"))
                        {
                            messaggio = "Devi selezionare la quarta lingua interpretata prima di poter aggiungere un nuovo campo";
                        }
                        else if (linguaDevice.Equals("es"))
                        {
                            messaggio = "Debe seleccionar el cuarto idioma que se interpreta antes de poder agregar un nuevo campo";
                        }
                        else if (linguaDevice.Equals("fr"))
                        {
                            messaggio = "Vous devez sélectionner la quatrième langue interprétée avant de pouvoir ajouter un nouveau champ";
                        }
                        else if (linguaDevice.Equals("pt"))
                        {
                            messaggio = "Você deve selecionar o quarto idioma que é interpretado antes de adicionar um novo campo";
                        }
                        else if (linguaDevice.Equals("ru"))
                        {
                            messaggio = "Вы должны выбрать четвертый язык, который интерпретируется, прежде чем вы сможете добавить новое поле";
                        }
                        else if (linguaDevice.Equals("de"))
                        {
                            messaggio = "Sie müssen die vierte sprache auswählen, die interpretiert wird, bevor sie ein neues feld hinzufügen können";
                        }
                        else if (linguaDevice.Equals("ar"))
                        {
                            messaggio = "يجب عليك تحديد اللغة الرابعة التي يتم تفسيرها قبل أن تتمكن من إضافة حقل جديد";
                        }
                        else if (linguaDevice.Equals("zh"))
                        {
                            messaggio = "您必須先選擇解釋的第四種語言，然後才能添加新字段";
                        }
                        else if (linguaDevice.Equals("da"))
                        {
                            messaggio = "Du skal vælge det fjerde fortolkede sprog, før du kan tilføje et nyt felt";
                        }
                        else if (linguaDevice.Equals("ro"))
                        {
                            messaggio = "Trebuie să selectați a patra limbă interpretată înainte de a putea adăuga un câmp nou";
                        }
                        else
                        {
                            messaggio = "You must select the fourth interpreted language before you can add a new field";
                        }

                        CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());
                    }
                    break;
            }
        }

        /* Metodo che richiama la pagina che permette di aprire il link del Banner */
        async void OpenLinkBanner(object sender, EventArgs e)
        {
            // Clears isMessage, the opposite of what the message paths above set, before the popup
            // is configured and shown.
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);
            // messaggiPopupPage is one stored instance, not a new page, so each control it exposes
            // keeps the visibility it was last given. For that reason every control other than the
            // web view and the close label is switched off here, leaving only the banner content
            // on screen.
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
            // The banner address becomes the source of the web view exposed as GetWvPaypal, which
            // this handler reuses to show the banner link.
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            // The close label gets a fixed width request of 340 units. The value does not depend
            // on the screen size.
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;
            // The same instance is pushed each time, and only after every property above is set,
            // so it appears already configured for the banner.
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
    }
}
