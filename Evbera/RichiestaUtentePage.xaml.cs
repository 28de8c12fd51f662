/*
 * Shows an incoming service request to an interpreter. The constructor localizes the labels from
 * the device's two-letter language code and then starts GetRichiestaServizio. That method checks
 * connectivity and server status, then posts the request. GetRichiestaServizioCompleted parses the
 * comma-separated reply into the labels and the stored service code. Every failure path writes the
 * keys isMessage and messaggio to CrossSettings and then pushes a fresh MessaggiPopupPage. The
 * messaggiPopupPage field is a separate instance that is reused only by the banner and resized on
 * tablets.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Text;

using Plugin.Settings;
using Plugin.Connectivity;

using Rg.Plugins.Popup.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RichiestaUtentePage : ContentPage
    {
        /// <summary>
        /// Holds the localized text for the most recent popup. It is overwritten by each path that
        /// shows a message, then copied into the messaggio setting.
        /// </summary>
        String messaggio;
        /// <summary>
        /// Two-letter ISO code of the current culture, e.g. "it" for an it-IT device. Every
        /// language switch in the page compares against it, and any code not listed falls to
        /// English.
        /// </summary>
        String linguaDevice;
        /// <summary>
        /// Assigned only in the Italian branch of the constructor; on every other language it stays
        /// null.
        /// </summary>
        String urlBanner;
        /// <summary>
        /// A single popup instance kept for the banner web view. OnSizeChanged resizes this
        /// instance, not the fresh popups pushed for error messages.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;

        public RichiestaUtentePage()
        {
            // Must run first, because the named XAML elements (labels, banner, indicator) are null
            // until the page has been built.
            InitializeComponent();

            messaggiPopupPage = new MessaggiPopupPage();

            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // Italian is the only case that leaves the three label texts untouched and instead
            // shows the banner and sets its URL.
            if (linguaDevice.Equals("it"))
            {
                imgBanner.Source = "pub.png";
                urlBanner = "https://jobs-board.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;
            }
            else if (linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";
                lblChiamataInArrivo.Text = "Llamada entrante";
                lblAccettaChiamata.Text = "Acepta la llamada telefónica para hablar con el usuario";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
                lblChiamataInArrivo.Text = "Appel entrant";
                lblAccettaChiamata.Text = "Accepter l'appel téléphonique pour parler à l'utilisateur";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
                lblChiamataInArrivo.Text = "Chamada recebida";
                lblAccettaChiamata.Text = "Aceite o telefonema para falar com o usuário";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";
                lblChiamataInArrivo.Text = "Входящий звонок";
                lblAccettaChiamata.Text = "Принять вызов чтобы поговорить с пользователем";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";
                lblChiamataInArrivo.Text = "Eingehender anruf";
                lblAccettaChiamata.Text = "Akzeptieren sie den anruf, um mit dem benutzer zu sprechen";
            }
            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";
                lblChiamataInArrivo.Text = "مكالمة واردة";
                lblAccettaChiamata.Text = "اقبل المكالمة للتحدث مع المستخدم";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";
                lblChiamataInArrivo.Text = "來電";
                lblAccettaChiamata.Text = "接受電話與用戶通話";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";
                lblChiamataInArrivo.Text = "Indgående opkald";
                lblAccettaChiamata.Text = "Accepter telefonopkaldet for at tale med brugeren";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";
                lblChiamataInArrivo.Text = "Apel de intrare";
                lblAccettaChiamata.Text = "Acceptați apelul telefonic pentru a vorbi cu utilizatorul";
            }
            else
            {
                lblAppName.Text = "Speak for me";
                lblChiamataInArrivo.Text = "Incoming call";
                lblAccettaChiamata.Text = "Accept the phone call to talk to the user";
            }

            // Called only after linguaDevice is set, because both the request and the messages
            // depend on it. The call is not awaited, so the constructor returns while the check
            // and upload continue.
            GetRichiestaServizio();

            // The resize handler is attached only on tablets; phones keep the popup heights from
            // XAML.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                SizeChanged += OnSizeChanged;
            }
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Height > Width counts as portrait; a square size or a wider one picks the landscape
            // height. For example, 800x1280 selects heightRequestPopupPortrait.
            int heightRequestPopup = Height > Width ? Utils.heightRequestPopupPortrait : Utils.heightRequestPopupLandscape;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.HeightRequest = heightRequestPopup;
            messaggiPopupPage.GetWvPaypal.HeightRequest = heightRequestPopup;
        }

        /// <summary>
        /// Shows a fixed localized notice through the popup. Unlike the constructor, this list has
        /// no zh, da or ro case, so those devices get the English text.
        /// </summary>
        private async void SOS(object sender, EventArgs e)
        {
            // Both settings are written before the popup is pushed, so they already hold the new
            // values when the page is created.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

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
            else 
            {
                messaggio = "This feature will be added in a next update";
            }

            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
            // Pushes a new popup instance rather than the messaggiPopupPage field, so the banner
            // popup's hidden controls and sizes are not involved here.
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
        }

        private void Invia(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs in three stages: no network shows a popup, an unhealthy server shows a popup and
        /// sends an error report, and otherwise the request is posted and
        /// GetRichiestaServizioCompleted takes over.
        /// </summary>
        private async void GetRichiestaServizio()
        {
            // Only the device's connectivity state is checked here; reachability of the server is
            // tested separately below.
            if (!CrossConnectivity.Current.IsConnected)
            {
                // mostro un messaggio
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Non sei connesso a internet";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "No estás conectado a internet";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous n'êtes pas connecté à internet";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você não está conectado à internet";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы не подключены к Интернету";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie sind nicht mit dem internet verbunden";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "أنت غير متصل بالإنترنت";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您沒有連接到互聯網";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du er ikke tilsluttet internettet";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Nu sunteți conectat la internet";
                }
                else
                {
                    messaggio = "You are not connected to the internet";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
            }
            else
            {
                // Synchronous status probe against test.php; only the exact string "OK" lets the
                // request go out, and any other value is shown as an error and included in the
                // report.
                String serverStatus = Utils.GetHttpStatusCode("test.php");

                if (serverStatus.Equals("OK"))
                {
                    // mostro l'activity indicator
                    activityIndicator.IsRunning = true;

                    // Posts three form fields: a fixed action, the device language and the stored
                    // interpreter id, which is an empty string if none was saved.
                    String action = "chiamata";
                    String idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");

                    Uri uri = new Uri(Utils.url + "get_richiesta_servizio.php");

                    NameValueCollection nvc = new NameValueCollection();
                    nvc.Add("action", action);
                    nvc.Add("linguaDevice", linguaDevice);
                    nvc.Add("idInterprete", idInterprete);

                    // The upload runs in the background; when the reply or an error arrives,
                    // GetRichiestaServizioCompleted handles it.
                    var webClient = new WebClient();
                    webClient.UploadValuesAsync(uri, "POST", nvc);
                    webClient.UploadValuesCompleted += new UploadValuesCompletedEventHandler(GetRichiestaServizioCompleted);
                }
                else
                {
                    CrossSettings.Current.AddOrUpdateValue("isMessage", true);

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

                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                    await Navigation.PushPopupAsync(new MessaggiPopupPage());

                    // invio l'errore al server
                    String idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                    String email = CrossSettings.Current.GetValueOrDefault("email", "");
                    // Combines the upper-cased code with the culture's display name; for example,
                    // "it" becomes "IT - " followed by that display name.
                    String idLinguaDevice = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;

                    // The report body is HTML: each field sits on its own line behind a bold
                    // caption, and the last line carries the server status string.
                    Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione" +
                                      "<br><br><b>ID:</b> " + idInterprete +
                                      "<br><b>Email:</b> " + email +
                                      "<br><b>Lingua Device:</b> " + idLinguaDevice +
                                      "<br><b>Schermata:</b> RichiestaUtentePage/GetRichiestaServizio" +
                                      "<br><b>Errore:</b> " + serverStatus);
                }
            }
        }

        /// <summary>
        /// Turns the upload result into either an error popup with a report, or the filled-in
        /// request labels.
        /// </summary>
        private async void GetRichiestaServizioCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // A failed or cancelled upload has no result: its error is read as an "error: ..."
            // reply, so a network error after the test.php check takes the server-error branch.
            String response = e.Error == null ? UTF8Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

            // An empty reply skips the whole block, so no label, setting or activity indicator
            // changes in that case.
            if (!String.IsNullOrEmpty(response))
            {
                // se c'è un errore nella pagina php
                if (response.Contains("error"))
                {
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

                    // Written in the same order as the other paths: the flag, then the text, then
                    // a new popup.
                    CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                    await Navigation.PushPopupAsync(new MessaggiPopupPage());

                    // invio l'errore al server
                    String idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                    String idLinguaDevice = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                    // This report carries no email field, unlike the connection-error report, and
                    // it ends with the raw reply so the failing text reaches the server.
                    Utils.InviaErrore("Un interprete ha riscontrato un errore" +
                                      "<br><br><b>ID:</b> " + idInterprete +
                                      "<br><b>Lingua Device:</b> " + idLinguaDevice +
                                      "<br><b>Schermata:</b> RichiestaUtentePage/GetRichiestaServizio" +
                                      "<br><b>Errore:</b>" + response);
                }
                else
                {
                    // The reply is read by position and needs at least four comma-separated
                    // fields. For example, "A,B,si,42" sets lblParla to A and lblVuole to B, shows
                    // the registration label and stores 42. A comma inside a field would shift
                    // every later field.
                    String[] output = response.Split(',');

                    // setto le label
                    lblParla.Text = output[0];
                    lblVuole.Text = output[1];

                    // The registration label is set only when the third field is exactly "si",
                    // case-sensitive; otherwise it keeps its XAML text. Whatever the flag, the
                    // fourth field is saved as codiceServizio, and the activity indicator is
                    // stopped after either branch.
                    String richiestaRegistrazione = output[2];

                    // imposto l'id del servizio
                    CrossSettings.Current.AddOrUpdateValue("codiceServizio", output[3]);

                    // controllo se è richiesta la registrazione
                    if (richiestaRegistrazione.Equals("si"))
                    {
                        if (linguaDevice.Equals("it"))
                        {
                            lblChiedeRegistrazione.Text = "Chiede la registrazione";
                        }
                        else if (linguaDevice.Equals("es"))
                        {
                            lblChiedeRegistrazione.Text = "Él pide registro";
                        }
                        else if (linguaDevice.Equals("fr"))
                        {
                            lblChiedeRegistrazione.Text = "Il demande l'enregistrement";
                        }
                        else if (linguaDevice.Equals("pt"))
                        {
                            lblChiedeRegistrazione.Text = "Ele pede registro";
                        }
                        else if (linguaDevice.Equals("ru"))
                        {
                            lblChiedeRegistrazione.Text = "Он просит зарегистрироваться";
                        }
                        else if (linguaDevice.Equals("de"))
                        {
                            lblChiedeRegistrazione.Text = "Er bittet um registrierung";
                        }
                        else if (linguaDevice.Equals("ar"))
                        {
                            lblChiedeRegistrazione.Text = "يسأل للتسجيل";
                        }
                        else if (linguaDevice.Equals("zh"))
                        {
                            lblChiedeRegistrazione.Text = "他要求註冊";
                        }
                        else if (linguaDevice.Equals("da"))
                        {
                            lblChiedeRegistrazione.Text = "Han beder om registrering";
                        }
                        else if (linguaDevice.Equals("ro"))
                        {
                            lblChiedeRegistrazione.Text = "El solicită înregistrarea";
                        }
                        else
                        {
                            lblChiedeRegistrazione.Text = "He asks for registration";
                        }
                    }
                }

                // nascondo l'activity indicator
                activityIndicator.IsRunning = false;
            }
        }

        /// <summary>
        /// Reuses the messaggiPopupPage field to show the banner page inside the popup's web view
        /// rather than a text message.
        /// </summary>
        private async void OpenLinkBanner(object sender, EventArgs e)
        {
            // Set to false, unlike every other popup path on this page, because this popup shows
            // web content instead of a message.
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);

            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
            // The web view held under the GetWvPaypal name is pointed at urlBanner, which is
            // assigned only for Italian devices.
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            // Fixes the close label at 340 units wide for this web-view layout.
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            // Every other section of the shared popup is hidden, so only the web view and the
            // close label remain visible.
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;

            // The same instance is pushed on every tap, so the settings made above and any tablet
            // height from OnSizeChanged stay in place between openings.
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
    }
}
