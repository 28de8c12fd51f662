using System;
using Xamarin.Forms;
using System.IO;
using System.Collections.Generic;
using Evbera.ViewModels;
using Evbera.Clases;
using Rg.Plugins.Popup.Extensions;
using static Evbera.Clases.Global;
using Evbera.Modelli;
using System.Collections.ObjectModel;
using Evbera.Repository;

namespace Evbera
{
    /// <summary>
    /// Pagina di iscrizione utente
    /// </summary>
    public partial class IscrizioneUtentePage : ContentPage
    {
        /// <summary>
        /// Imposta solamente la view pre-istanza.
        /// </summary>
        public IscrizioneUtentePage()
        {
            // Builds the whole view in code. Every field is created here and must exist before any
            // handler runs.
            InitializeComponent();
        }

        /// <summary>
        /// Se l'iscrizione ha avuto successo
        /// </summary>
        bool iscrizione_fatta;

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
        View frameInvia;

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
        View imgBanner;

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
            // The negative top margin pulls the label up towards the top edge of its white frame.
            return new Label { Text = testo, FontSize = 16, Margin = new Thickness(0, -5, 0, 0), TextColor = coloreArancio };
        }

        /// <summary>
        /// Crea il riquadro bianco che contiene un campo del modulo
        /// </summary>
        /// <param name="contenuto">View da inserire nel riquadro</param>
        /// <returns>Il riquadro del campo</returns>
        static Frame CreaFrameCampo(params View[] contenuto)
        {
            // The views are stacked top to bottom in the order they are passed, so a field's label
            // goes first and its input after it.
            var stack = new StackLayout { Orientation = StackOrientation.Vertical };
            foreach (View view in contenuto)
                stack.Children.Add(view);

            // A fixed height of 45 is set for each field frame, together with the negative top
            // margins of the labels and inputs.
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

        /// <summary>
        /// Apre il pop up condizioni di servizio
        /// </summary>
        /// <param name="sender">Oggetto del sistema</param>
        /// <param name="e">Agomenti del sistema</param>
        void ShowPopupCondizioniServizio(object sender, EventArgs e)
        {
            //apre il pop up delle condizioni di servizio
            Navigation.PushPopupAsync(new PrivacyPopup("https://app-site.example/condizioni-service/"));
        }

        /// <summary>
        /// Torna alla pagina precedente
        /// </summary>
        /// <param name="sender">Oggetto del sistema</param>
        /// <param name="e">Agomenti del sistema</param>
        async void BackLastPage(object sender, EventArgs e)
        {
            //torna alla pagina precedente
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Iscrive l'utente all'applicazione
        /// </summary>
        /// <param name="sender">Oggetto del sistema</param>
        /// <param name="e">Agomenti del sistema</param>
        async void IscrizioneUtente(object sender, EventArgs e)
        {
            // The indicator doubles as a busy flag, so taps on INVIA while a sign-up is already
            // running are ignored.
            if (activityIndicator.IsRunning == false)
            {
                // Only null or empty text fails this check, so whitespace-only values pass. The
                // tax code, phone and pickers are not required here.
                if ((enNickname.Text == null || enNickname.Text == "") || (enEmail.Text == null || enEmail.Text == "")|| (enPassword.Text == null || enPassword.Text == ""))
                {
                    await DisplayAlert("Attento", "Compila tutti i campi", "Ok");
                }
                else
                {
                    // The terms must be accepted before any data is built or sent.
                    if (checkAccettoContratto.Checked == false)
                    {
                        await DisplayAlert("Attento", "Accetta le clausole del contratto.", "Ok");
                    }
                    else
                    {
                        // Set before any await, so a second tap arriving during the request
                        // already sees the page as busy.
                        activityIndicator.IsRunning = true;

                        NuovoUtente nuovo = new NuovoUtente();
                        var utente = new UtenteParlaApp() //Utilizza la stessa struct del logopedista con la funzione "utente = true"
                        {
                            Utente = true,
                            Nickname = enNickname.Text,
                            Email = enEmail.Text,
                            Password = enPassword.Text,
                            Cartadidentita = "",
                            Dataiscrizione = DateTime.Now
                        };

                        List<SchedaBattutaGruppi> schede = new List<SchedaBattutaGruppi>();
                        ObservableCollection<ModelCard> categorie = new ObservableCollection<ModelCard>();
                        ObservableCollection<CategoriaAlunno> categoriasel = new ObservableCollection<CategoriaAlunno>();

                        // Index 0 of the sex and language pickers counts as "not chosen", so the
                        // BES set of boards needs a real choice in both and a non-empty phone. If
                        // any of the three is missing, the standard defaults are used instead.
                        if ((piSesso.SelectedIndex > 0) && (piLinguaMadre.SelectedIndex > 0) && (String.IsNullOrEmpty(enTelefono.Text) == false))
                        {
                            //utente Bes
                            SchedaBattutaGruppi scheda = new SchedaBattutaGruppi() { Gruppo = "Tipologia", SchedaBattute = new List<SchedaBattuta> { new SchedaBattuta() { Icona = "homer_references.png", KeyWord = "BES" } } };
                            SchedaBattutaGruppi casa = new SchedaBattutaGruppi() { Gruppo = "Ubicazione", SchedaBattute = new List<SchedaBattuta> { new SchedaBattuta() { Icona = "casa.png", KeyWord = "Casa" } } };
                            SchedaBattutaGruppi salute = new SchedaBattutaGruppi() { Gruppo = "Bisogni", SchedaBattute = new List<SchedaBattuta> { new SchedaBattuta() { Icona = "benessere.png", KeyWord = "Salute" } } };
                            schede.Add(scheda);
                            schede.Add(casa);                           
                            schede.Add(salute);


                            // The three default cards differ only in name and icon. All of them
                            // share ElementId 5 and are personal, visible and active.
                            ModelCard Di = new ModelCard();
                            Di.ElementId = 5;
                            Di.Name = "Salute";
                            // The image source prints as "File: <path>", and stripping that prefix
                            // leaves just the file path. Picture and PictureId each build their
                            // own ICOImage from the same name and background list.
                            Di.Picture = new ICOImage().GetPermutedImage("benessere", listaIconeSfondoStandard, listaIconeSfondoStandard).Source.ToString().Replace("File: ", "");
                            Di.PictureId = new ICOImage().GetPermutedImage("benessere", listaIconeSfondoStandard, listaIconeSfondoStandard).parladaId;
                            Di.IsVisible = true;
                            Di.IsActive = true;
                            Di.TempVoid = false;
                            Di.EseguaAzione = CardManager.ConstAction.Questo;
                            Di.TipoNuova = TipoNuovaIcona.Personale;
                            Di.SpostaBar = false;
                            Di.IsMusic = false;
                            Di.SpostaSchedaBattuta = false;
                            Di.ForzaCategoria = 0;
                            Di.Descrizione = "";

                            ModelCard DI = new ModelCard();
                            DI.ElementId = 5;
                            DI.Name = "Casa";
                            DI.Picture = new ICOImage().GetPermutedImage("casa", listaIconeSfondoStandard, listaIconeSfondoStandard).Source.ToString().Replace("File: ", "");
                            DI.PictureId = new ICOImage().GetPermutedImage("casa", listaIconeSfondoStandard, listaIconeSfondoStandard).parladaId;
                            DI.IsVisible = true;
                            DI.IsActive = true;
                            DI.TempVoid = false;
                            DI.EseguaAzione = CardManager.ConstAction.Questo;
                            DI.TipoNuova = TipoNuovaIcona.Personale;
                            DI.SpostaBar = false;
                            DI.IsMusic = false;
                            DI.SpostaSchedaBattuta = false;
                            DI.ForzaCategoria = 0;
                            DI.Descrizione = "";

                            ModelCard DIS = new ModelCard();
                            DIS.ElementId = 5;
                            DIS.Name = "BES";
                            DIS.Picture = new ICOImage().GetPermutedImage("homer_references", listaIconeSfondoStandard, listaIconeSfondoStandard).Source.ToString().Replace("File: ", "");
                            DIS.PictureId = new ICOImage().GetPermutedImage("homer_references", listaIconeSfondoStandard, listaIconeSfondoStandard).parladaId;
                            DIS.IsVisible = true;
                            DIS.IsActive = true;
                            DIS.TempVoid = false;
                            DIS.EseguaAzione = CardManager.ConstAction.Questo;
                            DIS.TipoNuova = TipoNuovaIcona.Personale;
                            DIS.SpostaBar = false;
                            DIS.IsMusic = false;
                            DIS.SpostaSchedaBattuta = false;
                            DIS.ForzaCategoria = 0;
                            DIS.Descrizione = "";

                            categorie.Add(Di);
                            categorie.Add(DI);
                            categorie.Add(DIS);

                            // These category names must match the card names above ("Salute",
                            // "Casa", "BES"), so each card has a matching selectable category.
                            CategoriaAlunno catSalute = new CategoriaAlunno()
                            {
                                nome = "Salute"
                            };

                            CategoriaAlunno catCasa = new CategoriaAlunno()
                            {
                                nome = "Casa"
                            };

                            CategoriaAlunno catBES = new CategoriaAlunno()
                            {
                                nome = "BES"
                            };

                            categoriasel.Add(catSalute);
                            categoriasel.Add(catCasa);
                            categoriasel.Add(catBES);

                            // In this branch the account fields hold other data: Cognome keeps the
                            // phone number, Nome the dial prefix, Username the sex, and Comune and
                            // Provincia both the mother tongue. Anything reading these fields back
                            // must expect that.
                            utente.Cognome = enTelefono.Text;
                            utente.Nome = piPrefisso.Items[piPrefisso.SelectedIndex];
                            utente.Indirizzo = "0";
                            utente.Username = piSesso.Items[piSesso.SelectedIndex];
                            utente.Comune = piLinguaMadre.Items[piLinguaMadre.SelectedIndex];
                            utente.Provincia = piLinguaMadre.Items[piLinguaMadre.SelectedIndex];
                            // The date is rebuilt from year, month and day only, so no time of day
                            // is stored with it.
                            utente.DataNascita = new DateTime(dpDataNascita.Date.Year, dpDataNascita.Date.Month, dpDataNascita.Date.Day);
                            // Ids are given in insertion order. Up to five cards get 0, 1, 2, 3,
                            // 4, and later ones skip 5 and go on at 6, 7 and so on. With the three
                            // cards built here, the ids are always 0, 1 and 2.
                            int cont = 0;
                            foreach (ModelCard mod in categorie)
                            {
                                if (cont < 5)
                                {
                                    mod.Id = cont++;
                                }
                                else
                                {
                                    mod.Id = ++cont;
                                }

                                // The scale of every card is measured against the first board
                                // group, the "Tipologia" one, counting its entries minus its
                                // starting position.
                                mod.ScaleBorder = GetScaleValue(mod.Scala, (schede[0].SchedaBattute.Count - schede[0].PosizioneIniziale));
                            }
                        }
                        else
                        {
                            // These are the generated defaults for a standard user. Here Cognome
                            // keeps the tax code and Indirizzo the phone, while the BES-only
                            // fields are left empty.
                            schede = BILDShUtility.GeneraSchedeNuoviUtentiTablet();
                            categorie = BILDShUtility.GeneraCategorieBildShNuovoUtente();
                            categoriasel = BILDShUtility.GeneraCategorieAlunnoBild();
                            utente.Cognome = enCodiceFiscale.Text;
                            utente.Indirizzo = enTelefono.Text;
                            utente.Nome = "";
                            utente.Username = "";
                            utente.Comune = "";
                            utente.Provincia = "";
                            utente.DataNascita = new DateTime(dpDataNascita.Date.Year, dpDataNascita.Date.Month, dpDataNascita.Date.Day);
                        }

                        try
                        {
                            // A positive id means the account was created. Zero or less is
                            // reported to the user as an account already registered.
                            int idutente = await nuovo.InserimentoUtenteAsync(utente, categorie, schede, categoriasel, settingsMasterPin.Dispositivo);
                            if (idutente > 0)
                            {
                                // The login state is saved before the code is registered. A
                                // failure in the next step is only shown as an alert, and the
                                // intro still opens with the user logged in.
                                settingsMasterPin.IdLogUtente = idutente;
                                settingsMasterPin.NickUtente = enNickname.Text;
                                settingsMasterPin.EmailUtente = enEmail.Text;
                                settingsMasterPin.PasswordUtente = enPassword.Text;
                                settingsMasterPin.LogUtente = true;
                                iscrizione_fatta = true;
                                // The two-letter code depends only on the sex picker, whichever
                                // branch built the account.
                                bool salvato = await nuovo.SaveRegistrationCodiceAsync(idutente, GetCodice());

                                if (salvato == false)
                                    await DisplayAlert("Attenzione !", "Si è verificato un errore durante la registrazione del codice.", "OK");

                                await Navigation.PushAsync(new IntroPage());
                            }
                            else
                            {
                                await DisplayAlert("Attenzione !", "Errore in fase di registrazione : Account già registrato.", "OK");
                            }
                        }
                        catch (Exception ex)
                        {
                            await DisplayAlert("Attenzione !", "Errore in fase di Registrazione : " + ex.Message, "OK");
                        }

                        // Reached after success, after a rejected sign-up and after a caught
                        // exception alike, so a new attempt is possible once the alert is closed.
                        activityIndicator.IsRunning = false;
                    }
                }
            }

        }

        /// <summary>
        /// Ritorna le due lettere del codice
        /// </summary>
        /// <returns>Le 2 lettere del codice</returns>
        public string GetCodice()
        {
            // Only index 1 of the sex picker gives "BE". Index 0 and every other choice give "UT".
            if (piSesso.SelectedIndex == 1)
            {
                return "BE";
            }
            else
            {
                return "UT";
            }
        }

        /// <summary>
        /// Apre il link dei banner pubblicitari.
        /// </summary>
        /// <param name="sender">Oggetto del sistema</param>
        /// <param name="e">Agomenti del sistema</param>
        async void OpenLinkBanner(object sender, EventArgs e)
        {
            // The banner id is appended to the query string as it is, without encoding.
            await Xamarin.Essentials.Browser.OpenAsync(new Uri("https://app-site.example/landing-ads/?idAds=" + settingsBannerAds.ID));
        }

        /// <summary>
        /// Test SOS.
        /// </summary>
        /// <param name="sender">Oggetto del sistema</param>
        /// <param name="e">Agomenti del sistema</param>
        async void SOS(object sender, EventArgs e)
        {
            // Placeholder for an emergency call. For now it only shows an alert.
            await DisplayAlert("Attenzione !", "In futuro chiamata di emergenza.", "OK");
        }

        /// <summary>
        /// Restituisce i valori della scala configurati per schede battute a 20 posizioni (19 + 1 spazzatura)
        /// </summary>
        /// <param name="scale">Valore numerico non normalizzato da riportare in intervallo [1;20]</param>
        /// <param name="v"></param>
        /// <returns>Intero da 1 a 20 che serve per configurare la view delle I battuta</returns>
        int GetScaleValue(int scale, int v)
        {
            // The value is rescaled to 20 positions. For example, scale 3 with v 12 gives 0.25 ×
            // 20 = 5, and scale 1 with v 50 rounds 0.4 to 0, which is then raised to 1. So the
            // result is never 0, but it can go above 20 when scale is larger than v.
            double rescale = scale / (double)v;
            int res = (int)Math.Round(rescale * 20);
            return res == 0 ? 1 : res;
        }
    }
}
