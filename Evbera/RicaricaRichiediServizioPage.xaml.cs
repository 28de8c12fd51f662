/*
 * A Xamarin.Forms page that offers two actions, topping up the card or requesting a service, plus
 * a back action, an SOS action and a banner that only Italian devices enable. The constructor
 * reads the device language once into linguaDevice and localizes the labels, and each handler
 * later picks its message text from that same field. To show a message, a handler writes
 * "isMessage" and "messaggio" into CrossSettings and then pushes a MessaggiPopupPage. The service
 * request goes ahead only when the stored "creditoCarta" value is at least 2. Navigating away
 * replaces Application.Current.MainPage instead of pushing onto a stack.
 */
using System;
using System.Collections.Generic;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Plugin.Settings;
using System.Net.Http;
using Plugin.Geolocator;

namespace Evbera
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RicaricaRichiediServizioPage : ContentPage
	{
        /// <summary>
        /// messaggio holds the most recently chosen localized text, and linguaDevice is set once in
        /// the constructor. urlBanner is assigned only in the Italian branch, so it stays null on
        /// other devices.
        /// </summary>
        private string messaggio, linguaDevice, urlBanner;
        /// <summary>
        /// This single instance is configured and pushed only by OpenLinkBanner. The SOS and credit
        /// messages each push a new MessaggiPopupPage instead.
        /// </summary>
        private MessaggiPopupPage messaggiPopupPage;
        public RicaricaRichiediServizioPage ()
		{
			InitializeComponent ();

            messaggiPopupPage = new MessaggiPopupPage();

            // TwoLetterISOLanguageName drops the region, so both it-IT and it-CH give "it". The
            // checks below use case-sensitive Equals, and any code not listed falls through to the
            // English texts.
            linguaDevice = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            if (linguaDevice.Equals("it"))
            {
                // This branch does not set the three labels, so they keep whatever text the XAML
                // gives them. It is the only branch that assigns urlBanner and makes slBanner
                // visible.
                imgBanner.Source = "pub.png";
                urlBanner = "https://interpreti.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;
            }
            else if (linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";
                lblRicaricaCarta.Text = "Carga la Tarjeta";
                lblRichiediServizio.Text = "Solicitar servicio";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
                lblRicaricaCarta.Text = "Télécharger la Carte";
                lblRichiediServizio.Text = "Demander un service";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
                lblRicaricaCarta.Text = "Recarregue o cartão";
                lblRichiediServizio.Text = "Solicitar serviço";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";
                lblRicaricaCarta.Text = "загрузка кредитной карты";
                lblRichiediServizio.Text = "Запросить услугу";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";
                lblRicaricaCarta.Text = "Laden Sie die Karte hoch";
                lblRichiediServizio.Text = "Service anfordern";
            }
            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";
                lblRicaricaCarta.Text = "تحميل البطاقة";
                lblRichiediServizio.Text = "طلب خدمة";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";
                lblRicaricaCarta.Text = "充值卡";
                lblRichiediServizio.Text = "要求服務";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";
                lblRicaricaCarta.Text = "Indsæt kortet";
                lblRichiediServizio.Text = "Anmod om service";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";
                lblRicaricaCarta.Text = "Încărcați cardul";
                lblRichiediServizio.Text = "Solicitați serviciul";
            }
            else
            {
                lblAppName.Text = "Speak for me";
                lblRicaricaCarta.Text = "Load the card";
                lblRichiediServizio.Text = "Request service";
            }

            // If no nickname has been stored yet, the label shows an empty string.
            lblNickname.Text = CrossSettings.Current.GetValueOrDefault("nickname", "");

        }

        private void BackLastPage(object sender, EventArgs e)
        {
            // Replacing MainPage discards this page entirely, so there is no navigation stack to
            // pop back through.
            Application.Current.MainPage = new AccediUtentePage();
        }

        private async void SOS(object sender, EventArgs e)
        {
            // Both settings are written before the popup is pushed. OpenLinkBanner writes the same
            // "isMessage" key with false.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            // This chain has no zh, da or ro branches, so those devices get the English text here
            // even though their labels were localized.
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

            //mostro messaggio
            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);

            // Pushing a new popup here means the visibility and width changes that OpenLinkBanner
            // made on messaggiPopupPage do not carry over.
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
        }

        private void RicaricaCarta(object sender, EventArgs e)
        {
            // The tapped frame is drawn as selected (orange fill and border, white text) and the
            // other frame as unselected (white fill, grey border and text). The page is then
            // replaced at once.
            frameRicaricaCarta.BackgroundColor = Xamarin.Forms.Color.FromHex("ff7514");
            frameRicaricaCarta.BorderColor = Xamarin.Forms.Color.FromHex("ff7514");
            lblRicaricaCarta.TextColor = Xamarin.Forms.Color.White;

            frameRichiediServizio.BackgroundColor = Xamarin.Forms.Color.White;
            frameRichiediServizio.BorderColor = Xamarin.Forms.Color.FromHex("5f5f5f");
            lblRichiediServizio.TextColor = Xamarin.Forms.Color.FromHex("5f5f5f");

            Application.Current.MainPage = new CaricaCartaPage(); 
        }

        private async void RichiediServizio(object sender, EventArgs e)
        {
            // The selected styling is applied before the credit check. If the check fails, the
            // block after the popup puts both frames back to the unselected colours.
            frameRichiediServizio.BackgroundColor = Xamarin.Forms.Color.FromHex("ff7514");
            frameRichiediServizio.BorderColor = Xamarin.Forms.Color.FromHex("ff7514");
            lblRichiediServizio.TextColor = Xamarin.Forms.Color.White;

            frameRicaricaCarta.BackgroundColor = Xamarin.Forms.Color.White;
            frameRicaricaCarta.BorderColor = Xamarin.Forms.Color.FromHex("5f5f5f");
            lblRicaricaCarta.TextColor = Xamarin.Forms.Color.FromHex("5f5f5f");

            //controllo se ho credito disponibile
            var creditoCarta = CrossSettings.Current.GetValueOrDefault("creditoCarta", "");
            // The return value is not checked, so a failed parse counts as zero credit. The server
            // writes the credit with a "." decimal point, so it is read in the invariant culture.
            float.TryParse(creditoCarta, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float credito);

            // Worked examples: "2.00" parses to 2 and passes the check. "1.50" parses to 1.5 and
            // shows the popup. "1,50" fails to parse because NumberStyles.Float does not allow
            // group separators, so it counts as 0 and also shows the popup.
            if (credito < 2)
            {
                CrossSettings.Current.AddOrUpdateValue("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Non hai credito sufficiente";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "No tienes suficiente crédito";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous n'avez pas assez de crédit";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você não tem crédito suficiente";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "У вас недостаточно кредитов";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie haben nicht genug kredit";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "ليس لديك رصيد كافٍ";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "你沒有足夠的信用";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du har ikke nok kredit";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Nu aveți suficient credit";
                }
                else
                {
                    messaggio = "You do not have enough credit";
                }

                //mostro messaggio
                CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);

                // Once the push has been awaited, both frames and labels are reset to white and
                // grey, so the page looks as it did before the tap.
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                //imposto colore originale
                frameRichiediServizio.BackgroundColor = Xamarin.Forms.Color.White;
                frameRichiediServizio.BorderColor = Xamarin.Forms.Color.FromHex("5f5f5f");
                lblRichiediServizio.TextColor = Xamarin.Forms.Color.FromHex("5f5f5f");

                frameRicaricaCarta.BackgroundColor = Xamarin.Forms.Color.White;
                frameRicaricaCarta.BorderColor = Xamarin.Forms.Color.FromHex("5f5f5f");
                lblRicaricaCarta.TextColor = Xamarin.Forms.Color.FromHex("5f5f5f");
            }
            else
            {                
                // The colours are not reset here because the whole page is replaced.
                Application.Current.MainPage = new SelezionaRichiestaServizioPage();
            }
        }

        /// <summary>
        /// Reuses the messaggiPopupPage field. Each tap sets "isMessage" to false and configures
        /// the popup as a web view of the banner link, then pushes it.
        /// </summary>
        private async void OpenLinkBanner(object sender, EventArgs e)
        {
            //apro popup esterno
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);
            // The message label, the email entry, the card and password recovery panels, the send
            // button, the privacy web view and the accept button are all hidden, so only the web
            // view and the close label remain.
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
            // urlBanner is non-null only on Italian devices, which are also the only ones where
            // the constructor makes the banner visible.
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            // The close label is widened to 340 here, and because the instance is reused, it keeps
            // that width on later pushes.
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;
            // The same page object is pushed on every tap, so all of the settings above are
            // applied again each time before it appears.
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
    }
}
