/*
 * Runs an interpreter login screen. The constructor reads a two-letter language code from the
 * current culture once, relabels the XAML controls for that code, and keeps the code in
 * linguaDevice, which chooses the text in every handler. Login works through an else-if chain on
 * each tap: empty fields, email format, four runtime permissions, connectivity, then a synchronous
 * server probe, and only after all of these does it post the credentials with WebClient.
 * LoginCompleted receives the reply and decides the outcome from its text alone: it either shows a
 * popup or stores the profile in CrossSettings and replaces App.Current.MainPage. Every message
 * path shares the messaggio field and the "isMessage" and "messaggio" settings keys, which are
 * written before a MessaggiPopupPage is pushed.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using Obnoro.CCheck;
using Plugin.Connectivity;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccediInterpretePage : ContentPage
    {
        /// <summary>
        /// messaggio is a shared scratch field that each message path overwrites just before
        /// storing it in settings.
        /// </summary>
        private string messaggio, linguaDevice, urlBanner;
        /// <summary>
        /// Created once in the constructor and kept for the page's lifetime, so the controls
        /// OpenLinkBanner hides or resizes on it stay that way the next time the banner is tapped.
        /// </summary>
        private MessaggiPopupPage messaggiPopupPage;
        
		/// <summary>
		/// Localizes the page once, when it is built. linguaDevice is read only here, so if the
		/// device language changes while this page exists, both the labels and every later message
		/// keep the language found at construction.
		/// </summary>
		public AccediInterpretePage()
		{
			// InitializeComponent has to come first because it creates imgBanner, slBanner and the
			// labels that the language branches below assign to. Before it runs, those fields are
			// still null.
			InitializeComponent ();

            // This instance is used only by OpenLinkBanner. Every other popup on this page is a
            // new MessaggiPopupPage.
            messaggiPopupPage = new MessaggiPopupPage();

            // TwoLetterISOLanguageName is a lowercase code such as "it". The invariant culture
            // yields "iv", which falls to the English branch.
            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // Italian keeps the Italian texts from the XAML and is the only language that shows
            // the banner.
            if(linguaDevice.Equals("it"))
            {
                // Equals on these strings is an ordinal, case-sensitive match, which works because
                // TwoLetterISOLanguageName gives lowercase codes. The string "pub.png" becomes a
                // file image source through the implicit conversion Xamarin.Forms defines from
                // string to ImageSource.
                imgBanner.Source = "pub.png";
                // urlBanner is assigned only in this branch and is read only by OpenLinkBanner,
                // which passes it to the popup's web view.
                urlBanner = "https://banner.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;
            }
            else if (linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";
                lblAccediComeInterprete.Text = "Inicia sesión como Intérprete";
                lblPassword.Text = "Contraseña";
                lblPersoPassword.Text = "¿Perdiste tu contraseña?";
                // lblInvia is the text inside frameInvia. It is the same label whose TextColor
                // Login switches between white and orange, so its localized text and its pressed
                // colour belong to one control.
                lblInvia.Text = "ENVIA";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
                lblAccediComeInterprete.Text = "Connectez-vous en tant qu'Interprète";
                lblPassword.Text = "Mot de passe";
                lblPersoPassword.Text = "Avez-vous perdu vos mot de passe?";
                lblInvia.Text = "ENVOI";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
                lblAccediComeInterprete.Text = "Faça o login como Intérprete";
                lblPassword.Text = "Senha";
                lblPersoPassword.Text = "Você perdeu senha?";
                lblInvia.Text = "ENVIA";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";
                lblAccediComeInterprete.Text = "Войти как переводчик";
                // From the Russian branch on, lblEmail is also replaced, unlike in the Spanish,
                // French and Portuguese branches above.
                lblEmail.Text = "электронная почта";
                lblPassword.Text = "пароль";
                lblPersoPassword.Text = "Забыли пароль?";
                lblInvia.Text = "выслать";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";
                lblAccediComeInterprete.Text = "Melden sie sich als Dolmetscher an";
                lblEmail.Text = "E-Mail";
                lblPassword.Text = "Passwort";
                lblPersoPassword.Text = "Passwort vergessen?";
                lblInvia.Text = "SENDEN";
            }
            else if (linguaDevice.Equals("ar"))
            {
                // The Arabic strings are only assigned. Nothing on this page changes
                // FlowDirection, so the layout direction stays whatever the XAML sets.
                lblAppName.Text = "تكلم معي";
                lblAccediComeInterprete.Text = "تسجيل الدخول كمترجم فوري";
                lblEmail.Text = "البريد الإلكتروني";
                lblPassword.Text = "كلمة المرور";
                lblPersoPassword.Text = "فقدت كلمة المرور الخاصة بك؟";
                lblInvia.Text = "إرسال";
            }
            else if (linguaDevice.Equals("zh"))
            {
                // Every Chinese culture, simplified or traditional, reports the code "zh", so all
                // of them get this one set of texts.
                lblAppName.Text = "替我说话";
                lblAccediComeInterprete.Text = "以解釋器身份登錄";
                lblEmail.Text = "電子郵件";
                lblPassword.Text = "密碼";
                lblPersoPassword.Text = "忘記密碼？";
                lblInvia.Text = "发送";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";
                lblAccediComeInterprete.Text = "Log ind som tolk";
                lblEmail.Text = "E-mail";
                lblPassword.Text = "Adgangskode";
                lblPersoPassword.Text = "Glemt dit kodeord?";
                lblInvia.Text = "Indsend";
            }
            else if (linguaDevice.Equals("ro"))
            {
                // Romanian is the last language with its own texts here. Any other code, including
                // the invariant culture's, reaches the English branch below.
                lblAppName.Text = "Vorbește pentru mine";
                lblAccediComeInterprete.Text = "Conectați-vă ca interpret";
                lblEmail.Text = "E-mail";
                lblPassword.Text = "Parolă";
                lblPersoPassword.Text = "Ți-ai pierdut parolă?";
                lblInvia.Text = "Trimite";
            }
            else
            {
                //Quando la lingua del telefono è inglese ed è presente qualsiasi altra lingua
                lblAppName.Text = "Speak for me";
                // lblEmail and lblPassword keep their XAML texts, "Email" and "Password", in
                // English, just as the Spanish, French and Portuguese branches keep "Email".
                lblAccediComeInterprete.Text = "Log in as Interpreter";
                lblPersoPassword.Text = "Did you lose your password?";
                lblInvia.Text = "SEND";
            }
		}
        /// <summary>
        /// Hides the keyboard before the page is swapped out.
        /// </summary>
        private void BackLastPage(object sender, EventArgs e)
        {
            // DependencyService.Get resolves the platform implementation registered for
            // INativeHelper each time it is called. NascondiTastiera runs while this page is still
            // the MainPage, before it is replaced.
            DependencyService.Get<INativeHelper>().NascondiTastiera();
            // MainPage is replaced rather than popped, so no navigation history is kept.
            App.Current.MainPage = new AccediPage();
        }
        /// <summary>
        /// The image that raises this handler is disabled in the XAML, and nothing on this page
        /// enables it.
        /// </summary>
        private async void SOS(object sender, EventArgs e)
        {
            // GetValueOrDefault returns the given empty string when the key was never written, so
            // on a fresh install both IDs are empty and the tap is ignored.
            string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
            // idInterprete is written by LoginCompleted after a successful login. idUtente is only
            // read on this page, never written.
            string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");

            // When neither an idUtente nor an idInterprete is stored, the tap does nothing.
            if (!string.IsNullOrEmpty(idUtente) || !string.IsNullOrEmpty(idInterprete))
            {
                // The message paths store isMessage as true, while RecuperaPasswordPopup and
                // OpenLinkBanner store false, so the stored flag always reflects whichever of
                // these handlers ran last.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                if (linguaDevice.Equals("it"))
                {
                    // Whatever the language, the text is the same notice, and the handler takes no
                    // other action besides showing it.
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
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Denne funktionalitet tilføjes i en fremtidig opdatering";
                }
                else
                {
                    // Romanian has no branch in this chain. On a Romanian device this one message
                    // therefore appears in English, while the other handlers show Romanian text.
                    messaggio = "This feature will be added in a next update";
                }
                // The key is overwritten on every message, so only the latest text is kept. It is
                // stored through CrossSettings and therefore stays in settings after the popup
                // closes.
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                // The await completes once the popup has been pushed, not when the user closes it,
                // so this handler ends while the message is still on screen.
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
            }
        }
        /// <summary>
        /// Handles a tap on the send button by running exactly one branch of the chain below per
        /// tap. Because it is async void, it returns to its caller at the first await, and an
        /// exception from any awaited call is raised on the synchronization context instead of
        /// being returned.
        /// </summary>
        private async void Login(object sender, EventArgs e)
        {
            // These lines give the button its pressed look: a white background and orange text.
            // Every path that ends without a server request restores the idle look (orange
            // background, white text), which matches the page background.
            frameInvia.BackgroundColor = Color.White;
            frameInvia.BorderColor = Color.White;
            // FromHex takes the colour as a six-digit hex string without a leading #. The same
            // value, ff7514, is used for the idle background on every path.
            lblInvia.TextColor = Color.FromHex("ff7514");

            // Entry.Text is null until the user types anything, which is one reason the checks
            // below use IsNullOrEmpty rather than reading Length.
            var email = enEmail.Text;
            var password = enPassword.Text;

            // All four permission statuses are read at every tap, before the fields are validated.
            // A new status is only obtained from the request inside the single branch that runs.
            var statusPermissionPhone = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
            // The four status reads are awaited one after another, so each value reflects the
            // moment it was taken. A permission granted in system settings during this tap is only
            // seen on the next tap.
            var statusPermissionLocation = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
            var statusPermissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
            var statusPermissionMicrophone = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();

            // This is an else-if chain, so each tap reports or handles only the first problem
            // found, in this order: email, password, email format, phone, location, storage,
            // microphone, connectivity. A whitespace-only email or password passes the emptiness
            // tests.
            if (string.IsNullOrEmpty(email))
            {
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire l'indirizzo email";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar la dirección de correo electrónico";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer l'adresse email";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve digitar o endereço de email";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести адрес электронной почты";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die E-Mail-Adresse eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال عنوان البريد الإلكتروني";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入電子郵件地址";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste e-mail-adressen";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți adresa de e-mail";
                }
                else
                {
                    messaggio = "You must enter the email address";
                }
                // The popup is created without arguments, so the flag and the text are written to
                // settings before it is pushed.
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // The idle colours are restored only after the push returns, so the button keeps
                // its pressed look while the popup animates in.
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (string.IsNullOrEmpty(password))
            {
                // Same sequence as the email branch: set the flag, pick the localized text, store
                // it, push a new popup, then restore the idle colours.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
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
                    messaggio = "Trebuie să introduceți parola";
                }
                else
                {
                    messaggio = "You must enter the password";
                }                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!Utils.isValidEmail(email))
            {
                // isValidEmail is given the email exactly as typed, with its original case and any
                // surrounding spaces. Lowercasing and trimming happen only in the final branch,
                // after every check has passed.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "L'indirizzo email non è valido";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "La dirección de email no es válida";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "L'adresse email n'est pas valide";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "O endereço de email não é válido";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Недействительный адрес электронной почты";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Die E-Mail-Adresse ist nicht gültig";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "عنوان البريد الإلكتروني غير صالح";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "電子郵件地址無效";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "E-mail-adressen er ikke gyldig";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Adresa de e-mail nu este validă";
                }
                else
                {
                    messaggio = "The email address is not valid";
                }
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionPhone != PermissionStatus.Granted)
            {
                // The explanation alert is shown only when the plugin reports that a rationale
                // should be shown. Otherwise the system request is made straight away.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Phone))
                {
                    //Mostra spiegazione: accesso allo stato delle chiamate telefoniche
                    if (linguaDevice.Equals("it"))
                    {
                        // Each alert is awaited, so the system permission dialog below opens only
                        // after the user has dismissed the explanation.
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
                        // The Chinese alerts use a localized label for the dismiss button, while
                        // every other language uses "OK".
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
                //Chiede il permesso di accesso allo stato delle chiamate telefoniche
                statusPermissionPhone = await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();

                // After one permission request the method ends without sending the login. The user
                // has to tap again, and the next tap moves on to the next missing permission or to
                // the login.
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                // The idle colours are restored here too, even though no popup was pushed, because
                // nothing else on this tap will reset the button.
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionLocation != PermissionStatus.Granted)
            {
                // Location is considered only when phone access already reports Granted, since an
                // else-if branch runs only after every earlier condition is false.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location))
                {
                    //Mostra spiegazione: accesso alla posizione satellitare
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

                //Chiede il permesso di accesso ai dati satellitari
                statusPermissionLocation = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();

                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionStorage != PermissionStatus.Granted)
            {
                // Storage is the third permission in line. While it stays anything other than
                // Granted, every tap stops in this branch and never reaches the microphone check
                // or the login.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                {
                    //Mostra spiegazione: archiviazione/lettura per poter selezionare e trasmettere voce e documenti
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

                //Chiede il permesso di accesso alla lettura e archiviazione interna
                statusPermissionStorage = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();

                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (statusPermissionMicrophone != PermissionStatus.Granted)
            {
                // Microphone is the last permission checked. Once all four statuses read Granted
                // on the same tap, the chain goes on to connectivity.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Microphone))
                {
                    //Mostra spiegazione: accesso al microfono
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
                // As with the other permissions, the request is made whether or not the
                // explanation alert was shown.
                statusPermissionMicrophone = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else if (!CrossConnectivity.Current.IsConnected)
            {
                // Connectivity is checked only after every permission has been granted, so an
                // offline device first goes through the permission prompts.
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
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            else
            {
                //Quando email, password, permessi e connessione internet sono presenti, va a fare controllo
                //Effettuo l'invio dei dati al server
                email = email.ToLower().Trim();

                //Verifico se il server risponde
                string httpStatusCode = Utils.GetHttpStatusCode("test.php");
                // The login is posted only when the test request returns the string "OK". Any
                // other string, including an error text, goes to the error branch, and that text
                // becomes the Errore field of the report.
                if (httpStatusCode.Equals("OK"))
                {
                    // GetHttpStatusCode returns a plain string rather than a task, so the probe
                    // has already finished on this thread before the indicator starts, and no
                    // spinner is shown while the probe runs.
                    activityIndicator.IsRunning = true;
                    string action = "loginInterprete";
                    // Utils.url is joined to "login.php" by plain concatenation, so it must
                    // already end with a path separator. The Uri constructor throws
                    // UriFormatException if the result is not a valid absolute address.
                    Uri uri = new Uri(Utils.url + "login.php");
                    // UploadValuesAsync sends the collection as form-encoded fields in the body of
                    // the POST, one field per key.
                    NameValueCollection nc = new NameValueCollection();
                    nc["action"] = action;
                    // The email is sent lowercased and trimmed, while the password is sent exactly
                    // as typed, with no trimming.
                    nc["email"] = email;
                    nc["password"] = password;
                    // Login returns as soon as the POST starts. The activity indicator and the
                    // pressed button colours stay in place until LoginCompleted resets them.
                    WebClient wc = new WebClient();
                    wc.UploadValuesAsync(uri, "POST", nc);
                    wc.UploadValuesCompleted += LoginCompleted;
                }
                else
                {
                    //Se server non risponde mostra errori nel popup
                    CrossSettings.Current.AddOrUpdateValue("isMessage", true);
                    if (linguaDevice.Equals("it"))
                    {
                        // This branch runs when the device reports a connection but the probe did
                        // not return "OK", so the message speaks of a connection error rather than
                        // of missing internet.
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
                    // The message is stored and the popup pushed before InviaErrore is called, so
                    // the user sees the popup before the report is built.
                    CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                    await Navigation.PushPopupAsync(new MessaggiPopupPage());

                    frameInvia.BackgroundColor = Color.FromHex("ff7514");
                    frameInvia.BorderColor = Color.White;
                    lblInvia.TextColor = Color.White;

                    // This is empty when no interpreter has logged in on this device, so the
                    // report then has a blank ID.
                    string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");

                    // For language code "es" this gives "ES - " followed by the culture's display
                    // name.
                    string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                    // InviaErrore receives an HTML fragment in which <br> and <b> lay out the
                    // report. The email in it has already been lowercased and trimmed by this
                    // final branch, and the probe's raw return value is appended after the Errore
                    // label.
                    Utils.InviaErrore("Un interprete ha riscontrato un errore di connessione<br><br>" +
                        "<b>ID:</b> " + idInterprete + "<br>" +
                        "<b>Email:</b> " + email + "<br>" +
                        "<b>Lingua Device:</b> " + lingua + "<br>" +
                        "<b>Schermata:</b> IscrizioneInterpretePage/Login<br>" +
                        "<b>Errore:</b> " + httpStatusCode);
                }
            }
        }
        /// <summary>
        /// Runs when the POST started in Login completes. It decides the outcome from the text of
        /// the reply alone, then shows a popup or stores the profile, and it always ends by
        /// stopping the indicator and restoring the button.
        /// </summary>
        private async void LoginCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            // isMessage is stored as true on every outcome, including a successful login that
            // shows no popup, so after this handler the stored flag is always true.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);
            // WebClient raises this handler through the synchronization context captured when
            // UploadValuesAsync was called, so the UI updates below run on the UI thread. If the
            // upload failed or was cancelled, its error is read as an "error: ..." reply and
            // takes the first branch below.
            string response = e.Error == null ? System.Text.Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
            // The order of these checks matters. A response containing the lowercase text "error"
            // anywhere is treated as a server error before any other test. The match is
            // case-sensitive, so "Error" falls through to the later branches.
            if (response.Contains("error"))
            {
                //Mostra errore nel popup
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
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                // A new popup is pushed for the message, as in Login, before the report is
                // assembled and sent.
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Nothing on the error paths clears idInterprete, so the ID in the report can
                // belong to an earlier session on this device, or be empty.
                string idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
                // The email is read again from the field, not taken from the request that was
                // sent. The report therefore shows any edit made while the request was running.
                string email = enEmail.Text.ToLower().Trim();

                // Same language label as in Login: the upper-cased two-letter code, a dash, then
                // CultureInfo.DisplayName, for example "IT - " followed by the Italian culture's
                // display name.
                string lingua = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                // The whole response is appended, including the "error: " prefix added when the
                // upload itself failed, so the report shows either the server text or the
                // exception message.
                Utils.InviaErrore("Un interprete ha riscontrato un errore<br><br>" +
                    "<b>ID:</b> " + idInterprete + "<br>" +
                    "<b>Email:</b> " + email + "<br>" +
                    "<b>Lingua Device:</b> " + lingua + "<br>" +
                    "<b>Schermata:</b> IscrizioneInterpretePage/Login<br>" +
                    "<b>Errore:</b>" + response);
            }
            else if (response.Equals("Email e/o password errati"))
            {
                //Mostra errore nel popup
                if (linguaDevice.Equals("it"))
                {
                    // This branch needs the reply to equal the Italian text exactly, because it
                    // uses Equals. Any extra whitespace or line ending around it makes the reply
                    // skip this branch. The Italian message repeats the server text unchanged.
                    messaggio = "Email e/o password errati";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Email y/o contraseña incorrectos";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Mauvais email et/ou mot de passe";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Email e/ou senha incorretos";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Неправильный адрес электронной почты и/или пароль";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Falsche E-Mail und/oder passwort";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "بريد إلكتروني خاطئ و / أو كلمة مرور";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "電子郵件和/或密碼不正確";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Forkert e-mail og/eller adgangskode";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "E-mail și/sau parolă greșite";
                }
                else
                {
                    messaggio = "Wrong email and/or password";
                }                
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
                // Only the message keys are written on this path, so any profile stored by an
                // earlier login stays in settings.
                await Navigation.PushPopupAsync(new MessaggiPopupPage());               
            }
            else if (response.Contains("Ricordati di inviare la documentazione richiesta"))
            {
                // The role flags are stored as the strings "yes" and "no", not as booleans, with
                // interprete set and utente cleared.
                CrossSettings.Current.AddOrUpdateValue("documentazioneInviata", "no");
                CrossSettings.Current.AddOrUpdateValue("interprete", "yes");
                CrossSettings.Current.AddOrUpdateValue("utente", "no");
                // Both INativeHelper calls run before the reply is split and stored, so while they
                // run the settings still hold the previous idInterprete, if one exists.
                DependencyService.Get<INativeHelper>().NascondiTastiera();
                DependencyService.Get<INativeHelper>().StartServiceInterpreti();

                // A comma inside any field shifts every later value into the wrong setting.
                string[] dati = response.Replace("Ricordati di inviare la documentazione richiesta", "").Split(',');
                // These keys overwrite whatever profile was stored before, including any
                // idInterprete from an earlier session.
                CrossSettings.Current.AddOrUpdateValue("idInterprete", dati[0]);
                // After the marker text is removed, the reply must hold at least five
                // comma-separated fields in the order ID, nome, cognome, email, telephone. For
                // example, "7,N,C,E,T" stores idInterprete "7", nome "N", cognome "C", email "E"
                // and telefonoInterprete "T", and fields after the fifth are ignored. Replace
                // removes the marker wherever it appears, not only at the start.
                CrossSettings.Current.AddOrUpdateValue("nome", dati[1]);
                CrossSettings.Current.AddOrUpdateValue("cognome", dati[2]);
                CrossSettings.Current.AddOrUpdateValue("email", dati[3]);
                // Values are stored exactly as split, with no trimming, so spaces after commas or
                // a trailing line break from the server stay in the stored fields.
                CrossSettings.Current.AddOrUpdateValue("telefonoInterprete", dati[4]);

                // Replacing MainPage leaves no back stack, so the login page cannot be returned to
                // with Back.
                App.Current.MainPage = new AreaRiservataInterpretePage();
            }
            else
            {
                // This is the same as the branch above, except that documentazioneInviata is
                // "yes".
                CrossSettings.Current.AddOrUpdateValue("documentazioneInviata", "yes");
                // The role flags are written before the native calls and the profile, in the same
                // order as in the branch above.
                CrossSettings.Current.AddOrUpdateValue("interprete", "yes");
                CrossSettings.Current.AddOrUpdateValue("utente", "no");
                DependencyService.Get<INativeHelper>().NascondiTastiera();
                DependencyService.Get<INativeHelper>().StartServiceInterpreti();

                // Any reply that is neither an error nor the credential message lands here and is
                // read as a profile. It uses the same five-field layout as the branch above, but
                // nothing is removed from the text first.
                string[] dati = response.Split(',');
                CrossSettings.Current.AddOrUpdateValue("idInterprete", dati[0]);
                CrossSettings.Current.AddOrUpdateValue("nome", dati[1]);
                CrossSettings.Current.AddOrUpdateValue("cognome", dati[2]);
                CrossSettings.Current.AddOrUpdateValue("email", dati[3]);
                CrossSettings.Current.AddOrUpdateValue("telefonoInterprete", dati[4]);

                // The new page is constructed only after the role flags and all five profile keys
                // are written, so it starts with this login's values in settings.
                App.Current.MainPage = new AreaRiservataInterpretePage();
            }

            // This runs after every branch, including after MainPage has already been replaced on
            // success. On the error branches it is what returns the button to its idle colours.
            activityIndicator.IsRunning = false;
            frameInvia.BackgroundColor = Color.FromHex("ff7514");
            frameInvia.BorderColor = Color.White;
            lblInvia.TextColor = Color.White;
        }        

        /// <summary>
        /// Writes two keys and pushes a fresh popup. No text is written to messaggio, so whatever
        /// that key holds is left from the last message shown.
        /// </summary>
        private async void RecuperaPasswordPopup(object sender, EventArgs e)
        {
            // isMessage is stored as false here, unlike every message path. loginType records that
            // the popup was opened from the interpreter screen.
            CrossSettings.Current.AddOrUpdateValue("loginType", "interprete");
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
        }
        /// <summary>
        /// Only the banner path reuses the instance created in the constructor. The visibility and
        /// width set here stay on it for later taps, while the other popups on this page are fresh
        /// instances with their default layout.
        /// </summary>
        private async void OpenLinkBanner(object sender, EventArgs e)
        {
            // Like RecuperaPasswordPopup, this stores isMessage as false, but here the popup's
            // layout is also set directly through the controls it exposes rather than only through
            // settings.
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);
            // The Get... members hand out the popup's controls, so each assignment changes the
            // very instance pushed at the end of this method.
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
            // urlBanner is set only for Italian. For every other language it stays null, but the
            // banner is then never made visible.
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            // Among the controls set here, the web view is the only one made visible, and every
            // other one is hidden.
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            // 340 is a WidthRequest in device-independent units for the close label. Nothing
            // resets it, so it stays on the instance after the popup closes.
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;
            // The await ends once the popup is on screen, and nothing runs after it, so this
            // handler makes no further changes when the popup closes.
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
    }
}
