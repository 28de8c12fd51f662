/*
 * Runs the user login screen: it translates its labels from the device's two-letter language code,
 * checks the entered card number and password, asks for phone, location, storage and microphone
 * permissions, and posts the credentials to the server. Each tap on the send button handles only
 * the first check that fails and then ends, so the user may need several taps before a request
 * goes out. The reply comes back in LoginCompleted, which reads the card number that Login left in
 * a field. A successful reply saves the user's data in app settings and replaces the main page.
 * Messages reach the popup only through the "isMessage" and "messaggio" settings written just
 * before it is pushed.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccediUtentePage : ContentPage
    {
        /// <summary>
        /// Fields shared by the page's handlers. linguaDevice is set once in the constructor and
        /// picks the language for every text. numeroCarta is written by Login and read again by
        /// LoginCompleted, so it links the tap to the asynchronous reply. messaggio only holds the
        /// current popup text before it is copied into settings. urlBanner is assigned only for
        /// Italian and stays null for every other language.
        /// </summary>
        string messaggio, numeroCarta, linguaDevice, urlBanner;
        /// <summary>
        /// One popup instance made with the page and used only by OpenLinkBanner, which sets it up
        /// through its getters before pushing it. Every other handler pushes a new
        /// MessaggiPopupPage, so settings changes made on this instance do not reach those popups.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;
        public AccediUtentePage()
        {
            // Must run first: it creates imgBanner, slBanner and the labels that the language
            // branches below write to.
            InitializeComponent();

            messaggiPopupPage = new MessaggiPopupPage();
            // TwoLetterISOLanguageName drops the region, so "pt-BR" and "pt-PT" both give "pt",
            // and any Chinese culture gives "zh". Every branch in this page compares against this
            // lowercase code with an exact Equals.
            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // Italian sets no label text, so the labels keep the text from the XAML. Only this
            // branch makes the banner visible and gives it a link, which makes OpenLinkBanner
            // reachable only on Italian devices.
            if (linguaDevice.Equals("it"))
            {
                imgBanner.Source = "pub.png";
                urlBanner = "https://servizi-interpreti.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;
            }
            else if (linguaDevice.Equals("es"))
            {
                // Each language branch sets the same group of labels. A code with no branch of its
                // own, such as "ja", falls through to the English branch at the end.
                lblAppName.Text = "Habla por mi";
                lblAccediComeUtente.Text = "Inicia sesión como Usuario";
                lblNumeroCarta.Text = "Número de Tarjeta";
                lblPassword.Text = "Contraseña";
                lblPersoCredenziali.Text = "¿Perdiste tus credenciales?";
                lblInvia.Text = "ENVIA";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
                lblAccediComeUtente.Text = "Connectez-vous en tant qu'Utilisateur";
                lblNumeroCarta.Text = "Numéro de Carte";
                lblPassword.Text = "Mot de passe";
                lblPersoCredenziali.Text = "Avez-vous perdu vos informations d'identification?";
                lblInvia.Text = "ENVOI";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
                lblAccediComeUtente.Text = "Faça o login como Usuário";
                lblNumeroCarta.Text = "Número do Cartão";
                lblPassword.Text = "Senha";
                lblPersoCredenziali.Text = "Você perdeu login?";
                lblInvia.Text = "ENVIA";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";
                lblAccediComeUtente.Text = "Войти как пользователь";
                lblNumeroCarta.Text = "hомер карты";
                lblPassword.Text = "пароль";
                lblPersoCredenziali.Text = "Ты потерял учетные данные?";
                lblInvia.Text = "выслать";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";
                lblAccediComeUtente.Text = "Melden sie sich als Benutzer an";
                lblNumeroCarta.Text = "Kartennummer";
                lblPassword.Text = "Passwort";
                lblPersoCredenziali.Text = "Haben sie ihre anmeldedaten verloren?";
                lblInvia.Text = "SENDEN";
            }
            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";
                lblAccediComeUtente.Text = "تسجيل الدخول كمستخدم";
                lblNumeroCarta.Text = "رقم البطاقة";
                lblPassword.Text = "كلمة المرور";
                lblPersoCredenziali.Text = "هل فقدت بيانات الاعتماد الخاصة بك؟";
                lblInvia.Text = "إرسال";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";
                lblAccediComeUtente.Text = "以用戶身份登錄";
                lblNumeroCarta.Text = "卡号";
                lblPassword.Text = "密码";
                lblPersoCredenziali.Text = "丟失你的憑據？";
                lblInvia.Text = "发送";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";
                lblAccediComeUtente.Text = "Log ind som bruger";
                lblNumeroCarta.Text = "Kortnummer";
                lblPassword.Text = "Adgangskode";
                lblPersoCredenziali.Text = "Mistet dine legitimationsoplysninger?";
                lblInvia.Text = "INDSEND";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";
                lblAccediComeUtente.Text = "Conectați-vă ca utilizator";
                lblNumeroCarta.Text = "Numărul cardului";
                lblPassword.Text = "Parolă";
                lblPersoCredenziali.Text = "Ți-ai pierdut acreditările?";
                lblInvia.Text = "TRIMITE";
            }
            else
            {
                // Fallback for any language code not matched above. This branch sets no text for
                // lblPassword, so that label shows whatever the XAML gives it.
                lblAppName.Text = "Speak for me";
                lblAccediComeUtente.Text = "Log in as a User";
                lblNumeroCarta.Text = "Card Number";
                lblPersoCredenziali.Text = "Did you lose your credentials?";
                lblInvia.Text = "SEND";
            }
        }

        /// <summary>
        /// Back button handler. It swaps the application's root page for AccediPage, so no
        /// navigation stack is popped and this page is not kept to return to.
        /// </summary>
        void BackLastPage(object sender, EventArgs e)
        {
            // Hides the soft keyboard through the platform's INativeHelper service before the page
            // is swapped, so it does not stay open over the new page.
            DependencyService.Get<INativeHelper>().NascondiTastiera();
            Application.Current.MainPage = new AccediPage();
        }

        /// <summary>
        /// SOS button handler. It does something only after a user or interpreter id has been saved
        /// in settings, which happens for a user when a login succeeds in LoginCompleted. With
        /// neither id saved the tap is ignored without any message.
        /// </summary>
        async void SOS(object sender, EventArgs e)
        {
            string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
            string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
            // Either id is enough. Both read as "" when missing, so a device that has never logged
            // in has both empty and skips the whole block.
            if (!string.IsNullOrEmpty(idUtente) || !string.IsNullOrEmpty(idInterprete))
            {
                // Setting "isMessage" to true picks the plain text mode of the popup.
                // RecuperaCredenzialiPopup and OpenLinkBanner set it to false for their own modes,
                // so every text message writes it again first.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true); //attivo il messaggio di testo in popup
                // This list has no "da" or "ro" branch, so on those devices the message shown is
                // the English one from the final else.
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
                // The popup gets no constructor arguments. The text travels only through this
                // setting, so it has to be written before the popup is pushed on the next line.
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); //messaggio di testo in popup
                await Navigation.PushPopupAsync(new MessaggiPopupPage(), true); //visualizzo il popup
            }
        }

        /// <summary>
        /// Send button handler. It reads the form, then walks one chain of checks: card number,
        /// password, the four permissions in a fixed order, network, and a server test. The first
        /// check that fails shows its message or permission request and ends the tap. Only when all
        /// pass does it post the form. The result then arrives in LoginCompleted.
        /// </summary>
        async void Login(object sender, EventArgs e)
        {
            // Turns the button white with the accent text colour as feedback while the tap is
            // handled. Every branch that ends the tap early sets the accent background back, and
            // LoginCompleted does it after a reply.
            frameInvia.BackgroundColor = Color.White;
            frameInvia.BorderColor = Color.White;
            lblInvia.TextColor = Color.FromHex("ff7514");

            // Saved in the field rather than a local because LoginCompleted needs it later to
            // store the card number and to build the error report.
            numeroCarta = enNumeroCarta.Text;
            string password = enPassword.Text;
            // All four statuses are read on every tap, before the form is checked, so an empty
            // form still waits for these four calls. Only the first status that is not Granted in
            // the chain below is acted on during a tap.
            var statusPermissionPhone = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
            var statusPermissionLocation = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
            var statusPermissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
            var statusPermissionMicrophone = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();
            // A card number made only of spaces counts as empty, since the Trim further down
            // would send it as an empty string.
            if (string.IsNullOrWhiteSpace(numeroCarta))
            {
                // Empty card number: shows the localized message in a new popup and restores the
                // button. Nothing is sent.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true); //attivo il messaggio di testo in popup
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire il numero carta";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debe ingresar el número de tarjeta";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer le numéro de carte";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve digitar o número do cartão";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести номер карты";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die kartennummer eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال رقم البطاقة";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入卡號";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste kortnummeret";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți numărul cardului";
                }
                else
                {
                    messaggio = "You must enter the card number";
                }
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); //messaggio di testo in popup
                await Navigation.PushPopupAsync(new MessaggiPopupPage(), true); //visualizzo il popup
                // Puts back the accent background and white text that the start of Login replaced.
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (string.IsNullOrEmpty(password))
            {
                // IsNullOrEmpty, unlike the card check, lets a password of only spaces through. It
                // is also never trimmed, so it is sent exactly as typed.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true); //attivo il messaggio di testo in popup
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire la password";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar la contraseña";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer le mot de passe";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve digitar a senha";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести пароль";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen das passwort eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال كلمة المرور";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入密碼";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste adgangskoden";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți parolă";
                }
                else
                {
                    messaggio = "You must enter the password";
                }
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); //messaggio di testo in popup
                await Navigation.PushPopupAsync(new MessaggiPopupPage(), true); //visualizzo il popup
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionPhone != PermissionStatus.Granted)
            {
                // When the platform says a rationale should be shown, a localized alert explaining
                // the need for phone-call status is awaited first. When it says no, the request is
                // made at once without any alert.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Phone))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi Telefono", "Parla per me ha bisogno di accedere allo stato delle chiamate telefoniche", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos telefónicos", "Habla por mi necesita acceder al estado de las llamadas telefónicas", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations de téléphone", "Parlez pour moi a besoin d'accéder à l'état des appels téléphoniques", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões de telefone", "Falar para mim precisa acessar o status de chamadas telefônicas", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Телефонные права", "Rовори за меня необходимо получить доступ к статусу телефонных звонков", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("Telefonberechtigungen", "Sprich für mich muss auf den status von telefonanrufen zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("أذونات الهاتف", "التحدث معي يحتاج إلى الوصول إلى حالة المكالمات الهاتفية", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("手機權限", "與我交談需要訪問電話的狀態", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("Telefon tilladelser", "Tal for mig skal have adgang til telefonopkaldets tilstand", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Permisiunile telefonice", "Vorbeste pentru mine are nevoie pentru a accesa starea apelurilor telefonice", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Phone Permissions", "Speak for me needs to access the status of phone calls", "OK");
                    }
                }
                // The status returned here is not read again during this tap. The next tap reads
                // all statuses afresh, so a grant lets the chain move on to location, and a
                // refusal repeats this branch.
                statusPermissionPhone = await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionLocation != PermissionStatus.Granted)
            {
                // Same pattern as the phone branch, reached only when the phone permission is
                // already granted.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi GPS", "Parla per me ha bisogno di accedere alla tua posizione", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos de GPS", "Habla por mi necesita acceder a su posición", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations GPS", "Parlez pour moi a besoin d'accéder à votre position", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões de GPS", "Falar para mim precisa acessar sua posição", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Разрешение GPS", "Rовори за меня ему нужно получить доступ к вашей должности", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("GPS Berechtigungen", "Sprich für mich muss auf deine position zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("يسمح نظام تحديد المواقع", "التحدث نيابة عني يحتاج للوصول إلى موقفك", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("GPS權限", "與我交談需要訪問您的位置", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("GPS-tilladelser", "Tal for mig skal få adgang til din placering", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Permisiunile GPS", "Vorbeste pentru mine trebuie să vă acceseze poziția", "OK");
                    }
                    else
                    {
                        await DisplayAlert("GPS Permissions", "Speak for me needs to access your position", "OK");
                    }
                }
                // Requests location and ends the tap, as with phone. The next tap checks again.
                statusPermissionLocation = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionStorage != PermissionStatus.Granted)
            {
                // Reached only when phone and location are granted. Same rationale, then request,
                // then end of the tap.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi Lettura documenti", "Parla per me ha bisogno di accedere ai tuoi documenti", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos Lectura de documentos", "Habla por mi necesita acceder a sus documentos", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations Lecture de documents", "Parlez pour moi a besoin d'accéder à vos documents", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões Lendo documentos", "Falar para mim precisa acessar seus documentos", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Разрешения Чтение документов", "Rовори за меня должен получить доступ к вашим документам", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("Berechtigungen Dokumente lesen", "Sprich für mich muss auf Ihre dokumente zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("أذونات قراءة الوثائق", "التحدث نيابة عني يحتاج إلى الوصول إلى المستندات الخاصة بك", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("允許閱讀文件", "與我交談需要訪問您的文檔", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("Tillader læsning af dokumenter", "Tal for mig har brug for adgang til dine dokumenter", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Citirea documentelor Permisiuni", "Vorbeste pentru mine trebuie să vă acceseze documentele", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Reading documents Permissions", "Speak for me needs to access your documents", "OK");
                    }
                }
                // Requests storage and ends the tap. Microphone is checked only on a later tap
                // once this is granted.
                statusPermissionStorage = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionMicrophone != PermissionStatus.Granted)
            {
                // The last permission in the chain, reached only when phone, location and storage
                // are granted.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Microphone))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi Microfono", "Parla per me ha bisogno di accedere al microfono", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos Micrófono", "Habla por mi necesita acceder al micrófono", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations Microphone", "Parlez pour moi a besoin d'accéder au microphone", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões de microfone", "Falar para mim precisa acessar o microfone", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Разрешение микрофона", "Rовори за меня ему нужно получить доступ к микрофону", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("Mikrofonberechtigungen", "Sprich für mich muss auf das Mikrofon zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("أذونات الميكروفون", "الكلام بالنسبة لي يحتاج إلى الوصول إلى الميكروفون", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("麥克風權限", "和我說話需要訪問麥克風", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("Mikrofontilladelser", "Tal med mig skal få adgang til mikrofonen", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Permisiunile microfonului", "Vorbeste pentru mine trebuie să acceseze microfonul", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Microphone Permissions", "Speak for me needs to access the microphone", "OK");
                    }
                }
                // Requests the microphone and ends the tap. Once this is granted as well, the next
                // tap goes on to the network check.
                statusPermissionMicrophone = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!CrossConnectivity.Current.IsConnected) //controllo connessione internet
            {
                // The device reports no network connection. A localized message is shown and
                // nothing is sent.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true); //attivo il messaggio di testo in popup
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
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); //messaggio di testo in popup
                await Navigation.PushPopupAsync(new MessaggiPopupPage(), true); //visualizzo il popup
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else
            {
                // Normalizes the card number sent to the server and kept for LoginCompleted. For
                // example " ab12cd " becomes "AB12CD". The null and blank case was already ruled
                // out by the first check.
                numeroCarta = numeroCarta.ToUpper().Trim(); //rendo maiuscolo il numero della carta e tolgo eventuali spazi prima e dopo la stringa
                // Fixed action value posted with every login request.
                string action = "loginUtente";
                // After an earlier successful login the stored id is sent as well. On a first
                // login it is "", and the request below leaves the field out.
                string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", ""); //id utente in caso dovesse essere riacceduta
                //controllo sulla connessione
                string status = Utils.GetHttpStatusCode("test.php");
                // Utils.GetHttpStatusCode is checked against "test.php" before posting. Only the
                // exact string "OK" counts as success. Any other value takes the error branch, and
                // that value is placed into the error report.
                if (status.Equals("OK")) //non ci sono problemi di connessione
                {
                    // Started only on this path. It is stopped at the end of LoginCompleted, which
                    // runs for every reply.
                    activityIndicator.IsRunning = true;
                    //invio a php
                    Uri targetUri = new Uri(Utils.url + "login.php");
                    // Form fields for the POST. The keys are the names the server reads, so
                    // renaming one changes the request the server gets.
                    NameValueCollection nvc = new NameValueCollection();
                    nvc.Add("action", action);
                    // idUtente is added only when a previous login left one in settings.
                    if (!string.IsNullOrEmpty(idUtente))
                    {
                        nvc.Add("idUtente", idUtente);
                    }
                    nvc.Add("numeroCarta", numeroCarta);
                    nvc.Add("password", password);
                    // Sends the two-letter code such as "it", and on the next line the full
                    // culture display name such as "Italian (Italy)" or "English (United States)".
                    nvc.Add("linguaDevice", linguaDevice);
                    nvc.Add("nomeLinguaDevice", CultureInfo.CurrentCulture.DisplayName);

                    // A new WebClient is created for each request. Its result is delivered through
                    // the UploadValuesCompleted event, not as a return value.
                    WebClient webClient = new WebClient();
                    // UploadValuesAsync starts the POST and returns at once, so Login finishes
                    // here without waiting. The reply and any transport error come to
                    // LoginCompleted through the handler attached on the next line.
                    webClient.UploadValuesAsync(targetUri, "POST", nvc);
                    webClient.UploadValuesCompleted += LoginCompleted;
                }
                else
                {
                    // The server test did not return "OK". The user gets a connection error
                    // message, and a report goes out through Utils.InviaErrore.
                    CrossSettings.Current.AddOrUpdateValue("isMessage", true); //attivo il messaggio di testo in popup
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
                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); //messaggio di testo in popup
                    await Navigation.PushPopupAsync(new MessaggiPopupPage(), true); //visualizzo il popup
                    frameInvia.BackgroundColor = Color.FromHex("ff7514");
                    frameInvia.BorderColor = Color.White;
                    lblInvia.TextColor = Color.White;

                    //invio una mail con l'errore e l'ID utente
                    string linguaCompletaDevice = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                    // The report is HTML-formatted text with the saved id (empty on a first
                    // login), the normalized card number, the language as "CODE - display name",
                    // for example "IT - Italian (Italy)", the screen name and the status from the
                    // server test.
                    Utils.InviaErrore("Un utente ha riscontrato un errore di connessione<br><br><b>ID:</b> " + idUtente + "<br><b>Numero Carta:</b> " + numeroCarta + "<br><b>Lingua Device:</b> " + linguaCompletaDevice + "<br><b>Schermata:</b> MainPage/Login<br><b>Errore:</b> " + status);
                }
            }
        }

        /// <summary>
        /// Handles the end of the POST started in Login. It turns the reply into a string and picks
        /// a branch by content in a fixed order: the exact wrong-credentials text, then any text
        /// containing "error", then any text containing the "«" marker as success. Any other reply
        /// shows nothing and does not navigate. Only the indicator and button are reset.
        /// </summary>
        async void LoginCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // Set before the branches so that both popup branches below open in text mode. It is
            // also written when the reply matches no branch.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true); //attivo il messaggio di testo in popup
            // e.Result can only be read when the upload finished without error or cancellation;
            // otherwise the error is read as an "error: ..." reply, which takes the server-error branch.
            string response = e.Error == null ? System.Text.Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
            // Exact, case-sensitive comparison with the server's Italian text. That text is only
            // used as a key here, and the localized version is chosen below.
            if (response.Equals("Numero Carta e/o password errati"))
            {
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Numero Carta e/o password errati";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Número de tarjeta y/o contraseña incorrectos";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Mauvais numéro de carte et/ou mot de passe";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Número de cartão e/ou senha incorretos";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Неверный номер карты и/или пароль";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Falsche kartennummer und/oder passwort";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "رقم بطاقة خاطئ و / أو كلمة مرور";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "卡號和/或密碼不正確";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Forkert kortnummer og/eller adgangskode";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Număr și/sau parolă greșite";
                }
                else
                {
                    messaggio = "Wrong card number and/or password";
                }
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); //messaggio di testo in popup
                await Navigation.PushPopupAsync(new MessaggiPopupPage(), true); //visualizzo il popup
            }
            else if (response.Contains("error")) //errore sul server
            {
                // Any reply containing "error", including the "error: ..." string built for a
                // failed transfer, lands here. Because this test comes before the "«" test, a
                // reply that holds both takes this branch and not the success branch.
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
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio); //messaggio di testo in popup
                await Navigation.PushPopupAsync(new MessaggiPopupPage(), true); //visualizzo il popup

                //invio una mail con l'errore e l'ID utente
                string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
                // numeroCarta was already upper-cased and trimmed in Login, so this gives the same
                // value for the report.
                string codCarta = numeroCarta.ToUpper().Trim();
                string linguaCompletaDevice = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                // Same report layout as the connection error in Login, but with "Un utente ha
                // riscontrato un errore" and the raw server reply as the error text.
                Utils.InviaErrore("Un utente ha riscontrato un errore<br><br><b>ID:</b> " + idUtente + "<br><b>Numero Carta:</b> " + codCarta + "<br><b>Lingua Device:</b> " + linguaCompletaDevice + "<br><b>Schermata:</b> MainPage/Login<br><b>Errore:</b>" + response);
            }
            else if (response.Contains("«")) //tutto ok
            {
                // The reply must carry at least five comma-separated fields in this order: id,
                // credit, country prefix, phone, nickname. A nickname or other field that contains
                // a comma shifts every field after it. Fewer than five fields throws on the
                // missing index. For example "42,10.00,+39,3331234567,Mario«" gives a nickname of
                // "Mario", the marker taken off.
                string[] dati = response.Replace("«", "").Split(',');
                // Saving the id here enables the SOS button and makes the next Login send idUtente
                // with its request.
                CrossSettings.Current.AddOrUpdateValue("idUtente", dati[0]); //id della tabella
                CrossSettings.Current.AddOrUpdateValue("creditoCarta", dati[1]); //credito
                CrossSettings.Current.AddOrUpdateValue("prefisso", dati[2]); //inserisco il prefisso del paese di appartenenza dell'utente
                CrossSettings.Current.AddOrUpdateValue("telefono", dati[3]); //inserisco il telefono
                CrossSettings.Current.AddOrUpdateValue("nickname", dati[4]);
                // Stores the normalized card number that Login kept in the field, not the raw text
                // typed in the entry.
                CrossSettings.Current.AddOrUpdateValue("numeroCarta", numeroCarta); //inserisco il numero della carta
                // Records that the logged-in party is a user.
                CrossSettings.Current.AddOrUpdateValue("utente", "yes"); //imposto il tipo di login
                // Hides the keyboard before the page swap, as in BackLastPage.
                DependencyService.Get<INativeHelper>().NascondiTastiera();
                // Replaces the root page. The lines after this block still run, so the indicator
                // and button of this page are reset even though it is no longer shown.
                Application.Current.MainPage = new RicaricaRichiediServizioPage();
            }
            // Runs after every branch, including a reply that matched none, so the indicator never
            // stays on after a reply.
            activityIndicator.IsRunning = false;
            frameInvia.BackgroundColor = Color.FromHex("ff7514");
            frameInvia.BorderColor = Color.White;
            lblInvia.TextColor = Color.White;
        }

        /// <summary>
        /// Lost-credentials link handler. It sets settings only, then pushes a new popup with no
        /// arguments.
        /// </summary>
        async void RecuperaCredenzialiPopup(object sender, EventArgs e)
        {
            // Stores the login type as "utente" so the credential recovery knows it is the user
            // and not the interpreter flow.
            CrossSettings.Current.AddOrUpdateValue("loginType", "utente"); //tipo di login
            CrossSettings.Current.AddOrUpdateValue("isMessage", false); //attivo il campo email
            // A new popup is pushed here, not the shared messaggiPopupPage, so banner changes made
            // by OpenLinkBanner do not affect it.
            await Navigation.PushPopupAsync(new MessaggiPopupPage(), true); //visualizzo il popup
        }

        /// <summary>
        /// Banner tap handler, reachable only when the constructor has shown the banner, which
        /// happens only for Italian. It turns the shared popup into a web view of urlBanner by
        /// hiding all its other controls, then pushes it.
        /// </summary>
        async void OpenLinkBanner(object sender, EventArgs e)
        {
            CrossSettings.Current.AddOrUpdateValue("isMessage", false); //non un messaggio
            // The shared instance is changed directly through its getters. Since it is the same
            // object on each tap, these settings stay on it between openings.
            messaggiPopupPage.GetLblMessaggio.IsVisible = false; //nascondo la lblmessaggio

            // urlBanner is set only in the Italian branch of the constructor. For any other
            // language it is null here.
            messaggiPopupPage.GetWvPaypal.Source = urlBanner; //imposto l'url passato
            messaggiPopupPage.GetWvPaypal.IsVisible = true; //visualizzo la webview

            //dimensioni della finestra
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;

            //nascondo tutti gli altri oggetti
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            // Hides every other control of the popup so that only the web view and the close label
            // remain.
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;

            // Pushes the same instance created in the constructor, not a new one, so all changes
            // made above appear in the popup.
            await Navigation.PushPopupAsync(messaggiPopupPage, true); //visualizzo il popup
        }
    }
}
