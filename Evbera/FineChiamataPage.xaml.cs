/*
 * Builds an end-of-call summary page and two popup actions on it. The constructor picks label text
 * from the device's two-letter language code, then fills the nickname, duration, cost and
 * remaining-credit labels from values persisted in CrossSettings. On phones it also hooks size
 * changes so the web views of one retained popup instance follow the orientation. SOS writes a
 * localized message into settings and pushes a new popup, while OpenLinkBanner reconfigures and
 * pushes the retained instance. Both handlers depend on linguaDevice and urlBanner, which only the
 * constructor sets.
 */
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Plugin.Permissions;
using Xamarin.Essentials;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FineChiamataPage : ContentPage
    {
        /// <summary>
        /// Two-letter ISO code taken once in the constructor and reused by SOS, so a culture change
        /// after the page is built does not affect it.
        /// </summary>
        string linguaDevice;
        string messaggio;
        /// <summary>
        /// Set only in the Italian branch, so on any other language it stays null when
        /// OpenLinkBanner uses it.
        /// </summary>
        string urlBanner;
        /// <summary>
        /// One popup instance kept for the page's lifetime, so the size handler and the banner
        /// handler both act on the same object.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;
        public FineChiamataPage()
        {
            InitializeComponent();
            
            // Created before any handler can run, so OnSizeChanged and OpenLinkBanner always find
            // it set.
            messaggiPopupPage = new MessaggiPopupPage();

            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // Italian leaves the labels with their XAML text and is the only branch that sets the
            // banner image and URL and shows the banner stack.
            if (linguaDevice.Equals("it"))
            {
                imgBanner.Source = "pub.png";
                urlBanner = "https://interpreti.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;
            }
            else if (linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";
                lblTitolo.Text = "Gracias por usar los servicios de Habla por mi";
                lblDurataChiamataText.Text = "Duración de la llamada";
                lblCostoChiamataText.Text = "Costo de la llamada";
                lblCreditoRimastoText.Text = "Crédito dejado";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
                lblTitolo.Text = "Merci d'utiliser les services de Parle pour moi";
                lblDurataChiamataText.Text = "Durée de l'appel";
                lblCostoChiamataText.Text = "Coût de l'appel";
                lblCreditoRimastoText.Text = "Crédit restant";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
                lblTitolo.Text = "Obrigado por usar os serviços de Falar para mim";
                lblDurataChiamataText.Text = "Duração do telefonema";
                lblCostoChiamataText.Text = "Custo do telefonema";
                lblCreditoRimastoText.Text = "Crédito restante";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";
                lblTitolo.Text = "Спасибо, что воспользовались услугами Rовори за меня";
                lblDurataChiamataText.Text = "Продолжительность звонка";
                lblCostoChiamataText.Text = "Стоимость звонка";
                lblCreditoRimastoText.Text = "Остаток кредита";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";
                lblTitolo.Text = "Danke dass sie die dienste von Sprich für mich";
                lblDurataChiamataText.Text = "Dauer des anrufs";
                lblCostoChiamataText.Text = "Kosten des anrufs";
                lblCreditoRimastoText.Text = "Kredit übrig";
            }
            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";
                lblTitolo.Text = "شكرا لك على استخدام خدمات التحدث نيابة عني";
                lblDurataChiamataText.Text = "مدة المكالمة";
                lblCostoChiamataText.Text = "تكلفة المكالمة";
                lblCreditoRimastoText.Text = "الائتمان المتبقي";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";
                lblTitolo.Text = "感謝您使用我們的服務";
                lblDurataChiamataText.Text = "通話時長";
                lblCostoChiamataText.Text = "通話費用";
                lblCreditoRimastoText.Text = "信用額度";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";
                lblTitolo.Text = "Tak for at du bruger tjenesterne fra Tal for mig";
                lblDurataChiamataText.Text = "Telefonopkaldets varighed";
                lblCostoChiamataText.Text = "Omkostninger ved telefonopkaldet";
                lblCreditoRimastoText.Text = "Kredit tilbage";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";
                lblTitolo.Text = "Vă mulțumim că utilizați serviciile Vorbește pentru mine";
                lblDurataChiamataText.Text = "Durata apelului telefonic";
                lblCostoChiamataText.Text = "Costul apelului telefonic";
                lblCreditoRimastoText.Text = "Credit rămas";
            }
            else if (!linguaDevice.Equals("it"))
            {
                lblAppName.Text = "Speak for me";
                lblTitolo.Text = "Thank you for using the services of Speak for me";
                lblDurataChiamataText.Text = "Duration of the phone call";
                lblCostoChiamataText.Text = "Cost of the phone call";
                lblCreditoRimastoText.Text = "Credit left";
            }

            // Values are read from settings as strings with an empty default, so a missing key
            // gives blank text rather than an error.
            lblNickname.Text = CrossSettings.Current.GetValueOrDefault("nickname", "");

            lblDurataChiamata.Text = CrossSettings.Current.GetValueOrDefault("durataChiamata", "");

            // The euro prefix is added here, so a missing cost or credit shows just "€ ".
            lblCostoChiamata.Text = "€ " + CrossSettings.Current.GetValueOrDefault("costoChiamata", "");

            lblCreditoRimasto.Text = "€ " + CrossSettings.Current.GetValueOrDefault("creditoCarta", "");

            // Only phones subscribe, so on tablets and desktops the popup's web view heights are
            // never changed here.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                SizeChanged += OnSizeChanged;
            }
        }

        /// <summary>
        /// Runs on every size change and sets both web views to the same height.
        /// </summary>
        void OnSizeChanged(object sender, EventArgs e)
        {
            // A square page counts as landscape. For example, 400 by 800 is portrait and 800 by
            // 400 is landscape.
            int heightRequestPopup = Height > Width ? Utils.heightRequestPopupPortrait : Utils.heightRequestPopupLandscape;

            messaggiPopupPage.GetWvPrivacyCondizioniServizio.HeightRequest = heightRequestPopup;
            messaggiPopupPage.GetWvPaypal.HeightRequest = heightRequestPopup;
        }

        async void SOS(object sender, EventArgs e)
        {
            // The popup gets its content through settings, not parameters, so the flag and message
            // must be stored before the push.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            
            // This chain covers fewer languages than the constructor. For Danish ("da") and
            // Romanian ("ro"), the labels are localized but the SOS message falls through to
            // English.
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

            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
            
            // Pushes a fresh popup, not the retained field, so the phone height changes made in
            // OnSizeChanged do not reach it.
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
            
        }

        async void OpenLinkBanner(object sender, EventArgs e)
        {
            // The false flag goes with showing the web view instead of the message label.
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);

            // The retained instance keeps whatever visibility earlier calls set, so every element
            // not wanted for the banner is hidden explicitly before pushing.
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;

            // The PayPal web view is reused to show the banner page. The URL comes from urlBanner,
            // which only the Italian path sets.
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;

            // Pushes the same instance on every tap, so each push shows the settings applied
            // above.
            await Navigation.PushPopupAsync(messaggiPopupPage);

        }
    }
}
