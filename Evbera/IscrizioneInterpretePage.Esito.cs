/*
 * Handles the replies and taps on a page where someone signs up as an interpreter. It covers the
 * server's answer to the sign-up upload, a button that reveals up to four more language pickers
 * one at a time, an SOS tap that only announces a later feature, and a long press on an
 * advertising banner. Every handler that reports something picks its text by comparing
 * linguaDevice with two-letter codes, falls back to English, and puts the text in the messaggio
 * field. Text reaches the popup through app settings: isMessage and then messaggio are written,
 * and only after that is a new MessaggiPopupPage pushed, with no arguments. The banner handler
 * works the other way: it sets isMessage to false and configures the controls of the existing
 * messaggiPopupPage field before pushing that same instance.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
	public partial class IscrizioneInterpretePage : ContentPage
	{
        //Funzione che gestisce il ritorno dell'invio dell'iscrizione
        private async void IscrizioneInterpreteCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // The flag is raised once, up front, because every branch below ends in the same popup
            // push. The reply is then turned into one string. On a transport failure e.Result is
            // never read, and the text becomes "error: " plus the exception message, which the
            // error branch catches through its "error" test.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            //Leggo il risultato dell'inserimento
            string risultato = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

            //Ho trovato un interprete con email uguale
            if (risultato.Equals("Interprete esistente"))
            {
                //Imposto il messaggio
                if (linguaDevice.Equals("it"))
                {
                    // Reached only when the whole reply equals "Interprete esistente" exactly,
                    // with no extra whitespace or newline. A longer reply that merely contains
                    // those words falls through to the Contains tests below.
                    messaggio = "Quest'interprete è già iscritto";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Este intérprete ya está registrado";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Cet interprète est déjà enregistré";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Este intérprete já está registrado";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Этот интерпретатор уже зарегистрирован";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Dieser Interpreter ist bereits registriert";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "هذا المترجم مسجل بالفعل";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "這個翻譯已經註冊";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Denne tolk er allerede registreret";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Acest interpret este deja înregistrat";
                }
                else
                {
                    // Equals here is ordinal and case-sensitive, so a code such as "IT" or "it-IT"
                    // matches none of the ten entries above and gets this English text.
                    messaggio = "This interpreter is already registered";
                }
            }
            //Si è verificato un errore
            else if (risultato.Contains("error") || risultato.Contains("Errore"))
            {
                //Imposto il messaggio
                if (linguaDevice.Equals("it"))
                {
                    // This test runs before the "+" test, so a reply holding both "error" (or
                    // "Errore") and "+" is treated as a failure. Both words are matched
                    // case-sensitively, so a reply containing only "Error" does not land here.
                    // After choosing the text, the branch builds an HTML report joined with <br>
                    // and <b> tags and passes it to Utils.InviaErrore. The id reads back as an
                    // empty string if none was ever stored. The language line pairs the
                    // upper-cased code with the culture's display name, so "it" gives "IT - "
                    // followed by that name.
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

                //Ottengo l'id interprete
                var idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                //Ottengo l'email dell'interprete
                var email = enEmail.Text.ToLower().Trim();
                //Ottengo la lingua del device
                var linguaDeviceNazione = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;

                //Invio il messaggio di errore
                Utils.InviaErrore("Un interprete ha riscontrato un errore" +
                    "<br><br><b>ID:</b> " + idInterprete +
                    "<br><b>Email:</b> " + email +
                    "<br><b>Lingua Device:</b> " + linguaDeviceNazione +
                    "<br><b>Schermata:</b> IscrizioneInterpretePage/IscrizioneInterprete" +
                    "<br><b>Errore:</b>" + risultato);
            }
            //Lo riconosco perchè nella risposta metto il simbolo +
            else if (risultato.Contains("+"))
            {
                //Imposto il messaggio
                if (linguaDevice.Equals("it"))
                {
                    // Any reply containing "+" that got past the two tests above counts as a
                    // success. The reply is split on '|' and read by position: part 0 becomes
                    // idInterprete, part 1 becomes telefonoInterprete, and part 2 is the address
                    // of a web request. So the reply must have at least three parts, and the third
                    // must be a URI that WebRequest.Create accepts, because that call sits outside
                    // the try below. For a reply "A|B|C" the id is "A", the phone is "B", and the
                    // request goes to "C". The "+" stays inside whichever part it appears in.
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

                //Splitto la risposta che mi restituisce l'id assegnato all'interprete
                //e il numero di telefono e ottengo l'array risposta
                string[] risposta = risultato.Split('|');

                //Imposto la variabile che ricorda la sessione come interpete loggato e
                //aggiungo parametri all'array sessione
                CrossSettings.Current.AddOrUpdateValue("interprete", "yes");
                // These writes mark the device as a signed-in interpreter. idInterprete is the
                // same key that the error report and the SOS check read back.
                CrossSettings.Current.AddOrUpdateValue("idInterprete", risposta[0]);
                CrossSettings.Current.AddOrUpdateValue("telefonoInterprete", risposta[1]);

                //Invio la richiesta web all'indirizzo restituito nella risposta
                HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(risposta[2]);
                // GetResponse sends the request and waits for it. The response object is not read
                // further here, only closed; a failed request is let go, so the popup and the
                // button reset below still run.
                try
                {
                    HttpWebResponse wResp = (HttpWebResponse)wReq.GetResponse();
                    wResp.Close();
                }
                catch (WebException)
                {
                }
            }

            //Memorizzo il messaggio per poi mostrarlo nel popup
            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
            // The stored text is whatever messaggio holds now. A reply that matches none of the
            // three tests leaves it at whatever any handler of this page last set. The awaited
            // push completes before the interpreter service starts. That start runs for every
            // outcome, including an existing interpreter and a server error.
            await Navigation.PushPopupAsync(new MessaggiPopupPage());

            //Avvio il servizio d'interpretariato
            DependencyService.Get<INativeHelper>().StartServiceInterpreti();

            // Resets the send control's idle look for every outcome. It comes last, so the
            // activity indicator keeps running until the push and the service start have returned.
            activityIndicator.IsRunning = false;
            // Color.FromHex takes the six hex digits without a leading '#'. The border and the
            // label text colour are reset along with the background.
            frameInvia.BackgroundColor = Color.FromHex("ff7514");
            frameInvia.BorderColor = Color.White;
            lblInvia.TextColor = Color.White;
        }

        //Funzione che gestisce la comparsa del secondo campo per selezionare una lingua interpretata
        private async void AggiungiLinguaInterpretata(object sender, EventArgs e)
        {
            // numClickLinguaInterpretata counts the extra pickers already revealed and selects
            // which picker must hold a choice. Value 0 checks picker 1 and reveals frame 2, and so
            // on up to value 3, which checks picker 4 and reveals frame 5. A click with no
            // selection leaves the counter unchanged and shows a popup naming the missing ordinal.
            // Trace: pick a language in picker 1, then click twice with picker 2 empty. The first
            // click shows frame 2 and moves the counter to 1. The second click shows the "second
            // language" message and keeps the counter at 1.
            switch (numClickLinguaInterpretata)
            {
                // A Picker reports -1 while nothing is selected, so any index from 0 up counts as
                // a choice.
                case 0:
                    //Se ho selezionato una lingua interpretata
                    if (piLinguaInterpretata.SelectedIndex > -1)
                    {
                        //Visualizzo altro campo
                        frameLinguaInterpretata2.IsVisible = true;
                        // Advanced only after a valid choice, so the next click checks the picker
                        // just revealed.
                        numClickLinguaInterpretata++;
                    }
                    else
                    {
                        //Imposto il messaggio
                        if (linguaDevice.Equals("it"))
                        {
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

                        // Uses the same settings handshake as the sign-up reply: flag, then text,
                        // then a freshly created popup page. Each failed click pushes another new
                        // popup.
                        CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                        //Memorizzo il messaggio per poi mostrarlo nel popup
                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());
                    }
                    break;

                // Same shape as case 0, one picker further on: picker 2 must hold a choice before
                // frame 3 is shown.
                case 1:
                    //Se ho selezionato una lingua interpretata
                    if (piLinguaInterpretata2.SelectedIndex > -1)
                    {
                        //Visualizzo altro campo
                        frameLinguaInterpretata3.IsVisible = true;
                        numClickLinguaInterpretata++;
                    }
                    else
                    {
                        //Imposto il messaggio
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
                        //Memorizzo il messaggio per poi mostrarlo nel popup
                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());
                    }
                    break;

                // Picker 3 must hold a choice before frame 4 is shown and the counter moves to 3.
                case 2:
                    //Se ho selezionato una lingua interpretata
                    if (piLinguaInterpretata3.SelectedIndex > -1)
                    {
                        //Visualizzo altro campo
                        frameLinguaInterpretata4.IsVisible = true;
                        numClickLinguaInterpretata++;
                    }
                    else
                    {
                        //Imposto il messaggio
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
                        //Memorizzo il messaggio per poi mostrarlo nel popup
                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());
                    }
                    break;

                // The last step. It reveals frame 5 and hides imgAggiungi, so no further picker
                // can be added. It does not advance the counter, so this method never takes the
                // counter past 3.
                case 3:
                    //Se ho selezionato una lingua interpretata
                    if (piLinguaInterpretata4.SelectedIndex > -1)
                    {
                        //Visualizzo altro campo
                        frameLinguaInterpretata5.IsVisible = true;
                        imgAggiungi.IsVisible = false;
                        // Thickness is left, top, right, bottom. The sides stay at 20 and the top
                        // becomes -30, pulling frameLinguaSettoriale up by 30 once the add image
                        // is hidden.
                        frameLinguaSettoriale.Margin = new Thickness(20, -30, 20, 0);
                    }
                    else
                    {
                        //Imposto il messaggio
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
                        //Memorizzo il messaggio per poi mostrarlo nel popup
                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());
                    }
                    break;

                // Reached only if the counter is above 3. This method never sets such a value, and
                // the click then does nothing.
                default:
                    break;
            }
        }

        //Funzione che gestisce la visualizzazione del messaggio che questa funzionalità
        //verrà aggiunta in un prossimo aggiornamento
        private async void SOS(object sender, EventArgs e)
        {
            //Controllo se sono un privato o un interprete dalle variabili di sessione
            var idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
            // The message appears only when at least one of the two ids is stored and non-empty.
            // With both missing or empty the tap does nothing at all, not even setting isMessage.
            var idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");

            //Mostro il messaggio solo se siamo utente privato o interprete
            if (!string.IsNullOrEmpty(idUtente) || !string.IsNullOrEmpty(idInterprete))
            {
                //Imposto la variabile che il messaggio è da mostrare
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                //Imposto il messaggio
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
                    // This chain has no "da" or "ro" entry, unlike the other handlers here, so
                    // devices reporting those codes get the English text.
                    messaggio = "This feature will be added in a next update";
                }

                //Memorizzo il messaggio per poi mostrarlo nel popup
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                // A new popup page is pushed on each qualifying tap, after the flag and the text
                // are stored.
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
            }
        }

        //Funzione che gestisce il tenere premuto sul banner pubblicitario
        private async void OpenLinkBanner(object sender, EventArgs e)
        {
            //Non mostro messaggi, banner o url nel popup
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);

            //Nascondo il messaggio
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
            //Visualizzo url nel popup
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            // urlBanner is read at the moment of the press, so the web view exposed as GetWvPaypal
            // loads whatever address that field holds then. Below, the close label's width request
            // is set to 340.
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            //Allungo la chiusura da 50 a 340
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;

            //Dovrò nascondere tutto il resto
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            // The instance is a field pushed as it is, not a new page, so each property it keeps
            // comes from whatever last set it. This method hides the email entry, both recovery
            // sections, the send and accept buttons, and the privacy web view, and shows none of
            // them again.
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;

            //Visualizzo il messaggio nel popup
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
	}
}
