/*
 * Builds the whole layout of the user sign-up page in code and keeps each control that later logic
 * reads or changes in a field of the class. The screen is a Grid with two layers: an orange
 * StackLayout holding the top bar, the heading, a scrolling form and a banner, and an
 * ActivityIndicator overlaid in the centre. Each form field pairs an orange label from
 * CreaLabelCampo with an input, and CreaFrameCampo wraps the pair in a white frame. The back
 * image, SOS image, terms label, send frame and banner image each get a TapGestureRecognizer whose
 * handler is another method of the class. Several controls start inactive: the SOS image is
 * disabled, the card frame and banner are hidden, the spinner is not running, and the sex and
 * language pickers have no items. All these fields stay null until InitializeComponent has run, so
 * it must run before anything touches them.
 */
using Xamarin.Forms;

namespace Evbera
{
    /// <summary>
    /// Pagina di iscrizione utente
    /// </summary>
    public partial class IscrizioneUtentePage : ContentPage
    {
        /// <summary>
        /// Indexpicker dei prefissi telefonici
        /// </summary>
        Picker piPrefisso;

        /// <summary>
        /// Indexpicker del sesso per i BES
        /// </summary>
        Picker piSesso;

        /// <summary>
        /// Indexpicker delle lingue per i BES
        /// </summary>
        Picker piLinguaMadre;

        /// <summary>
        /// View contenente il testo della carta
        /// </summary>
        View frameCarta;

        /// <summary>
        /// Label contenente il testo della carta
        /// </summary>
        Label lblCartaText;

        /// <summary>
        /// Label indicata come intestazione del contenuto della carta
        /// </summary>
        Label lblCarta;

        /// <summary>
        /// Label del testo  "Accetto clausole contrattuali"
        /// </summary>
        Label lblAccettoClausole;

        /// <summary>
        /// CCheck della checkbox di accetto clausole contrattuali
        /// </summary>
        Obnoro.CCheck.CCheck checkAccettoContratto;

        /// <summary>
        /// View contenente il pulsante "INVIA"
        /// </summary>
        Frame frameInvia;

        /// <summary>
        /// Label del pulsante "INVIA"
        /// </summary>
        Label lblInvia;

        /// <summary>
        /// Entry del nickname dell'account.
        /// </summary>
        Entry enNickname;

        /// <summary>
        /// Entry dell'email dell'account.
        /// </summary>
        Entry enEmail;

        /// <summary>
        /// Entry del numero di telefono dell'account.
        /// </summary>
        Entry enTelefono;

        /// <summary>
        /// Entry della password dell'account.
        /// </summary>
        Entry enPassword;

        /// <summary>
        /// Entry del codice fiscale dell'account.
        /// </summary>
        Entry enCodiceFiscale;

        /// <summary>
        /// Selettore della data di nascita dell'account.
        /// </summary>
        DatePicker dpDataNascita;

        /// <summary>
        /// Contenitore del banner pubblicitario.
        /// </summary>
        View slBanner;

        /// <summary>
        /// Immagine del banner pubblicitario.
        /// </summary>
        Image imgBanner;

        /// <summary>
        /// Immagine dell'Sos
        /// </summary>
        View imgSOS;

        /// <summary>
        /// Label del nome dell'applicazione
        /// </summary>
        Label lblAppName;

        /// <summary>
        /// Label di intestazione dell'iscrizione.
        /// </summary>
        Label lblIscrivitiUtente;

        /// <summary>
        /// Label del nickname.
        /// </summary>
        Label lblNickname;

        /// <summary>
        /// Label dell'email.
        /// </summary>
        Label lblEmail;

        /// <summary>
        /// Label della password.
        /// </summary>
        Label lblPassword;

        /// <summary>
        /// Label del telefono.
        /// </summary>
        Label lblTelefono;

        /// <summary>
        /// Label del codice fiscale.
        /// </summary>
        Label lblCodiceFiscale;

        /// <summary>
        /// Label della data di nascita.
        /// </summary>
        Label lblDataNascita;

        /// <summary>
        /// Label del sesso.
        /// </summary>
        Label lblSesso;

        /// <summary>
        /// Label della lingua madre.
        /// </summary>
        Label lblLinguaMadre;

        /// <summary>
        /// ActivityIndicator di caricamento per tutta la pagina.
        /// </summary>
        ActivityIndicator activityIndicator;

        /// <summary>
        /// Colore arancione dell'applicazione
        /// </summary>
        static readonly Color coloreArancio = Color.FromHex("#FF7514");

        /// <summary>
        /// Colore del testo dei campi di inserimento
        /// </summary>
        static readonly Color coloreTestoCampi = Color.FromHex("#5F5F5F");

        /// <summary>
        /// Prefissi telefonici selezionabili
        /// </summary>
        static readonly string[] prefissiTelefonici =
        {
            "+1", "+7", "+20", "+27", "+30", "+31", "+32", "+33", "+34", "+36",
            "+39", "+40", "+41", "+43", "+44", "+45", "+47", "+48", "+49", "+51",
            "+52", "+53", "+54", "+55", "+56", "+57", "+58", "+60", "+61", "+62",
            "+63", "+64", "+65", "+66", "+71", "+81", "+82", "+84", "+86", "+90",
            "+91", "+92", "+93", "+94", "+95", "+98", "+211", "+212", "+213", "+216",
            "+218", "+220", "+221", "+222", "+223", "+224", "+225", "+226", "+227", "+228",
            "+229", "+230", "+231", "+232", "+233", "+234", "+237", "+238", "+240", "+241",
            "+243", "+244", "+245", "+248", "+249", "+250", "+251", "+252", "+253", "+254",
            "+255", "+256", "+257", "+258", "+260", "+261", "+262", "+263", "+264", "+265",
            "+266", "+267", "+268", "+269", "+272", "+291", "+297", "+298", "+299", "+350",
            "+351", "+352", "+354", "+355", "+356", "+357", "+358", "+359", "+370", "+373",
            "+374", "+375", "+376", "+377", "+378", "+380", "+381", "+382", "+383", "+385",
            "+386", "+387", "+389", "+420", "+421", "+423", "+501", "+502", "+503", "+504",
            "+505", "+506", "+507", "+508", "+509", "+590", "+591", "+592", "+593", "+594",
            "+595", "+596", "+597", "+598", "+599", "+670", "+673", "+675", "+677", "+678",
            "+685", "+687", "+689", "+691", "+692", "+850", "+852", "+853", "+855", "+856",
            "+880", "+886", "+960", "+961", "+962", "+963", "+964", "+965", "+966", "+967",
            "+968", "+970", "+971", "+972", "+973", "+974", "+975", "+976", "+977", "+993",
            "+994", "+995", "+996", "+998", "+1242", "+1246", "+1264", "+1268", "+1284", "+1345",
            "+1441", "+1649", "+1664", "+1721", "+1758", "+1767", "+1784", "+1809", "+1868", "+1869",
            "+1876", "+3906"
        };

        /// <summary>
        /// Costruisce l'interfaccia della pagina.
        /// </summary>
        void InitializeComponent()
        {
            //barra superiore
            var imgIndietro = new Image { Source = "back.png", BackgroundColor = Color.Transparent, WidthRequest = 50 };
            var tapIndietro = new TapGestureRecognizer();
            tapIndietro.Tapped += BackLastPage;
            imgIndietro.GestureRecognizers.Add(tapIndietro);

            imgSOS = new Image { Source = "icona_barra.png", WidthRequest = 40, IsEnabled = false, BackgroundColor = Color.Transparent };
            var tapSOS = new TapGestureRecognizer();
            tapSOS.Tapped += SOS;
            imgSOS.GestureRecognizers.Add(tapSOS);

            lblAppName = new Label
            {
                Text = "Parla per me",
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 21,
                TextColor = coloreArancio,
                Margin = new Thickness(0, 0, 0, 0)
            };

            var barraSuperiore = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = Color.White,
                Children = { imgIndietro, imgSOS, lblAppName }
            };

            //intestazione
            lblIscrivitiUtente = new Label
            {
                Text = "Iscriviti come Utente",
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                TextColor = Color.White
            };

            var frameIntestazione = new Frame
            {
                BorderColor = Color.Transparent,
                BackgroundColor = Color.Transparent,
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        new Image { Source = "omino_bianco.png", WidthRequest = 50, BackgroundColor = Color.Transparent, HorizontalOptions = LayoutOptions.CenterAndExpand },
                        lblIscrivitiUtente
                    }
                }
            };

            //campi del modulo
            lblCodiceFiscale = CreaLabelCampo("Codice fiscale");
            enCodiceFiscale = new Entry { TextColor = coloreTestoCampi, Margin = new Thickness(0, -15, 0, 0) };

            lblNickname = CreaLabelCampo("Nickname");
            enNickname = new Entry { TextColor = coloreTestoCampi, Margin = new Thickness(0, -15, 0, 0) };

            lblEmail = CreaLabelCampo("Email");
            enEmail = new Entry { TextColor = coloreTestoCampi, Margin = new Thickness(0, -15, 0, 0), Keyboard = Keyboard.Email };

            lblPassword = CreaLabelCampo("Password");
            enPassword = new Entry { TextColor = coloreTestoCampi, Margin = new Thickness(0, -15, 0, 0), IsPassword = true };

            lblTelefono = CreaLabelCampo("Telefono");
            piPrefisso = new Picker { TextColor = coloreTestoCampi, WidthRequest = 60, Margin = new Thickness(0, -15, 0, 0) };
            foreach (string prefisso in prefissiTelefonici)
                piPrefisso.Items.Add(prefisso);
            piPrefisso.SelectedIndex = 0;
            enTelefono = new Entry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = coloreTestoCampi,
                Margin = new Thickness(0, -15, 0, 0),
                Keyboard = Keyboard.Telephone
            };
            var slTelefono = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { piPrefisso, enTelefono }
            };

            lblDataNascita = CreaLabelCampo("Nato il");
            dpDataNascita = new DatePicker { TextColor = coloreTestoCampi, Margin = new Thickness(0, -15, 0, 0), Format = "dd/MM/yyyy" };

            lblSesso = CreaLabelCampo("Sesso");
            piSesso = new Picker { TextColor = coloreTestoCampi, Margin = new Thickness(0, -15, 0, 0) };

            lblLinguaMadre = CreaLabelCampo("Lingua Madre");
            piLinguaMadre = new Picker { TextColor = coloreTestoCampi, Margin = new Thickness(0, -15, 0, 0) };

            //carta
            lblCartaText = CreaLabelCampo("La tua Carta");
            lblCarta = new Label { FontSize = 16, Margin = new Thickness(0, 0, 0, 0), TextColor = Color.Black };
            frameCarta = CreaFrameCampo(lblCartaText, lblCarta);
            frameCarta.IsVisible = false;

            //accettazione clausole
            lblAccettoClausole = new Label
            {
                Text = "Accetto clausole contrattuali",
                FontSize = 14,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            var tapClausole = new TapGestureRecognizer();
            tapClausole.Tapped += ShowPopupCondizioniServizio;
            lblAccettoClausole.GestureRecognizers.Add(tapClausole);

            checkAccettoContratto = new Obnoro.CCheck.CCheck { WidthRequest = 23, HeightRequest = 23 };
            checkAccettoContratto.SetValue(Obnoro.CCheck.CCheck.BackcolorProperty, Color.White);
            checkAccettoContratto.SetValue(Obnoro.CCheck.CCheck.CheckColorProperty, Color.Blue);
            checkAccettoContratto.SetValue(Obnoro.CCheck.CCheck.CheckedProperty, false);
            checkAccettoContratto.VerticalOptions = LayoutOptions.Center;

            var slClausole = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 10, 20, 0),
                Children = { lblAccettoClausole, checkAccettoContratto }
            };

            //pulsante invia
            lblInvia = new Label
            {
                Text = "INVIA",
                FontSize = 20,
                Margin = new Thickness(0, -2, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White
            };
            frameInvia = new Frame
            {
                CornerRadius = 5,
                BorderColor = Color.White,
                BackgroundColor = coloreArancio,
                Margin = new Thickness(20, 20, 20, 0),
                HeightRequest = 20,
                Content = new StackLayout { Orientation = StackOrientation.Vertical, Children = { lblInvia } }
            };
            var tapInvia = new TapGestureRecognizer();
            tapInvia.Tapped += IscrizioneUtente;
            frameInvia.GestureRecognizers.Add(tapInvia);

            var scrollModulo = new ScrollView
            {
                Orientation = ScrollOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 20),
                Content = new StackLayout
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        CreaFrameCampo(lblCodiceFiscale, enCodiceFiscale),
                        CreaFrameCampo(lblNickname, enNickname),
                        CreaFrameCampo(lblEmail, enEmail),
                        CreaFrameCampo(lblPassword, enPassword),
                        CreaFrameCampo(lblTelefono, slTelefono),
                        CreaFrameCampo(lblDataNascita, dpDataNascita),
                        CreaFrameCampo(lblSesso, piSesso),
                        CreaFrameCampo(lblLinguaMadre, piLinguaMadre),
                        frameCarta,
                        slClausole,
                        frameInvia
                    }
                }
            };

            //banner pubblicitario
            imgBanner = new Image { BackgroundColor = Color.Transparent };
            var tapBanner = new TapGestureRecognizer();
            tapBanner.Tapped += OpenLinkBanner;
            imgBanner.GestureRecognizers.Add(tapBanner);

            slBanner = new StackLayout
            {
                WidthRequest = 320,
                HeightRequest = 56,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = Color.White,
                IsVisible = false,
                Children = { imgBanner }
            };

            activityIndicator = new ActivityIndicator
            {
                IsRunning = false,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };

            Content = new Grid
            {
                Children =
                {
                    new StackLayout
                    {
                        BackgroundColor = coloreArancio,
                        Children = { barraSuperiore, frameIntestazione, scrollModulo, slBanner }
                    },
                    activityIndicator
                }
            };
        }

        /// <summary>
        /// Crea la label arancione di intestazione di un campo
        /// </summary>
        /// <param name="testo">Testo della label</param>
        /// <returns>La label del campo</returns>
        static Label CreaLabelCampo(string testo)
        {
            // Each call returns a new Label, so every field gets its own heading that can live in
            // just one frame. The negative top margin of -5 pulls the label up inside its frame.
            // The inputs built in InitializeComponent use a -15 top margin so they sit close under
            // this label.
            return new Label { Text = testo, FontSize = 16, Margin = new Thickness(0, -5, 0, 0), TextColor = coloreArancio };
        }

        /// <summary>
        /// Crea il riquadro bianco che contiene un campo del modulo
        /// </summary>
        /// <param name="contenuto">View da inserire nel riquadro</param>
        /// <returns>Il riquadro del campo</returns>
        static Frame CreaFrameCampo(params View[] contenuto)
        {
            // The views are stacked top to bottom in the order they are passed. For example,
            // (lblTelefono, slTelefono) puts the "Telefono" heading above the row that holds the
            // prefix picker and the number entry. With no arguments the frame holds an empty
            // stack.
            var stack = new StackLayout { Orientation = StackOrientation.Vertical };
            // The same View instances are added, not copies. That is why frameCarta, built from
            // lblCartaText and lblCarta, still shows whatever later code writes into lblCarta.
            foreach (View view in contenuto)
                stack.Children.Add(view);

            // Every field frame asks for a height of 45 whatever it contains. It has a margin of
            // 20 on each side and 10 above, which spaces the fields in the form. The caller gets
            // the frame itself back, which lets InitializeComponent hide frameCarta by setting
            // IsVisible on the returned frame.
            return new Frame
            {
                CornerRadius = 5,
                BorderColor = Color.White,
                BackgroundColor = Color.White,
                Margin = new Thickness(20, 10, 20, 0),
                HeightRequest = 45,
                Content = stack
            };
        }
    }
}
