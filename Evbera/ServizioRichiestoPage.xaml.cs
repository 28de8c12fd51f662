/*
 * Builds a read-only summary of the interpreter service request the user has set up, with labels
 * chosen by the device's two-letter language code and values read from persisted app settings. The
 * constructor does all the work once: it sets label text, reads the saved nickname, languages,
 * gender, phone and recording choice, and maps the stored service-type key to a localized title.
 * One popup instance held in a field is shared by the tablet resize handler, which sizes its web
 * views, and the banner tap handler, which configures and pushes it. The SOS handler instead
 * stores a localized message in settings and pushes a new popup.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Extensions;
using Plugin.Settings;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ServizioRichiestoPage : ContentPage
    {
        /// <summary>
        /// linguaDevice is fixed in the constructor and reused by SOS, so a culture change while
        /// the page is alive is not picked up; urlBanner is assigned only in the Italian branch and
        /// stays null otherwise; messaggio is filled only by SOS, just before it is written to
        /// settings.
        /// </summary>
        string linguaDevice, messaggio, urlBanner;
        /// <summary>
        /// Created once per page so the resize handler and the banner handler work on the same
        /// popup object; SOS does not use this instance.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;

        /// <summary>
        /// All state is set here in one pass: labels first, then saved values, then the service
        /// title, and finally the tablet-only resize subscription.
        /// </summary>
        public ServizioRichiestoPage()
        {
            // Must run before any lbl*, img* or sl* element is touched, because the named XAML
            // elements are only assigned by this call.
            InitializeComponent();

            // Created before the SizeChanged subscription at the end of the constructor, so
            // OnSizeChanged never sees a null popup.
            messaggiPopupPage = new MessaggiPopupPage();

            // Lowercase two-letter code such as "it" or "es"; every branch below uses ordinal
            // string Equals against these lowercase codes.
            linguaDevice = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // traduco le Label mancanti

            if (linguaDevice.Equals("it"))
            {
                // Italian changes no label text; it is the only branch that sets the banner image,
                // gives urlBanner a value and makes the banner visible.
                imgBanner.Source = "pub.png"; urlBanner = "https://interpreti.example/lavora-con-noi/interprete-on-line/"; slBanner.IsVisible = true;
            }
            else if (linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";
                lblRichiestaServizio.Text = "Solicitud de servicio";
                lblLinguaRichiestaText.Text = "Idioma requerido";
                lblSettore.Text = "Sector";
                lblGenereInterpreteText.Text = "Género del intérprete";
                lblTelefonoText.Text = "Teléfono";
                lblRegistrazione.Text = "Registro";
                lblInterpreteInLinea.Text = "Intérprete en línea";
                lblAccettaChiamata.Text = "Acepte la llamada telefónica para hablar con el intérprete";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
                lblRichiestaServizio.Text = "Demande de service";
                lblLinguaRichiestaText.Text = "Langue requise";
                lblSettore.Text = "Secteur";
                lblGenereInterpreteText.Text = "Genre de l'interprète";
                lblTelefonoText.Text = "Téléphone";
                lblRegistrazione.Text = "Enregistrement";
                lblInterpreteInLinea.Text = "Interprète en ligne";
                lblAccettaChiamata.Text = "Accepter l'appel téléphonique pour parler avec l'interprète";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
                lblRichiestaServizio.Text = "Pedido de serviço";
                lblLinguaRichiestaText.Text = "Idioma requerido";
                lblSettore.Text = "Setor";
                lblGenereInterpreteText.Text = "Gênero do intérprete";
                lblTelefonoText.Text = "Telefone";
                lblRegistrazione.Text = "Gravação";
                lblInterpreteInLinea.Text = "Intérprete online";
                lblAccettaChiamata.Text = "Aceite o telefonema para falar com o intérprete";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня"; lblRichiestaServizio.Text = "Запрос услуги"; lblLinguaRichiestaText.Text = "востребованный язык"; lblSettore.Text = "сектор"; lblGenereInterpreteText.Text = "пол интерпретатора"; lblTelefonoText.Text = "телефон"; lblRegistrazione.Text = "регистрация"; lblInterpreteInLinea.Text = "Переводчик онлайн"; lblAccettaChiamata.Text = "Принять вызов чтобы поговорить с переводчиком";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich"; lblRichiestaServizio.Text = "Serviceanfrage"; lblLinguaRichiestaText.Text = "Sprache angefordert"; lblSettore.Text = "Sektor"; lblGenereInterpreteText.Text = "Gender-dolmetscher"; lblTelefonoText.Text = "Telefon"; lblRegistrazione.Text = "Anmeldung"; lblInterpreteInLinea.Text = "Dolmetscher online"; lblAccettaChiamata.Text = "Akzeptieren sie den anruf, um mit dem dolmetscher zu sprechen";
            }
            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي"; lblRichiestaServizio.Text = "طلب الخدمة"; lblLinguaRichiestaText.Text = "اللغة المطلوبة"; lblSettore.Text = "قطاع"; lblGenereInterpreteText.Text = "مترجم الجنس"; lblTelefonoText.Text = "هاتف"; lblRegistrazione.Text = "تسجيل"; lblInterpreteInLinea.Text = "مترجم على الانترنت"; lblAccettaChiamata.Text = "اقبل المكالمة للتحدث مع المترجم";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话"; lblRichiestaServizio.Text = "服務請求"; lblLinguaRichiestaText.Text = "所需語言"; lblSettore.Text = "扇形"; lblGenereInterpreteText.Text = "翻译类型"; lblTelefonoText.Text = "电话"; lblRegistrazione.Text = "注册"; lblInterpreteInLinea.Text = "在線翻譯"; lblAccettaChiamata.Text = "接受電話與口譯員交談";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig"; lblRichiestaServizio.Text = "Serviceanmodning"; lblLinguaRichiestaText.Text = "Sprog kræves"; lblSettore.Text = "Sektor"; lblGenereInterpreteText.Text = "Hvilken form for tolk"; lblTelefonoText.Text = "Telefon"; lblRegistrazione.Text = "Indspilning"; lblInterpreteInLinea.Text = "Tolk online"; lblAccettaChiamata.Text = "Accepter telefonopkaldet for at tale med tolken";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine"; lblRichiestaServizio.Text = "Cerere de servicii"; lblLinguaRichiestaText.Text = "Limba necesară"; lblSettore.Text = "Sector"; lblGenereInterpreteText.Text = "Genul interpretului"; lblTelefonoText.Text = "Telefon"; lblRegistrazione.Text = "Înregistrare"; lblInterpreteInLinea.Text = "Interpret online"; lblAccettaChiamata.Text = "Acceptați apelul telefonic pentru a vorbi cu interpretul";
            }
            else if (!linguaDevice.Equals("it"))
            {
                // Reached by every code not matched above, so English and any unlisted language,
                // for example "ja", get these English labels.
                lblAppName.Text = "Speak for me";
                lblRichiestaServizio.Text = "Service request";
                lblLinguaRichiestaText.Text = "Language required";
                lblSettore.Text = "Sector";
                lblGenereInterpreteText.Text = "Interpreter’s genre";
                lblTelefonoText.Text = "Phone number";
                lblRegistrazione.Text = "Recording";
                lblInterpreteInLinea.Text = "Interpreter online";
                lblAccettaChiamata.Text = "Accept the phone call to speak with the interpreter";
            }

            // Each key falls back to an empty string when it was never saved, so the Equals checks
            // below never get null from these reads.
            var nickname = CrossSettings.Current.GetValueOrDefault("nickname", "");
            var linguaRichiesta = CrossSettings.Current.GetValueOrDefault("linguaRichiesta", "");
            var linguaSettoriale = CrossSettings.Current.GetValueOrDefault("linguaSettoriale", "");
            var genereInterprete = CrossSettings.Current.GetValueOrDefault("genereInterprete", "");
            var prefisso = CrossSettings.Current.GetValueOrDefault("prefisso", "");
            var telefono = CrossSettings.Current.GetValueOrDefault("telefono", "");
            var richiestaRegistrazione = CrossSettings.Current.GetValueOrDefault("richiestaRegistrazione", "");

            // "M" and "F" become words only for es, ru, de, ar and zh; every other language,
            // Italian and French included, shows the letter itself. Any other stored value,
            // including the empty default, shows "--".
            if (genereInterprete.Equals("M"))
            {
                if (linguaDevice.Equals("es"))
                {
                    genereInterprete = "Masculino";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    genereInterprete = "Мужской";
                }
                else if (linguaDevice.Equals("de"))
                {
                    genereInterprete = "Männlich";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    genereInterprete = "الذكر";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    genereInterprete = "男性";
                }
                else
                {
                    genereInterprete = "M";
                }
            }
            else if (genereInterprete.Equals("F"))
            {
                if (linguaDevice.Equals("es"))
                {
                    genereInterprete = "Hembra";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    genereInterprete = "Женский";
                }
                else if (linguaDevice.Equals("de"))
                {
                    genereInterprete = "Weiblich";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    genereInterprete = "أنثى";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    genereInterprete = "女性";
                }
                else
                {
                    genereInterprete = "F";
                }
            }
            else
            {
                genereInterprete = "--";
            }

            // The nickname and both language values are shown exactly as stored, without
            // translation.
            lblNickname.Text = nickname;
            lblLinguaRichiesta.Text = linguaRichiesta;
            lblLinguaSettoriale.Text = linguaSettoriale;
            lblGenereInterprete.Text = genereInterprete;
            // Prefix and number are joined with no separator: "+39" and "0123456" give
            // "+390123456". If neither was saved, the label is empty.
            lblTelefono.Text = prefisso + telefono;

            // Only the exact lowercase "si" counts as enabled; a missing key ("") or any other
            // text, such as "Si", shows the inactive icon.
            if (richiestaRegistrazione.Equals("si"))
            {
                imgRegistrazione.Source = "registrazione_attiva.png";
            }
            else
            {
                imgRegistrazione.Source = "registrazione_non_attiva.png";
            }

            // The stored keys are the Italian service names. A value that matches none of the
            // three cases, including the empty default, leaves lblTipoServizio with its XAML text.
            var tipoServizio = CrossSettings.Current.GetValueOrDefault("tipoServizio", "");
            switch (tipoServizio)
            {
                // Each case repeats the language chain used for the labels. Adding a language
                // means changing all three cases as well as the label chain and the SOS message
                // chain.
                case "Parla per me":
                    if (linguaDevice.Equals("it"))
                    {
                        lblTipoServizio.Text = "Parla per me";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        lblTipoServizio.Text = "Habla por mi";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        lblTipoServizio.Text = "Parle pour moi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        lblTipoServizio.Text = "Falar para mim";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblTipoServizio.Text = "Говори за меня";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblTipoServizio.Text = "Sprich für mich";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblTipoServizio.Text = "تكلم معي";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblTipoServizio.Text = "替我说话";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblTipoServizio.Text = "Tal for mig";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblTipoServizio.Text = "Vorbește pentru mine";
                    }
                    else
                    {
                        lblTipoServizio.Text = "Speak for me";
                    }
                    break;
                // The same chain as above; only the localized strings differ, and the English
                // fallback is "Speak with me".
                case "Parla con me":
                    if (linguaDevice.Equals("it"))
                    {
                        lblTipoServizio.Text = "Parla con me";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        lblTipoServizio.Text = "Hablame";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        lblTipoServizio.Text = "Parle avec moi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        lblTipoServizio.Text = "Fale comigo";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblTipoServizio.Text = "Поговори со мной";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblTipoServizio.Text = "Sprich mit mir";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblTipoServizio.Text = "تحدث معي";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblTipoServizio.Text = "跟我说话";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblTipoServizio.Text = "Tal med mig";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblTipoServizio.Text = "Vorbește cu mine";
                    }
                    else
                    {
                        lblTipoServizio.Text = "Speak with me";
                    }
                    break;
                // The same chain once more, with "Translate for me" as the English fallback.
                case "Traduci per me":
                    if (linguaDevice.Equals("it"))
                    {
                        lblTipoServizio.Text = "Traduci per me";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        lblTipoServizio.Text = "Traducir para mi";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        lblTipoServizio.Text = "Traduire pour moi";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        lblTipoServizio.Text = "Traduzir para mim";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        lblTipoServizio.Text = "Перевести для меня";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        lblTipoServizio.Text = "Übersetzen sie für mich";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        lblTipoServizio.Text = "ترجمة لي";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        lblTipoServizio.Text = "替我翻译";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        lblTipoServizio.Text = "Oversæt for mig";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        lblTipoServizio.Text = "Traduceți pentru mine";
                    }
                    else
                    {
                        lblTipoServizio.Text = "Translate for me";
                    }
                    break;
            }

            // The handler is attached only on tablets, so on phones the shared popup's web views
            // keep whatever heights the popup itself gives them.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                this.SizeChanged += this.OnSizeChanged;
            }
        }

        /// <summary>
        /// Runs on every resize of the page. A height greater than the width picks the portrait
        /// value; a square or wider page picks the landscape value. Both web views get the same
        /// height, and only the field popup is resized, never the popups SOS creates.
        /// </summary>
        void OnSizeChanged(object sender, EventArgs e)
        {
            int heightRequestPopup = this.Height > this.Width ? Utils.heightRequestPopupPortrait : Utils.heightRequestPopupLandscape;

            messaggiPopupPage.GetWvPrivacyCondizioniServizio.HeightRequest = heightRequestPopup;
            messaggiPopupPage.GetWvPaypal.HeightRequest = heightRequestPopup;
        }

        async void SOS(object sender, System.EventArgs e)
        {
            // Written before the popup is pushed. OpenLinkBanner writes false to the same key, so
            // the stored value reflects whichever handler ran last.
            CrossSettings.Current.AddOrUpdateValue("isMessage", true);

            // This chain has no Danish or Romanian entry, so those languages, unlike the page
            // labels, fall through to the English text.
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

            // The text reaches the popup through settings under "messaggio". A new popup is pushed
            // on each tap, so the shared instance configured for the banner is left unchanged.
            CrossSettings.Current.AddOrUpdateValue("messaggio", messaggio);
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
        }

        void Parla(object sender, System.EventArgs e)
        {
        }

        //metodo per le gesture sul banner
		async void OpenLinkBanner (object sender, EventArgs e)
		{
			// Reconfigures the shared popup to show the banner link. The message label, email
			// entry, recovery sections, send and accept buttons and privacy view are hidden, the
			// second web view is shown, and the close label is widened to 340. Because the same
			// instance is reused, these settings stay in place for later taps.
			CrossSettings.Current.AddOrUpdateValue("isMessage", false);
			messaggiPopupPage.GetLblMessaggio.IsVisible = false;
			// urlBanner is assigned only in the constructor's Italian branch; for any other
			// language it is still null when this line runs.
			messaggiPopupPage.GetWvPaypal.Source = urlBanner;
			messaggiPopupPage.GetWvPaypal.IsVisible = true;
			messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
			messaggiPopupPage.GetEnEmail.IsVisible = false;
			messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
			messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
			messaggiPopupPage.GetBtnInvia.IsVisible = false;
			messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
			messaggiPopupPage.GetBtnAccetto.IsVisible = false;
			// Pushes the field instance, so on tablets its web views already carry the heights
			// last set by OnSizeChanged.
			await Navigation.PushPopupAsync(messaggiPopupPage);
		}
	}
}
