/*
 * Drives the card top-up screen: it shows the stored card credit, localizes its labels from the
 * device's two-letter language code, and on send runs a chain of checks (amount, location
 * permission, connectivity, GPS) before opening a web payment page in a reused popup. Text
 * messages reach a fresh MessaggiPopupPage through the isMessage and messaggio settings, while the
 * payment and banner web views go through the single messaggiPopupPage field, which the phone size
 * handler also resizes. After the payment popup opens, a one-second timer polls the
 * aggiornaCredito setting; when it turns true, AggiornaCredito posts the card number and
 * AggiornaCreditoCompleted stores and shows the returned credit. Failures are reported through
 * Utils.InviaErrore with user id, card number, language and screen.
 */
using System;
using System.Net;           // WebClient
using System.Collections.Specialized;   // NameValueCollection
using System.Text;      // Encoding
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Connectivity;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Rg.Plugins.Popup.Extensions;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaricaCartaPage : ContentPage
    {
        /// <summary>
        /// messaggio is scratch text rewritten before each message popup; numeroCarta is the card
        /// number loaded once in the constructor; linguaDevice holds the two-letter code that picks
        /// every localized string; urlBanner is set only for Italian and read by OpenLinkBanner.
        /// </summary>
        string messaggio, numeroCarta, linguaDevice, urlBanner;
        /// <summary>
        /// Keep-running flag returned by the credit-polling timer in CaricaCarta: true while
        /// waiting, set false once the credit refresh has started, so that same tick's return stops
        /// the timer.
        /// </summary>
        bool timerAggiornaCredito;
        /// <summary>
        /// One popup instance kept for the whole life of the page, used for the web-view popups
        /// (payment and banner) and resized by OnSizeChanged; plain text messages instead push a
        /// new MessaggiPopupPage each time.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;

        public CaricaCartaPage()
        {
            InitializeComponent();
            // Created before the size handler is subscribed, since OnSizeChanged reaches into this
            // popup's web views.
            messaggiPopupPage = new MessaggiPopupPage();
            // Empty string when no card number has been saved; it is then sent as is in the
            // payment query and error reports.
            numeroCarta = CrossSettings.Current.GetValueOrDefault("numeroCarta", "");

            // Credit is stored without a currency sign, so the euro sign is appended below; an
            // empty setting shows just "€".
            string creditoCarta = CrossSettings.Current.GetValueOrDefault("creditoCarta", "");
            lblCreditoAttuale.Text = creditoCarta + "€";

            // TwoLetterISOLanguageName of the current culture, e.g. "it" for it-IT; any code not
            // matched below falls to the English texts.
            linguaDevice = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // Only Italian shows the banner and sets its link; the labels are not set here for
            // Italian, so they keep their initial text.
            if (linguaDevice.Equals("it"))
            {
                imgBanner.Source = "pub.png";
                urlBanner = "https://interpreti.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;
            }
            else if (linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";
                lblRicaricaCarta.Text = "Carga la Tarjeta";
                lblCreditoAttualeText.Text = "Crédito actual";
                lblAggiungiCredito.Text = "Añadir";
                lblInvia.Text = "ENVIA";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
                lblRicaricaCarta.Text = "Télécharger la Carte";
                lblCreditoAttualeText.Text = "Crédit actuel";
                lblAggiungiCredito.Text = "Ajouter";
                lblInvia.Text = "ENVOI";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
                lblRicaricaCarta.Text = "Recarregue o cartão";
                lblCreditoAttualeText.Text = "Crédito atual";
                lblAggiungiCredito.Text = "Adicionar";
                lblInvia.Text = "ENVIA";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";
                lblRicaricaCarta.Text = "загрузка кредитной карты";
                lblCreditoAttualeText.Text = "актуальный счет на кредитной карте";
                lblAggiungiCredito.Text = "добавлять";
                lblInvia.Text = "выслать";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";
                lblRicaricaCarta.Text = "Laden Sie die Karte hoch";
                lblCreditoAttualeText.Text = "Aktueller kredit";
                lblAggiungiCredito.Text = "Hinzufügen";
                lblInvia.Text = "SENDEN";
            }
            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";
                lblRicaricaCarta.Text = "تحميل البطاقة";
                lblCreditoAttualeText.Text = "الائتمان الحالي";
                lblAggiungiCredito.Text = "إضافة";
                lblInvia.Text = "إرسال";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";
                lblRicaricaCarta.Text = "重新加載卡";
                lblCreditoAttualeText.Text = "目前的信用";
                lblAggiungiCredito.Text = "添加";
                lblInvia.Text = "發送";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";
                lblRicaricaCarta.Text = "Indsæt kortet";
                lblCreditoAttualeText.Text = "Aktuel kredit";
                lblAggiungiCredito.Text = "Tilføj";
                lblInvia.Text = "INDSEND";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";
                lblRicaricaCarta.Text = "Încărcați cardul";
                lblCreditoAttualeText.Text = "Credit curent";
                lblAggiungiCredito.Text = "Adăuga";
                lblInvia.Text = "TRIMITE";
            }
            else
            {
                // Fallback for every language not matched above, in English.
                lblAppName.Text = "Speak for me";
                lblRicaricaCarta.Text = "Load the card";
                lblCreditoAttualeText.Text = "Current credit";
                lblAggiungiCredito.Text = "Add";
                lblInvia.Text = "SEND";
            }

            // Nickname comes from settings, empty when none is stored.
            lblNickname.Text = CrossSettings.Current.GetValueOrDefault("nickname", "");

            // Only phones subscribe to size changes, so on other idioms the popup web views are
            // never resized by this page.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                SizeChanged += OnSizeChanged;
            }
        }


        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Orientation is inferred by comparing the page's sides, e.g. Height 800 and Width 400
            // pick the portrait height; equal sides count as landscape.
            int heightRequest = Height > Width ? Utils.heightRequestPopupPortrait : Utils.heightRequestPopupLandscape;
            // Both web views get the same height because either one may be showing in the shared
            // popup.
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.HeightRequest = heightRequest;
            messaggiPopupPage.GetWvPaypal.HeightRequest = heightRequest;
        }


        // SOS
        async void SOS(object sender, EventArgs e)
        {
            // The message popup is configured only through settings: isMessage true and the text
            // in messaggio are written before a new MessaggiPopupPage is pushed with no arguments.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);
            // Danish and Romanian are not matched in this chain and get the English text.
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
            else if (linguaDevice.Equals("zh"))
                messaggio = "此功能將在以後的更新中添加";
            else
                messaggio = "This feature will be added in a next update";
            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
        }


        // Torna alla pagina precedente
        void BackLastPage(object sender, EventArgs e)
        {
            // The keyboard is hidden through the platform-specific INativeHelper service before
            // the page is replaced.
            DependencyService.Get<INativeHelper>().NascondiTastiera();
            // Replaces the whole main page rather than popping a navigation stack, so this page
            // and its shared popup are discarded.
            Application.Current.MainPage = new RicaricaRichiediServizioPage();
        }


        // CARICA CARTA
        async void CaricaCarta(object sender, EventArgs e)
        {
            // The send button is tinted as pressed for the whole check chain; every branch below,
            // including the catch, restores the resting colors.
            frameInvia.BackgroundColor = Color.FromHex("ff7514");
            frameInvia.BorderColor = Color.FromHex("ff7514");
            lblInvia.TextColor = Color.White;
            // The amount is taken as typed, with no numeric parsing; it is only tested for
            // emptiness and then passed in the payment URL.
            string aggiungiCredito = enAggiungiCredito.Text;

            // Controlla le autorizzazioni GPS
            PermissionStatus statusGPS = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();

            // Se non è stata inserita alcuna ricarica
            if (string.IsNullOrEmpty(aggiungiCredito))
            {
                // Checks run in a fixed order and only the first failing one is reported: empty
                // amount, location permission, connectivity, GPS availability; for example an
                // empty amount with GPS off only gets the amount message.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                if (linguaDevice.Equals("it"))
                    messaggio = "Devi inserire l'importo da aggiungere alla Carta";
                else if (linguaDevice.Equals("es"))
                    messaggio = "Debe ingresar el monto que se agregará a la Tarjeta";
                else if (linguaDevice.Equals("fr"))
                    messaggio = "Vous devez entrer le montant à ajouter à la Carte";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você deve inserir o valor a ser adicionado ao Cartão";
                else if (linguaDevice.Equals("ru"))
                    messaggio = "Вы должны ввести сумму, которая будет добавлена в Карту";
                else if (linguaDevice.Equals("de"))
                    messaggio = "Sie müssen den betrag eingeben der der Karte hinzugefügt werden soll";
                else if (linguaDevice.Equals("ar"))
                    messaggio = "يجب عليك إدخال المبلغ المراد إضافته إلى البطاقة";
                else if (linguaDevice.Equals("zh"))
                    messaggio = "您必須輸入要添加到卡中的金額";
                else if (linguaDevice.Equals("da"))
                    messaggio = "Du skal indtaste det beløb, der skal føjes til Kortet";
                else if (linguaDevice.Equals("ro"))
                    messaggio = "Trebuie să introduceți suma care trebuie adăugată pe Card";
                else
                    messaggio = "You must enter the amount to be added to the Card";
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                // Awaiting the push before restoring colors keeps the button tinted until the
                // popup has appeared.
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");
            }
            // Se non sono state autorizzate le autorizzazioni GPS
            else if (statusGPS != PermissionStatus.Granted)
            {
                // A rationale alert is shown only when the permissions plugin says one should be,
                // before the system request below.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location))
                {
                    if (linguaDevice.Equals("it"))
                        await DisplayAlert("Permessi GPS", "Parla per me ha bisogno di accedere alla tua posizione", "OK");
                    else if (linguaDevice.Equals("es"))
                        await DisplayAlert("Permisos de GPS", "Habla por mi necesita acceder a su posición", "OK");
                    else if (linguaDevice.Equals("fr"))
                        await DisplayAlert("Autorisations GPS", "Parlez pour moi a besoin d'accéder à votre position", "OK");
                    else if (linguaDevice.Equals("pt"))
                        await DisplayAlert("Permissões de GPS", "Falar para mim precisa acessar sua posição", "OK");
                    else if (linguaDevice.Equals("ru"))
                        await DisplayAlert("Разрешение GPS", "Rовори за меня ему нужно получить доступ к вашей должности", "OK");
                    else if (linguaDevice.Equals("de"))
                        await DisplayAlert("GPS Berechtigungen", "Sprich für mich muss auf deine position zugreifen", "OK");
                    else if (linguaDevice.Equals("ar"))
                        await DisplayAlert("يسمح نظام تحديد المواقع", "التحدث نيابة عني يحتاج للوصول إلى موقفك", "OK");
                    else if (linguaDevice.Equals("zh"))
                        await DisplayAlert("GPS權限", "與我交談需要訪問您的位置", "行");
                    else if (linguaDevice.Equals("da"))
                        await DisplayAlert("GPS-tilladelser", "Tal for mig skal få adgang til din placering", "OK");
                    else if (linguaDevice.Equals("ro"))
                        await DisplayAlert("Permisiunile GPS", "Vorbeste pentru mine trebuie să vă acceseze poziția", "OK");
                    else
                        await DisplayAlert("GPS Permissions", "Speak for me needs to access your position", "OK");
                }
                // The new status is stored but this tap ends here; a further tap runs every check
                // again with the granted permission.
                statusGPS = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");
            }
            // Se non c'è connessione
            else if (!CrossConnectivity.Current.IsConnected)
            {
                // This is the connectivity plugin's view of the network; a server reachability
                // test through test.php comes later, after the position is read.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                if (linguaDevice.Equals("it"))
                    messaggio = "Non sei connesso a internet";
                else if (linguaDevice.Equals("es"))
                    messaggio = "No estás conectado a internet";
                else if (linguaDevice.Equals("fr"))
                    messaggio = "Vous n'êtes pas connecté à internet";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "Você não está conectado à internet";
                else if (linguaDevice.Equals("ru"))
                    messaggio = "Вы не подключены к Интернету";
                else if (linguaDevice.Equals("de"))
                    messaggio = "Sie sind nicht mit dem internet verbunden";
                else if (linguaDevice.Equals("ar"))
                    messaggio = "أنت غير متصل بالإنترنت";
                else if (linguaDevice.Equals("zh"))
                    messaggio = "您沒有連接到互聯網";
                else if (linguaDevice.Equals("da"))
                    messaggio = "Du er ikke tilsluttet internettet";
                else if (linguaDevice.Equals("ro"))
                    messaggio = "Nu sunteți conectat la internet";
                else
                    messaggio = "You are not connected to the internet";
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");
            }
            // Se non c'è disponibilità del GPS
            else if (!CrossGeolocator.Current.IsGeolocationAvailable || !CrossGeolocator.Current.IsGeolocationEnabled)
            {
                // Reached only with permission and network; fails when the device has no
                // geolocation support or location services are turned off.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                if (linguaDevice.Equals("it"))
                    messaggio = "Il GPS non è disponibile o non è attivato";
                else if (linguaDevice.Equals("es"))
                    messaggio = "El GPS no está disponible o no está activado";
                else if (linguaDevice.Equals("fr"))
                    messaggio = "Le GPS n'est pas disponible ou n'est pas activé";
                else if (linguaDevice.Equals("pt"))
                    messaggio = "GPS não está disponível ou não está ativado";
                else if (linguaDevice.Equals("ru"))
                    messaggio = "GPS недоступен или не активирован";
                else if (linguaDevice.Equals("de"))
                    messaggio = "GPS ist nicht verfügbar oder nicht aktiviert";
                else if (linguaDevice.Equals("ar"))
                    messaggio = "نظام تحديد المواقع غير متاح أو غير نشط";
                else if (linguaDevice.Equals("zh"))
                    messaggio = "GPS無法使用或未激活";
                else if (linguaDevice.Equals("da"))
                    messaggio = "GPS er ikke tilgængelig eller er ikke aktiveret";
                else if (linguaDevice.Equals("ro"))
                    messaggio = "GPS-ul nu este disponibil sau nu este activat";
                else
                    messaggio = "GPS is not available or is not activated";
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");
            }
            // Se non ci sono problemi
            else
            {
                // Everything from the position read to the popup push is guarded; any exception
                // thrown there ends in the catch below with a GPS message and a report.
                try
                {
                    // Legge le coordinate GPS del POS
                    Position position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(Utils.timeoutGPS));
                    // double.ToString uses the current culture, so Italian or German devices give
                    // a comma decimal separator, e.g. 45,4642; the comma is swapped for a dot
                    // further down.
                    string latitude = position.Latitude.ToString();
                    string longitude = position.Longitude.ToString();

                    // Se le coordinate GPS sono vuote
                    if (string.IsNullOrEmpty(latitude) || string.IsNullOrEmpty(longitude))
                    {
                        // This branch shows the GPS message and sends a report but starts no timer
                        // and opens no payment.
                        CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                        if (linguaDevice.Equals("it"))
                            messaggio = "Errore del GPS. Riprova";
                        else if (linguaDevice.Equals("es"))
                            messaggio = "Error de GPS. Inténtalo de nuevo";
                        else if (linguaDevice.Equals("fr"))
                            messaggio = "Erreur GPS. Réessayer";
                        else if (linguaDevice.Equals("pt"))
                            messaggio = "Erro de GPS. Por favor tente novamente";
                        else if (linguaDevice.Equals("ru"))
                            messaggio = "Ошибка GPS. Пожалуйста, попробуйте еще раз";
                        else if (linguaDevice.Equals("de"))
                            messaggio = "GPS-Fehler Bitte versuchen Sie es erneut";
                        else if (linguaDevice.Equals("ar"))
                            messaggio = "خطأ GPS. يرجى المحاولة مرة أخرى";
                        else if (linguaDevice.Equals("zh"))
                            messaggio = "GPS錯誤。請再試一次";
                        else if (linguaDevice.Equals("da"))
                            messaggio = "GPS-fejl. Prøv igen";
                        else if (linguaDevice.Equals("ro"))
                            messaggio = "Eroare GPS. Încearcă din nou";
                        else
                            messaggio = "GPS error. Try again";
                        CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());
                        frameInvia.BackgroundColor = Color.White;
                        frameInvia.BorderColor = Color.FromHex("5f5f5f");
                        lblInvia.TextColor = Color.FromHex("5f5f5f");

                        // Invia messaggio di errore
                        string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
                        // The language label joins the upper-cased code and the culture's display
                        // name, e.g. "IT - " followed by the DisplayName text.
                        string lingua = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                        // The report is HTML with br and b tags and names both page and method, so
                        // reports from AggiornaCredito can be told apart.
                        Utils.InviaErrore("Un utente ha riscontrato un errore del GPS<br><br>" +
                            "<b>ID:</b> " + idUtente + "<br>" +
                            "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                            "<b>Lingua Device:</b> " + lingua + "<br>" +
                            "<b>Schermata:</b> CaricaCartaPage/CaricaCarta<br>" +
                            "<b>Errore:</b> Errore del GPS");
                    }
                    // Se le coordinate GPS non sono vuote
                    else
                    {
                        // Controlla la connessione a internet
                        string httpStatusCode = Utils.GetHttpStatusCode("test.php");

                        // Se la connessione a internet è ok, procede
                        if (httpStatusCode.Equals("OK"))
                        {
                            // The decimal comma becomes a dot so the query carries e.g.
                            // latitude=45.4642 whatever the device culture; this is done only on
                            // this path, just before the URL is built.
                            latitude = latitude.Replace(",", ".");
                            longitude = longitude.Replace(",", ".");

                            // Controlla continuamente l'aggiornamento del credito finchè non viene eseguito il pagamento con Paypal
                            timerAggiornaCredito = true;
                            // Device.StartTimer runs the callback every second on the UI thread
                            // and fires again only while it returns true, so polling lasts as long
                            // as aggiornaCredito stays false. Each successful tap starts another
                            // timer; since they share timerAggiornaCredito, the first to see the
                            // flag clears it and the rest stop on their next tick.
                            Device.StartTimer(TimeSpan.FromSeconds(1), () => {
                                // Nothing in this class sets aggiornaCredito to true, so the timer
                                // waits for it to be written through the shared settings.
                                if (CrossSettings.Current.GetValueOrDefault("aggiornaCredito", false))
                                {
                                    // Aggiorna il credito
                                    AggiornaCredito(numeroCarta);
                                    // The flag is cleared right after the refresh is started so a
                                    // later tick or another timer does not refresh again for the
                                    // same write.
                                    CrossSettings.Current.AddOrUpdateValue("aggiornaCredito", false);
                                    timerAggiornaCredito = false;
                                }
                                return timerAggiornaCredito;
                            });

                            // Mostra il popup con Paypal Checkout
                            CrossSettings.Current.AddOrUpdateValue("isPaypal", true);
                            // The reused popup is switched to web-view mode by hiding the message
                            // label, e-mail entry, recovery sections and send button; the privacy
                            // web view and accept button are not touched here.
                            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
                            // The payment query carries card number, typed amount, dot-decimal
                            // coordinates and both language forms, each concatenated as is, e.g.
                            // paypal.php?numeroCarta=AB12&amount=10&latitude=45.4642 and so on.
                            messaggiPopupPage.GetWvPaypal.Source = Utils.url + "paypal.php?numeroCarta=" + numeroCarta + "&amount=" + aggiungiCredito + "&latitude=" + latitude + "&longitude=" + longitude + "&linguaDevice=" + linguaDevice + "&nomeLinguaDevice=" + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                            messaggiPopupPage.GetWvPaypal.IsVisible = true;
                            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
                            messaggiPopupPage.GetEnEmail.IsVisible = false;
                            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
                            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
                            messaggiPopupPage.GetBtnInvia.IsVisible = false;
                            // The same instance is pushed each time, so it keeps the settings made
                            // above and the heights set by the phone size handler.
                            await Navigation.PushPopupAsync(messaggiPopupPage);
                            // Colors are reset once the push has completed, while payment and the
                            // later credit refresh go on independently of this method.
                            frameInvia.BackgroundColor = Color.White;
                            frameInvia.BorderColor = Color.FromHex("5f5f5f");
                            lblInvia.TextColor = Color.FromHex("5f5f5f");
                        }
                        // Se continuano problemi di connessione
                        else
                        {
                            // Reached when test.php returned anything but the exact text OK; that
                            // status text is included in the report.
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
                            frameInvia.BackgroundColor = Color.White;
                            frameInvia.BorderColor = Color.FromHex("5f5f5f");
                            lblInvia.TextColor = Color.FromHex("5f5f5f");

                            // Invia messaggio di errore
                            string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
                            string lingua = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                            Utils.InviaErrore("Un utente ha riscontrato un errore di connessione<br><br>" +
                                "<b>ID:</b> " + idUtente + "<br>" +
                                "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                                "<b>Lingua Device:</b> " + lingua + "<br>" +
                                "<b>Schermata:</b> CaricaCartaPage/CaricaCarta<br>" +
                                "<b>Errore:</b> " + httpStatusCode);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the try block is shown as a GPS error, even one from the
                    // connection test or popup setup, and ex.Message is reported.
                    CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                    if (linguaDevice.Equals("it"))
                        messaggio = "Errore del GPS. Riprova";
                    else if (linguaDevice.Equals("es"))
                        messaggio = "Error de GPS. Inténtalo de nuevo";
                    else if (linguaDevice.Equals("fr"))
                        messaggio = "Erreur GPS. Réessayer";
                    else if (linguaDevice.Equals("pt"))
                        messaggio = "Erro de GPS. Tentar novamente";
                    else if (linguaDevice.Equals("ru"))
                        messaggio = "Ошибка GPS. Пожалуйста, попробуйте еще раз";
                    else if (linguaDevice.Equals("de"))
                        messaggio = "GPS-Fehler bitte versuchen Sie es erneut";
                    else if (linguaDevice.Equals("ar"))
                        messaggio = "خطأ GPS. يرجى المحاولة مرة أخرى";
                    else if (linguaDevice.Equals("zh"))
                        messaggio = "GPS錯誤。請再試一次";
                    else if (linguaDevice.Equals("da"))
                        messaggio = "GPS-fejl. Prøv igen";
                    else if (linguaDevice.Equals("ro"))
                        messaggio = "Eroare GPS. Încearcă din nou";
                    else
                        messaggio = "GPS error. Try again";
                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                    await Navigation.PushPopupAsync(new MessaggiPopupPage());
                    frameInvia.BackgroundColor = Color.White;
                    frameInvia.BorderColor = Color.FromHex("5f5f5f");
                    lblInvia.TextColor = Color.FromHex("5f5f5f");

                    // Invia messaggio di errore
                    string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
                    string lingua = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                    Utils.InviaErrore("Un utente ha riscontrato un errore del GPS<br><br>" +
                        "<b>ID:</b> " + idUtente + "<br>" +
                        "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                        "<b>Lingua Device:</b> " + lingua + "<br>" +
                        "<b>Schermata:</b> CaricaCartaPage/CaricaCarta<br>" +
                        "<b>Errore:</b> " + ex.Message);
                }
            }
        }


        // Aggiorna credito
        async void AggiornaCredito(string numeroCarta)
        {
            // The parameter shadows the numeroCarta field; it is upper-cased and trimmed, e.g. "
            // ab12 " becomes "AB12", before posting.
            numeroCarta = numeroCarta.ToUpper().Trim();
            string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");

            // Controlla la connessione a internet
            string httpStatusCode = Utils.GetHttpStatusCode("test.php");

            // Se la connessione a internet è ok, procede
            if (httpStatusCode.Equals("OK"))
            {
                Uri address = new Uri(Utils.url + "aggiorna_credito.php");
                NameValueCollection parameters = new NameValueCollection();
                parameters["numeroCarta"] = numeroCarta;
                // WebClient posts numeroCarta as a form field to aggiorna_credito.php; the reply
                // is handled by AggiornaCreditoCompleted, and this method returns without waiting
                // for it.
                WebClient client = new WebClient();
                client.UploadValuesAsync(address, "POST", parameters);
                client.UploadValuesCompleted += new UploadValuesCompletedEventHandler(AggiornaCreditoCompleted);
            }
            // Se continuano problemi di connessione
            else
            {
                // On failure the message is shown and reported, the stored credit stays unchanged,
                // and the send button colors are not touched here.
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

                // Invia messaggio di errore
                string lingua = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                // The report names AggiornaCredito as the method and carries the normalized card
                // number.
                Utils.InviaErrore("Un utente ha riscontrato un errore di connessione<br><br>" +
                    "<b>ID:</b> " + idUtente + "<br>" +
                    "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                    "<b>Lingua Device:</b> " + lingua + "<br>" +
                    "<b>Schermata:</b> CaricaCartaPage/AggiornaCredito<br>" +
                    "<b>Errore:</b> " + httpStatusCode);
            }
        }
        /// <summary>
        /// Handles the aggiorna_credito.php reply: a body containing "error" anywhere is treated as
        /// a server error, anything else as the new credit text.
        /// </summary>
        async void AggiornaCreditoCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);
            // A failed or cancelled upload has no result: its error is read as an "error: ..."
            // reply, so a network error here gets the server-error message.
            string response = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
            // Plain substring test on the lowercase word: "12.50" is accepted as credit, while
            // "error: card not found" shows the server message.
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

                // Invia messaggio di errore
                string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
                // This touches the numeroCarta field, not a parameter, so the field stays
                // upper-cased and trimmed for later payments and reports.
                numeroCarta = numeroCarta.ToUpper().Trim();
                string lingua = linguaDevice.ToUpper() + " - " + System.Globalization.CultureInfo.CurrentCulture.DisplayName;
                // The raw reply is appended right after the Errore label, with no space, as the
                // error text.
                Utils.InviaErrore("Un utente ha riscontrato un errore<br><br>" +
                    "<b>ID:</b> " + idUtente + "<br>" +
                    "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                    "<b>Lingua Device:</b> " + lingua + "<br>" +
                    "<b>Schermata:</b> CaricaCartaPage/AggiornaCredito<br>" +
                    "<b>Errore:</b>" + response);
            }
            else
            {
                // The saved value has no "€" added; the label adds it, as the constructor does
                // when it shows "creditoCarta".
                lblCreditoAttuale.Text = response + "€";
                // Persisted so the credit shown survives leaving the page; the reply text is
                // stored as received, without parsing.
                CrossSettings.Current.AddOrUpdateValue("creditoCarta", response);
            }
            // Runs after either branch, so the button returns to its resting colors whether or not
            // the refresh worked.
            frameInvia.BackgroundColor = Color.White;
            frameInvia.BorderColor = Color.FromHex("5f5f5f");
            lblInvia.TextColor = Color.FromHex("5f5f5f");
        }


        // Open link banner
        async void OpenLinkBanner(object sender, EventArgs e)
        {
            // The banner popup reuses the payment web view to show urlBanner, which is set only
            // for Italian devices, where the banner itself is visible.
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            // Unlike the payment popup, this also hides the privacy web view and accept button;
            // since the instance is shared, a later payment popup opens with them still hidden.
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
    }
}
