/*
 * Lets the user choose whether to register as an interpreter or as a user, with labels localized
 * from the device's two-letter language code. The constructor sets the label texts and, for
 * Italian only, shows a banner and stores its URL. Each choice handler recolors the two option
 * frames and replaces the app's root page with the matching registration page. SOS writes a
 * localized message and an "isMessage" flag into settings and then pushes a new MessaggiPopupPage.
 * OpenLinkBanner reconfigures the popup instance created in the constructor so that it shows only
 * a web view loading the banner URL.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Extensions;

using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IscrivitiPage : ContentPage

    {
        /// <summary>
        /// Localized text chosen in SOS and then stored in settings under "messaggio".
        /// </summary>
        private string messaggio;
        
        /// <summary>
        /// Read once in the constructor, and read again by SOS to pick a text; for example "pt" for
        /// a pt-BR culture.
        /// </summary>
        private string linguaDevice;
        /// <summary>
        /// Assigned only in the Italian branch, so for every other language it stays null when
        /// OpenLinkBanner loads it.
        /// </summary>
        private string urlBanner;

        /// <summary>
        /// One popup instance created with the page and reused by every OpenLinkBanner call, so the
        /// control changes made there carry over to later pushes.
        /// </summary>
        private MessaggiPopupPage messaggiPopupPage;

        public IscrivitiPage()

        {
            InitializeComponent();

            messaggiPopupPage = new MessaggiPopupPage();

            // The comparisons below are exact and case-sensitive, and any code not listed falls
            // through to the English texts.
            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // For Italian the labels keep their XAML text, and the banner is made visible here
            // instead.
            if (linguaDevice.Equals("it"))
            {
                imgBanner.Source = "pub.png";
                urlBanner = "https://partner.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;
            }
            else if (linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";

                lblIscrivitiCome.Text = "Registrarse como";

                lblInterprete.Text = "Intérprete";

                lblUtente.Text = "Usuario";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";

                lblIscrivitiCome.Text = "Inscrivez-vous en tant que";

                lblInterprete.Text = "Interprète";

                lblUtente.Text = "Utilisateur";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";

                lblIscrivitiCome.Text = "Inscreva-se como";

                lblInterprete.Text = "Intérprete";

                lblUtente.Text = "Usuário";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";

                lblIscrivitiCome.Text = "Зарегистрируйтесь как";

                lblInterprete.Text = "переводчик";

                lblUtente.Text = "пользователь";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";

                lblIscrivitiCome.Text = "Anmelden als";

                lblInterprete.Text = "Dolmetscher";

                lblUtente.Text = "Benutzer";
            }
            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";

                lblIscrivitiCome.Text = "الاشتراك باسم";

                lblInterprete.Text = "مترجم";

                lblUtente.Text = "المستخدم";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";

                lblIscrivitiCome.Text = "註冊為";

                lblInterprete.Text = "翻譯員";

                lblUtente.Text = "用戶";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";

                lblIscrivitiCome.Text = "Tilmeld dig som";

                lblInterprete.Text = "Tolk";

                lblUtente.Text = "Bruger";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";

                lblIscrivitiCome.Text = "Înscrieți-vă ca";

                lblInterprete.Text = "Traducator";

                lblUtente.Text = "Utilizator";
            }
            else //se lingaggio del device è diverso da ...
            {
                //setto lingua iglese
                lblAppName.Text = "Speak for me";

                // Fallback texts used for every code not matched above.
                lblIscrivitiCome.Text = "Sign up as";

                lblInterprete.Text = "Interpreter";

                lblUtente.Text = "User";
            }
        }

        
        //Torna Indietro
        private void BackLastPage(object sender, EventArgs e)
        {
            // Hides the soft keyboard through the platform service before the root page is
            // swapped.
            DependencyService.Get<INativeHelper>().NascondiTastiera();

            // Replaces MainPage outright instead of popping a navigation stack, so this page is
            // discarded.
            Application.Current.MainPage = new AccediIscrivitiPage();
        }



        //LISTENERS
        //Aggiungo frame Iscrizione con Interpete
        private void IscrivitiInterprete(object sender, EventArgs e)
        {
            // Selected option turns white and the other turns orange, with the icons swapped to
            // match, just before the root page is replaced.
            frameIscrivitiInterprete.BackgroundColor = Color.White;
            frameIscrivitiInterprete.BorderColor = Color.White;

            frameIscrivitiUtente.BackgroundColor = Color.FromHex("ff7514");
            frameIscrivitiUtente.BorderColor = Color.White;

            imgInterprete.Source = "cuffia_arancio.png";

            imgUtente.Source = "omino_bianco.png";

            // Sets the interpreter registration page as the new root page.
            Application.Current.MainPage = new IscrizioneInterpretePage();
        }

        //Aggiungo frame Iscrizione come Utente
        private void IscrivitiUtente(object sender, EventArgs e)
        {
            // Mirror of IscrivitiInterprete: the user frame turns white and the interpreter frame
            // turns orange.
            frameIscrivitiUtente.BackgroundColor = Color.White;
            frameIscrivitiUtente.BorderColor = Color.White;

            frameIscrivitiInterprete.BackgroundColor = Color.FromHex("ff7514");
            frameIscrivitiInterprete.BorderColor = Color.White;

            imgInterprete.Source = "cuffia_bianca.png";

            imgUtente.Source = "omino_arancio.png";

            // Sets the user registration page as the new root page.
            Application.Current.MainPage = new IscrizioneUtentePage();
        }


        //LISTENERS
        private async void SOS(object sender, EventArgs e)
        {
            // An empty default stands for a missing key, and the message is shown if either id is
            // non-empty; if both ids are empty, the handler does nothing.
            var idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");

            var idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");

            if (!string.IsNullOrEmpty(idUtente) || !string.IsNullOrEmpty(idInterprete))
            {

                // Both the flag and the message are written before the popup is pushed;
                // OpenLinkBanner sets the same flag to false.
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                //aggiungo dati a messaggio pagine pop up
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
                else if(linguaDevice.Equals("de"))
                {
                    messaggio = "Diese funktion wird in einem nächsten update hinzugefügt";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "سيتم إضافة هذه الميزة في التحديث القادم";
                }
                else if(linguaDevice.Equals("zh"))
                {
                    messaggio = "此功能將在以後的更新中添加";
                }
                else
                {
                    messaggio = "This feature will be added in a next update";
                }

                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);

                // Pushes a fresh popup rather than the messaggiPopupPage field, so it starts
                // without the changes OpenLinkBanner makes.
                await Navigation.PushPopupAsync(new MessaggiPopupPage(), true);
            }
        }


        //Listener Popup Messaggi
        private async void OpenLinkBanner(object sender, EventArgs e)
        {
            // Turns off the flag that SOS turns on before this popup is shown.
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);

            // Hides the message label, email entry, recovery sections, send and accept buttons and
            // the privacy web view, leaving only the banner web view and a close label widened to
            // 340.
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;

            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;

            // The same instance is pushed on every call.
            await Navigation.PushPopupAsync(messaggiPopupPage, true);
        }
    }
}
