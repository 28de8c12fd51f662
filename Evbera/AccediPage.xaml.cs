/*
 * Drives the login-role choice screen. The constructor reads the device language once, localizes
 * four labels and, for Italian only, shows a banner and stores its link. Tap handlers either
 * replace the application's root page (back, interpreter, user) or push a popup. Popup text and
 * mode are passed through CrossSettings keys. The banner popup reuses one instance created in the
 * constructor, while SOS creates a new popup on each tap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccediPage : ContentPage
    {
        /// <summary>
        /// Localized text for the SOS popup, rebuilt on every SOS tap and then copied into
        /// settings.
        /// </summary>
        string messaggio;
        /// <summary>
        /// Two-letter ISO language of the current culture, read once at construction; for example a
        /// culture of es-MX gives es. Every later handler compares against this stored value
        /// instead of reading the culture again.
        /// </summary>
        string linguaDevice;
        /// <summary>
        /// Assigned only in the Italian branch, the same branch that makes slBanner visible.
        /// </summary>
        string urlBanner;

        /// <summary>
        /// Single popup instance kept for the page's lifetime and reused by every banner tap, so
        /// control changes made on one tap are still set on the next.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;
               
        public AccediPage()
        {
            InitializeComponent();

            messaggiPopupPage = new MessaggiPopupPage();

            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // The Italian branch leaves the four labels as declared in XAML and only sets up the
            // banner. Any language without a branch gets the English texts in the final else.
            if (linguaDevice.Equals("it"))
            {
                imgBanner.Source = "pub.png";
                urlBanner = "https://interpreting-services.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;
            }

            else if (linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";
                lblAccediCome.Text = "Inicia sesión como";
                lblInterprete.Text = "Intérprete";
                lblUtente.Text = "Usuario";
            }

            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
                lblAccediCome.Text = "Connectez-vous en tant que";
                lblInterprete.Text = "Interprète";
                lblUtente.Text = "Utilisateur";
            }

            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
                lblAccediCome.Text = "Faça o login como";
                lblInterprete.Text = "Intérprete";
                lblUtente.Text = "Usuário";
            }

            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";
                lblAccediCome.Text = "Войти как";
                lblInterprete.Text = "переводчик";
                lblUtente.Text = "пользователь";
            }

            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";
                lblAccediCome.Text = "Melden sie sich als an";
                lblInterprete.Text = "Dolmetscher";
                lblUtente.Text = "Benutzer";
            }

            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";
                lblAccediCome.Text = "تسجيل الدخول باسم";
                lblInterprete.Text = "مترجم";
                lblUtente.Text = "المستخدم";
            }

            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";
                lblAccediCome.Text = "以。登錄";
                lblInterprete.Text = "翻譯員";
                lblUtente.Text = "用戶";
            }

            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";
                lblAccediCome.Text = "Log ind som";
                lblInterprete.Text = "Tolk";
                lblUtente.Text = "Bruger";
            }

            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";
                lblAccediCome.Text = "Conectați-vă ca";
                lblInterprete.Text = "Traducator";
                lblUtente.Text = "Utilizator";
            }

            else
            {
                lblAppName.Text = "Speak for me";
                lblAccediCome.Text = "Log in as";
                lblInterprete.Text = "Interpreter";
                lblUtente.Text = "User";
            }
        }

        void BackLastPage(object sender, EventArgs e)
        {
            // Hides the soft keyboard through the platform INativeHelper service, then replaces
            // the root page instead of popping, so no back stack leads to this page.
            DependencyService.Get<INativeHelper>().NascondiTastiera();
            Application.Current.MainPage = new AccediIscrivitiPage();
        }

        /// <summary>
        /// Marks the interpreter option as selected (white frame, the other frame in ff7514), then
        /// replaces the root page, so this page is discarded right after.
        /// </summary>
        void AccediInterprete (object sender, System.EventArgs e)
        {
            frameAccediInterprete.BackgroundColor = Color.White;
            frameAccediInterprete.BorderColor = Color.White;

            frameAccediUtente.BackgroundColor = Color.FromHex("ff7514");
            frameAccediUtente.BorderColor = Color.White;

            imgInterprete.Source = "cuffia_arancio.png";
            imgUtente.Source = "omino_bianco.png";

            Application.Current.MainPage = new AccediInterpretePage();
        }

        /// <summary>
        /// Same steps as AccediInterprete with the two roles and their images swapped.
        /// </summary>
        void AccediUtente (object sender, System.EventArgs e)
        {
            frameAccediUtente.BackgroundColor = Color.White;
            frameAccediUtente.BorderColor = Color.White;

            frameAccediInterprete.BackgroundColor = Color.FromHex("ff7514");
            frameAccediInterprete.BorderColor = Color.White;

            imgInterprete.Source = "cuffia_bianca.png";
            imgUtente.Source = "omino_arancio.png";

            Application.Current.MainPage = new AccediUtentePage();
        }

        /// <summary>
        /// Shows a popup only when settings hold a non-empty idUtente or idInterprete; with
        /// neither, the tap does nothing.
        /// </summary>
        async void SOS (object sender, System.EventArgs e)
        {
            var idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
            var idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");

            if (!string.IsNullOrEmpty(idUtente) || !string.IsNullOrEmpty(idInterprete))
            {
                // The flag and the message text are handed over through settings, since the popup
                // is constructed with no arguments.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                // Unlike the constructor there is no da or ro branch here, so those languages get
                // the English text.
                if (linguaDevice.Equals("it")) {
                    messaggio = "Questa funzionalità verrà aggiunta in un prossimo aggiornamento";
                } else if (linguaDevice.Equals("es")) {
                    messaggio = "Esta característica se añadirá en una próxima actualización";
                } else if (linguaDevice.Equals("fr")) {
                    messaggio = "Cette fonctionnalité sera ajoutée dans une prochaine mise à jour";
                } else if (linguaDevice.Equals("pt")) {
                    messaggio = "Este recurso será adicionado em uma próxima atualização";
                } else if (linguaDevice.Equals("ru")) {
                    messaggio = "Эта функция будет добавлена в следующее обновление";
                } else if (linguaDevice.Equals("de")) {
                    messaggio = "Diese funktion wird in einem nächsten update hinzugefügt";
                } else if (linguaDevice.Equals("ar")) {
                    messaggio = "سيتم إضافة هذه الميزة في التحديث القادم";
                } else if (linguaDevice.Equals("zh")) {
                    messaggio = "此功能將在以後的更新中添加";
                } else {
                    messaggio = "This feature will be added in a next update";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);

                // A new popup is created on each tap, not the reused messaggiPopupPage field.
                await Navigation.PushPopupAsync(new MessaggiPopupPage ());
            }
        }

        async void OpenLinkBanner(object sender, EventArgs e)
        {
            // Clears isMessage, the opposite of SOS, then hides the popup's other controls so the
            // reused instance shows only the web view and the close label.
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);

            messaggiPopupPage.GetLblMessaggio.IsVisible = false;

            // urlBanner holds a link only when the device language is Italian.
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            messaggiPopupPage.GetWvPaypal.IsVisible = true;

            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;

            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;

            messaggiPopupPage.GetBtnInvia.IsVisible = false;

            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;

            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
    }
}
