/*
 * Runs the page where an interpreter sees an incoming document-translation request. The
 * constructor picks label texts from the device's two-letter language code. It then asks the
 * server for the pending request, fills the original and target language labels, and stores the
 * returned service code in app settings. Tapping accept posts an acceptance, and the popup text
 * that follows depends on the server's exact reply. Every network call first checks connectivity
 * and probes test.php, then uses WebClient's event-based upload, so replies are handled in
 * separate Completed methods that stop the activity indicator. Text messages are handed over by
 * writing the "isMessage" and "messaggio" settings before a new MessaggiPopupPage is pushed, and
 * one shared popup instance serves the banner link.
 */
using Plugin.Connectivity;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TraduzioneDocumentoUtentePage : ContentPage
    {
        /// <summary>
        /// linguaDevice is read once in the constructor, and every localized branch compares
        /// against it. messaggio is overwritten with the chosen text just before it is written to
        /// settings. urlBanner is assigned only when the device language is "it" and stays null
        /// otherwise.
        /// </summary>
        string messaggio, linguaDevice, urlBanner;
        /// <summary>
        /// This popup instance is kept for the page's whole life: OnSizeChanged resizes its web
        /// views and OpenLinkBanner configures and pushes this same object, while the text-message
        /// paths push fresh MessaggiPopupPage instances instead.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;

        /// <summary>
        /// Builds the XAML tree, picks the UI texts, starts the request lookup and, on phones only,
        /// hooks resizing; GetRichiestaServizio is async void, so the constructor returns before
        /// any server reply arrives.
        /// </summary>
        public TraduzioneDocumentoUtentePage()
        {
            // This must run first, because it creates the named elements such as lblAppName and
            // imgBanner that the assignments below use.
            InitializeComponent();

            // The popup is created before the size handler is attached, since OnSizeChanged
            // dereferences it.
            messaggiPopupPage = new MessaggiPopupPage();
            
            // Only the language part of the culture is kept, so "pt-BR" and "pt-PT" both give "pt"
            // and "zh-TW" and "zh-CN" both give "zh"; the region never changes the texts chosen on
            // this page.
            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // Italian keeps the label texts the XAML already holds and is the only case that sets
            // imgBanner, urlBanner and the slBanner visibility; no other branch touches them.
            if (linguaDevice.Equals("it"))
            {
                imgBanner.Source = "pub.png";

                urlBanner = "https://interpreti.example/lavora-con-noi/interprete-on-line/";

                slBanner.IsVisible = true;
            }
            else if (linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";

                lblRichiestaInArrivo.Text = "Solicitud entrante";

                lblLinguaOriginaleText.Text = "Idioma original";

                lblLinguaTraduzioneText.Text = "Idioma en el cual traducir";

                lblAccetta.Text = "Aceptar";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";

                lblRichiestaInArrivo.Text = "Demande entrante";

                lblLinguaOriginaleText.Text = "Langue d'origine";

                lblLinguaTraduzioneText.Text = "Langue dans laquelle traduire";

                lblAccetta.Text = "Accepter";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";

                lblRichiestaInArrivo.Text = "Pedido de entrada";

                lblLinguaOriginaleText.Text = "Língua original";

                lblLinguaTraduzioneText.Text = "Idioma para traduzir";

                lblAccetta.Text = "Aceitar";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";

                lblRichiestaInArrivo.Text = "Входящий запрос";

                lblLinguaOriginaleText.Text = "Язык оригинала";

                lblLinguaTraduzioneText.Text = "Язык для перевода";

                lblAccetta.Text = "принимать";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";

                lblRichiestaInArrivo.Text = "Eingehende anfrage";

                lblLinguaOriginaleText.Text = "Originalsprache";

                lblLinguaTraduzioneText.Text = "Sprache, in die übersetzt werden soll";

                lblAccetta.Text = "Akzeptieren";
            }
            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";

                lblRichiestaInArrivo.Text = "طلب وارد";

                lblLinguaOriginaleText.Text = "اللغة الأصلية";

                lblLinguaTraduzioneText.Text = "اللغة التي يمكن ترجمتها";

                lblAccetta.Text = "استعرض";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";

                lblRichiestaInArrivo.Text = "來電請求";

                lblLinguaOriginaleText.Text = "原始語言";

                lblLinguaTraduzioneText.Text = "翻譯語言";

                lblAccetta.Text = "接受";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";

                lblRichiestaInArrivo.Text = "Indgående anmodning";

                lblLinguaOriginaleText.Text = "Originalsprog";

                lblLinguaTraduzioneText.Text = "Sprog der skal oversættes i";

                lblAccetta.Text = "Acceptere";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";

                lblRichiestaInArrivo.Text = "Cerere de intrare";

                lblLinguaOriginaleText.Text = "Limba originală";

                lblLinguaTraduzioneText.Text = "Limba în care trebuie tradusă";

                lblAccetta.Text = "Accept";
            }
            else if (!linguaDevice.Equals("it"))
            {
                // Reaching this branch already means the code is not "it", so every language
                // without its own branch, for example "nl" or "ja", gets the English texts.
                lblAppName.Text = "Speak for me";

                lblRichiestaInArrivo.Text = "Incoming request";

                lblLinguaOriginaleText.Text = "Original language";

                lblLinguaTraduzioneText.Text = "Language in which to translate";

                lblAccetta.Text = "Accept";
            }

            // ricavo il servizio da tradurre
            GetRichiestaServizio();

            // Only phones subscribe to SizeChanged, so on other idioms this page never changes the
            // height of the popup web views.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                this.SizeChanged += OnSizeChanged;
            }
        }

        /// <summary>
        /// Picks the popup web view height from the page's current shape. With Height 800 and Width
        /// 400, the portrait value from Utils is used. A square page, where Height equals Width,
        /// gets the landscape value because the test is strictly greater-than.
        /// </summary>
        void OnSizeChanged(object sender, EventArgs e)
        {
            int heightRequest = this.Height > this.Width ? Utils.heightRequestPopupPortrait : Utils.heightRequestPopupLandscape;

            // Both web views on the shared instance are resized together, so whichever one is
            // later made visible already has the matching height; popups created with new
            // MessaggiPopupPage elsewhere are not affected.
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.HeightRequest = heightRequest;
            messaggiPopupPage.GetWvPaypal.HeightRequest = heightRequest;
        }

        /// <summary>
        /// Event handler that shows a localized "added in a next update" notice and does no network
        /// work.
        /// </summary>
        async void SOS(object sender, EventArgs e)
        {
            // view messaggio
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            // This chain has no "da" or "ro" branch, so Danish and Romanian devices get the
            // English text here, although other messages on the page are translated for them.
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

            // The text travels through the settings store rather than a constructor argument. It
            // is written under "messaggio", with "isMessage" set to true above, before the popup
            // is created and pushed.
            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
            // A fresh popup is pushed rather than the shared messaggiPopupPage, whose controls
            // OpenLinkBanner reconfigures for showing a web page.
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
        }

        // ricavo il servizio da tradurre
        async void GetRichiestaServizio()
        {
            // There are three outcomes. Offline shows a message. A failed probe shows a connection
            // error and sends an error report. Otherwise a POST starts and
            // GetRichiestaServizioCompleted handles its reply. In both failure paths the activity
            // indicator is never started and the request labels keep their XAML text.
            if (!CrossConnectivity.Current.IsConnected) // check internet connection
            {
                // view messaggio
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                // The offline test comes before the probe, so without a connection no server call
                // is made and no error report is attempted.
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
                // This is an empty string when no interpreter id has been stored; it is still
                // posted to the server and included in any error report.
                string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", ""); // ricavo l'id dell'interprete

                // Probes the server before the real request. Only the exact string "OK" counts as
                // reachable; any other returned text is treated as a connection failure and copied
                // into the error report.
                string httpStatusCode = Utils.GetHttpStatusCode("test.php");

                if (httpStatusCode.Equals("OK"))
                {
                    // The indicator starts only on this path; GetRichiestaServizioCompleted stops
                    // it at its end, whatever the reply.
                    activityIndicator.IsRunning = true;

                    // metto i valori da inviare nella lista post
                    string action = "traduzione";

                    // eseguo la richiesta al server
                    Uri uri = new Uri(Utils.url + "get_richiesta_servizio.php");
                    // These become form fields of the POST body: the action name, the device
                    // language code and the interpreter id.
                    NameValueCollection nvc = new NameValueCollection();
                    nvc["action"] = action;
                    nvc["linguaDevice"] = linguaDevice;
                    nvc["idInterprete"] = idInterprete;

                    // UploadValuesAsync returns at once and raises UploadValuesCompleted when the
                    // server answers or the request fails; the handler reads the reply bytes or
                    // the error from the event arguments.
                    WebClient client = new WebClient();
                    client.UploadValuesAsync(uri, "POST", nvc);
                    client.UploadValuesCompleted += GetRichiestaServizioCompleted;
                }
                else
                {
                    // view messaggio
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

                    // The popup is pushed and awaited before the error report is built and sent.
                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                    await Navigation.PushPopupAsync(new MessaggiPopupPage());

                    // invio email di errore al supporto
                    string email = CrossSettings.Current.GetValueOrDefault("email", "");
                    // The language line of the report is the upper-cased code followed by the
                    // culture's display name, for example "DE - " plus the display name of de-DE.
                    string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                    // The report body is HTML-style text with br and b tags. It carries the
                    // interpreter id, stored email, language, screen and method name, and the
                    // probe result as the error.
                    Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione" +
                        "<br><br><b>ID:</b> " + idInterprete +
                        "<br><b>Email:</b> " + email +
                        "<br><b>Lingua Device:</b> " + lingua +
                        "<br><b>Schermata:</b> TraduzioneDocumentoUtentePage/GetRichiestaServizio" +
                        "<br><b>Errore:</b> " + httpStatusCode);
                }
            }
        }

        /// <summary>
        /// Receives the reply from get_richiesta_servizio.php. A transport failure is turned into
        /// the text "error: " plus the exception message. That text takes the same branch as a
        /// server reply containing "error".
        /// </summary>
        async void GetRichiestaServizioCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // leggo la risposta
            string response = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

            // An empty reply skips both branches, so no popup, no label change and no stored
            // service code; only the indicator is stopped below.
            if (!string.IsNullOrEmpty(response))
            {
                // The match is case-sensitive and can occur anywhere in the text, so a successful
                // reply must not contain the lowercase substring "error", even inside a language
                // name.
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

                    CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                    await Navigation.PushPopupAsync(new MessaggiPopupPage());

                    string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", ""); // ricavo l'id dell'interprete

                    // invio email di errore al supporto
                    string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                    // This report omits the stored email, unlike the connection-error reports, and
                    // appends the raw reply right after the Errore label.
                    Utils.InviaErrore("Un interprete ha riscontrato un errore" +
                        "<br><br><b>ID:</b> " + idInterprete +
                        "<br><b>Lingua Device:</b> " + lingua +
                        "<br><b>Schermata:</b> TraduzioneDocumentoUtentePage/GetRichiestaServizio" +
                        "<br><b>Errore:</b>" + response);
                }
                else
                {
                    // divido la stringa in un array e la vedo dalla virgola
                    string[] arrayResponse = response.Split(',');

                    // The reply is read by position. Field 0 is the original language, field 1 the
                    // target language and field 2 the service code. So "Inglese,Italiano,123"
                    // shows Inglese and Italiano and stores "123" under "codiceServizio". The
                    // reply needs at least three fields, and none may itself contain a comma.
                    lblLinguaOriginale.Text = arrayResponse[0];
                    lblLinguaTraduzione.Text = arrayResponse[1];

                    // aggiorno il codice servizio 
                    CrossSettings.Current.AddOrUpdateValue("codiceServizio", arrayResponse[2]);
                }
            }

            // This runs on every path through the handler, including the error popup and the empty
            // reply.
            activityIndicator.IsRunning = false;
        }

        // accetto richiesta traduzione
        async void AccettaTraduzione(object sender, EventArgs e)
        {
            // cambio il colore del frame
            frameAccetta.BackgroundColor = Color.FromHex("ff7514");
            // The colors change before any check. Each failure path below restores the accept
            // frame, and AccettaTraduzioneCompleted restores both frames after the reply.
            frameAccetta.BorderColor = Color.FromHex("ff7514");
            lblAccetta.TextColor = Color.White;

            frameRifiuta.BackgroundColor = Color.White;
            frameRifiuta.BorderColor = Color.FromHex("5f5f5f");
            lblRifiuta.TextColor = Color.FromHex("5f5f5f");

            // The structure matches GetRichiestaServizio: offline, failed probe, or a POST to
            // richiesta_utente.php whose reply AccettaTraduzioneCompleted handles.
            if (!CrossConnectivity.Current.IsConnected) // check internet connection
            {
                // view messaggio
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

                // cambio il colore del frame
                frameAccetta.BackgroundColor = Color.White;
                // Only the accept frame is reset here; the reject frame keeps the values set at
                // the top of the method.
                frameAccetta.BorderColor = Color.FromHex("5f5f5f");
                lblAccetta.TextColor = Color.FromHex("5f5f5f");
            }
            else
            {
                // The id is read from settings on every tap rather than cached, so a value stored
                // after the page was built is still used.
                string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", ""); // ricavo l'id dell'interprete

                string httpStatusCode = Utils.GetHttpStatusCode("test.php");

                // This is the same probe as in GetRichiestaServizio; any result other than "OK"
                // stops before anything is posted.
                if (httpStatusCode.Equals("OK"))
                {
                    // Stopped by AccettaTraduzioneCompleted after its popup has been pushed.
                    activityIndicator.IsRunning = true;

                    // metto i valori da inviare nella lista post
                    string action = "interpreteAccettaTraduzione";
                    // The argument to Utils is the constant "it", not linguaDevice, so every
                    // device makes the same call whatever its language.
                    string currentDateTime = Utils.GetCurrentDateTime("it");

                    // eseguo la richiesta al server
                    Uri uri = new Uri(Utils.url + "richiesta_utente.php");
                    // Besides the language code, the culture's full display name is posted as
                    // nomeLinguaDevice.
                    NameValueCollection nvc = new NameValueCollection();
                    nvc["action"] = action;
                    nvc["idInterprete"] = idInterprete;
                    nvc["currentDateTime"] = currentDateTime;
                    nvc["linguaDevice"] = linguaDevice;
                    nvc["nomeLinguaDevice"] = CultureInfo.CurrentCulture.DisplayName;

                    // As in GetRichiestaServizio, the call returns immediately.
                    // AccettaTraduzioneCompleted processes the reply, stops the indicator started
                    // above and resets the frame colors.
                    WebClient client = new WebClient();
                    client.UploadValuesAsync(uri, "POST", nvc);
                    client.UploadValuesCompleted += AccettaTraduzioneCompleted;
                }
                else
                {
                    // view messaggio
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

                    // cambio il colore del frame
                    frameAccetta.BackgroundColor = Color.White;
                    // The accept frame is restored as in the offline path, since no request was
                    // started and no Completed handler will reset it.
                    frameAccetta.BorderColor = Color.FromHex("5f5f5f");
                    lblAccetta.TextColor = Color.FromHex("5f5f5f");

                    // invio email di errore al supporto
                    string email = CrossSettings.Current.GetValueOrDefault("email", "");
                    string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                    // The report names the AccettaTraduzione method and carries the probe result
                    // as its error text.
                    Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione" +
                        "<br><br><b>ID:</b> " + idInterprete +
                        "<br><b>Email:</b> " + email +
                        "<br><b>Lingua Device:</b> " + lingua +
                        "<br><b>Schermata:</b> TraduzioneDocumentoUtentePage/AccettaTraduzione" +
                        "<br><b>Errore:</b> " + httpStatusCode);
                }
            }
        }

        /// <summary>
        /// isMessage is set up front because every outcome ends with a popup. The reply is matched
        /// in order: any text containing "error", then two exact server sentences, then everything
        /// else, which counts as success. For example, "Errore invio email" starts with a capital
        /// E, so it fails the case-sensitive "error" test and reaches its own exact-match branch.
        /// </summary>
        async void AccettaTraduzioneCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // view messaggio
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            // leggo la risposta
            string response = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

            // Transport failures arrive here as "error: " plus the exception message, so they take
            // this branch together with server-side errors.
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

                // The id is read from settings again because the local variable from
                // AccettaTraduzione is not available in this handler.
                string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", ""); // ricavo l'id dell'interprete

                // invio email di errore al supporto
                string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                // Unlike the other branches, this one sends an error report as well as choosing
                // the server-error text.
                Utils.InviaErrore("Un interprete ha riscontrato un errore" +
                    "<br><br><b>ID:</b> " + idInterprete +
                    "<br><b>Lingua Device:</b> " + lingua +
                    "<br><b>Schermata:</b> TraduzioneDocumentoUtentePage/InviaTraduzione" +
                    "<br><b>Errore:</b>" + response);
            }
            else if (response.Equals("Collega interprete ha accettato di tradurre il documento"))
            {
                // Reached only on an exact match of the whole reply. A reply with extra whitespace
                // or different wording falls through to the success message below.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Un tuo collega interprete ha già accettato di tradurre il documento";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Su compañero intérprete ya ha aceptado traducir el documento";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Votre collègue interprète a déjà accepté de traduire le document";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Seu intérprete já concordou em traduzir o documento";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Ваш коллега-переводчик уже согласился перевести документ";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Ihr Dolmetscher hat bereits zugestimmt, das Dokument zu übersetzen";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "وافق مترجمك الخاص بالفعل على ترجمة المستند";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您的同事口譯已經同意翻譯該文件";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Din medtolker har allerede accepteret at oversætte dokumentet";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Colegul tău interpret a fost deja de acord să traducă documentul";
                }
                else
                {
                    messaggio = "Your fellow interpreter has already agreed to translate the document";
                }
            }
            else if (response.Equals("Errore invio email"))
            {
                // Reached for the exact reply "Errore invio email", which tells the user the
                // document could not be sent.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "C'è stato un errore nell'invio del documento. Riprova";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Hubo un error al enviar el documento. Por favor, inténtelo de nuevo";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Une erreur s'est produite lors de l'envoi du document. S'il vous plaît essayer de nouveau";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Ocorreu um erro ao enviar o documento. Por favor, tente novamente";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "При отправке письма произошла ошибка";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Beim senden des dokuments ist ein fehler aufgetreten. Bitte versuchen sie es erneut";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "كان هناك خطأ في إرسال المستند. يرجى المحاولة مرة أخرى";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "發送文檔時出錯。請再試一次";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Der opstod en fejl ved afsendelse af dokumentet. Prøv igen";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "A apărut o eroare la trimiterea documentului. Încearcă din nou";
                }
                else
                {
                    messaggio = "There was an error in sending the document. Try again";
                }
            }
            else
            {
                // This is the default case: any reply not matched above, including an empty one,
                // gives the message that the document was sent by email.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Ti è stata inviata un'email con il documento da tradurre";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Se le ha enviado un correo electrónico con el documento a traducir";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Un email vous a été envoyé avec le document à traduire";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Um e-mail foi enviado a você com o documento a ser traduzido";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вам отправлено электронное письмо с документом для перевода";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie haben eine E-Mail mit dem zu übersetzenden dokument erhalten";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "تم إرسال بريد إلكتروني إليك مع الوثيقة المراد ترجمتها";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "已將包含要翻譯文檔的電子郵件發送給您";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Der er sendt en e-mail til dig med det dokument, der skal oversættes";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Ți-a fost trimis un e-mail cu documentul de tradus";
                }
                else
                {
                    messaggio = "An email has been sent to you with the document to be translated";
                }
            }

            // This tail is shared by all four outcomes. The chosen text is stored and a new popup
            // pushed here, so even the server-error branch shows its message only at this point.
            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
            await Navigation.PushPopupAsync(new MessaggiPopupPage());

            // Runs only after the awaited popup push has completed.
            activityIndicator.IsRunning = false;

            // cambio il colore del frame
            frameAccetta.BackgroundColor = Color.White;
            // Both frames return to the neutral look, so the page is ready for another tap
            // whatever the outcome.
            frameAccetta.BorderColor = Color.FromHex("5f5f5f");
            lblAccetta.TextColor = Color.FromHex("5f5f5f");

            frameRifiuta.BackgroundColor = Color.White;
            frameRifiuta.BorderColor = Color.FromHex("5f5f5f");
            lblRifiuta.TextColor = Color.FromHex("5f5f5f");
        }

        // apro il link del banner
        private async void OpenLinkBanner(object sender, EventArgs e)
        {
            // view messaggio
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);
            // Reconfigures the shared popup as a web page viewer instead of a text message.
            // isMessage is set to false, and the text label is hidden. The email, recovery, send,
            // privacy and accept controls are hidden, and the GetWvPaypal web view is loaded and
            // shown.
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;

            // setto il link di paypal
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            // urlBanner is assigned only for Italian devices, the same case in which the
            // constructor makes slBanner visible.
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            // The close label gets a fixed width here, not one derived from the page size.
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;
            // The same instance is pushed on every tap, so the settings made here and the heights
            // set by OnSizeChanged carry over between taps.
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
    }
}
