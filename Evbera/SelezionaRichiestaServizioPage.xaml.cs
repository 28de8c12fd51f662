/*
 * Drives the screen where the user picks one of three service types. The constructor reads the
 * device's two-letter language code once, sets the label text and the banner from it, and loads
 * the saved nickname. Each tap handler writes a value into the shared CrossSettings store and then
 * either replaces App.Current.MainPage or pushes a popup. The three service handlers follow one
 * pattern: hide the keyboard, highlight their own frame while resetting the other two, save the
 * choice and open a fresh RichiestaServizioPage.
 */
#region Using
using Rg.Plugins.Popup.Extensions;
using Plugin.Settings;
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#endregion

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelezionaRichiestaServizioPage : ContentPage
    {
        #region Implementazione delle variabili
        /// <summary>
        /// Written only by SOS, which stores it in settings right away; it holds the localized text
        /// for the SOS popup.
        /// </summary>
        string messaggio;
        /// <summary>
        /// Read once in the constructor and reused by SOS, so a language change made while this
        /// page is alive is not picked up.
        /// </summary>
        string linguaDevice;
        /// <summary>
        /// Assigned only in the Italian branch of the constructor, so for every other language it
        /// stays null.
        /// </summary>
        string urlBanner;
        /// <summary>
        /// One popup instance built with the page and reused by OpenLinkBanner on each tap; SOS
        /// pushes its own new instance instead.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;
        #endregion

        #region Implementazione costruttore
        public SelezionaRichiestaServizioPage()
        {
            InitializeComponent();

            messaggiPopupPage = new MessaggiPopupPage();

            // Regional variants collapse to one code, e.g. it-IT and it-CH both give "it", and
            // pt-BR and pt-PT both give "pt", so each branch covers every region of its language.
            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // This branch sets no label text, so the labels keep whatever the XAML gives them; it
            // is the only branch that loads the banner image and URL and makes slBanner visible.
            if(linguaDevice.Equals("it"))
            {
                imgBanner.Source = "pub.png";
                urlBanner = "https://banner.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;
            }
            else if(linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";
                lblRichiestaServizio.Text = "Solicitud de servicio";
                lblEvbeRa.Text = "Habla por mi";
                lblParlaConMe.Text = "Hablame";
                lblTraduciPerMe.Text = "Traduce para mi";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
                lblRichiestaServizio.Text = "Demande de service";
                lblEvbeRa.Text = "Parle pour moi";
                lblParlaConMe.Text = "Parle moi";
                lblTraduciPerMe.Text = "Traduire pour moi";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
                lblRichiestaServizio.Text = "Solicitação de Serviço";
                lblEvbeRa.Text = "Fala por mim";
                lblParlaConMe.Text = "Fale comigo";
                lblTraduciPerMe.Text = "Traduzir para mim";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";
                lblRichiestaServizio.Text = "Запрос на обслуживание";
                lblEvbeRa.Text = "Говори за меня";
                lblParlaConMe.Text = "Поговори со мной";
                lblTraduciPerMe.Text = "Перевести для меня";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";
                lblRichiestaServizio.Text = "Serviceanfrage";
                lblEvbeRa.Text = "Sprich für mich";
                lblParlaConMe.Text = "Sprich mit mir";
                lblTraduciPerMe.Text = "Übersetzen sie für mich";
            }
            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";
                lblRichiestaServizio.Text = "طلب خدمة";
                lblEvbeRa.Text = "تكلم عني";
                lblParlaConMe.Text = "تحدث معي";
                lblTraduciPerMe.Text = "ترجمة لي";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";
                lblRichiestaServizio.Text = "服務要求";
                lblEvbeRa.Text = "為我說話";
                lblParlaConMe.Text = "跟我說話";
                lblTraduciPerMe.Text = "為我翻譯";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";
                lblRichiestaServizio.Text = "Serviceanmodning";
                lblEvbeRa.Text = "Tal for mig";
                lblParlaConMe.Text = "Tal med mig";
                lblTraduciPerMe.Text = "Oversæt for mig";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";
                lblRichiestaServizio.Text = "Cerere de servicii";
                lblEvbeRa.Text = "Vorbește pentru mine";
                lblParlaConMe.Text = "Vorbește cu mine";
                lblTraduciPerMe.Text = "Traduceți pentru mine";
            }
            else if (!linguaDevice.Equals("it"))
            {
                lblAppName.Text = "Speak for me";
                lblRichiestaServizio.Text = "Service Request";
                lblEvbeRa.Text = "Speak for me";
                lblParlaConMe.Text = "Speak with me";
                lblTraduciPerMe.Text = "Translate for me";
            }

            // Falls back to an empty label when no nickname has been saved under the "nickname"
            // key.
            lblNickname.Text = CrossSettings.Current.GetValueOrDefault("nickname", "");
        }
        #endregion

        private void BackLastPage(object sender, EventArgs e)
        {
            DependencyService.Get<INativeHelper>().NascondiTastiera();
            // Assigning a new root page instead of popping drops the current navigation stack, so
            // this always lands on a freshly built RicaricaRichiediServizioPage.
            App.Current.MainPage = new RicaricaRichiediServizioPage();
        }

        private async void SOS(object sender, EventArgs e)
        {
            // The flag is set to true here, while OpenLinkBanner sets it to false before showing
            // the same kind of popup.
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
            else if (linguaDevice.Equals("zh"))
            {
                messaggio = "此功能將在以後的更新中添加";
            }
            else
            {
                messaggio = "This feature will be added in a next update";
            }

            // The text is saved before the push, so it is already in settings when the new popup
            // is created and shown.
            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
            // A new MessaggiPopupPage is created on each tap, so none of the configuration that
            // OpenLinkBanner applies to the shared instance carries over to it.
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
        }

        /// <summary>
        /// Saves "Parla per me" as the service type; the label on this frame comes from lblEvbeRa.
        /// </summary>
        private void EvbeRa(object sender, EventArgs e)
        {
            DependencyService.Get<INativeHelper>().NascondiTastiera();
            // The chosen frame gets the accent fill and border with white text, and the other two
            // are reset to white with the neutral grey, so only one option looks selected.
            frameEvbeRa.BackgroundColor = Color.FromHex("ff7514");
            frameEvbeRa.BorderColor = Color.FromHex("ff7514");
            lblEvbeRa.TextColor = Color.White;

            frameParlaConMe.BackgroundColor = Color.White;
            frameParlaConMe.BorderColor = Color.FromHex("5f5f5f");
            lblParlaConMe.TextColor = Color.FromHex("5f5f5f");

            frameTraduciPerMe.BackgroundColor = Color.White;
            frameTraduciPerMe.BorderColor = Color.FromHex("5f5f5f");
            lblTraduciPerMe.TextColor = Color.FromHex("5f5f5f");

            // The value is written before MainPage is replaced, so it is already stored when the
            // new RichiestaServizioPage is constructed.
            CrossSettings.Current.AddOrUpdateValue("tipoServizio", "Parla per me");
            // The highlight above is applied to this page just before this page is replaced as the
            // root.
            App.Current.MainPage = new RichiestaServizioPage();
        }

        private void ParlaConMe(object sender, EventArgs e)
        {
            DependencyService.Get<INativeHelper>().NascondiTastiera();
            // Same highlighting scheme as EvbeRa, with this frame selected and the EvbeRa and
            // TraduciPerMe frames reset.
            frameParlaConMe.BackgroundColor = Color.FromHex("ff7514");
            frameParlaConMe.BorderColor = Color.FromHex("ff7514");
            lblParlaConMe.TextColor = Color.White;

            frameEvbeRa.BackgroundColor = Color.White;
            frameEvbeRa.BorderColor = Color.FromHex("5f5f5f");
            lblEvbeRa.TextColor = Color.FromHex("5f5f5f");

            frameTraduciPerMe.BackgroundColor = Color.White;
            frameTraduciPerMe.BorderColor = Color.FromHex("5f5f5f");
            lblTraduciPerMe.TextColor = Color.FromHex("5f5f5f");

            // Same key as in EvbeRa; only the last choice is kept.
            CrossSettings.Current.AddOrUpdateValue("tipoServizio", "Parla con me");
            App.Current.MainPage = new RichiestaServizioPage();
        }

        private void TraduciPerMe(object sender, EventArgs e)
        {
            DependencyService.Get<INativeHelper>().NascondiTastiera();
            // Same highlighting scheme as EvbeRa, with this frame selected and the EvbeRa and
            // ParlaConMe frames reset.
            frameTraduciPerMe.BackgroundColor = Color.FromHex("ff7514");
            frameTraduciPerMe.BorderColor = Color.FromHex("ff7514");
            lblTraduciPerMe.TextColor = Color.White;

            frameEvbeRa.BackgroundColor = Color.White;
            frameEvbeRa.BorderColor = Color.FromHex("5f5f5f");
            lblEvbeRa.TextColor = Color.FromHex("5f5f5f");

            frameParlaConMe.BackgroundColor = Color.White;
            frameParlaConMe.BorderColor = Color.FromHex("5f5f5f");
            lblParlaConMe.TextColor = Color.FromHex("5f5f5f");

            // Same key as in EvbeRa; only the last choice is kept.
            CrossSettings.Current.AddOrUpdateValue("tipoServizio", "Traduci per me");
            App.Current.MainPage = new RichiestaServizioPage();
        }

        /// <summary>
        /// Turns the shared popup into a web view of the banner URL. It hides the message label,
        /// the email field, the card and password recovery sections, the send and accept buttons
        /// and the privacy web view, then shows the web view.
        /// </summary>
        private async void OpenLinkBanner(object sender, EventArgs e)
        {   
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;          
            // urlBanner is non-null only when the device language is Italian, because the
            // constructor sets it only in that branch.
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            // Widens the close control to 340 units.
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;
            // The same instance is pushed each time, so every visibility and size setting above is
            // applied again on each tap.
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
    }
}
