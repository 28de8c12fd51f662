/*
 * Runs the start screen that offers login and sign-up, and puts both behind a privacy-policy
 * acceptance kept in app settings. The constructor picks the captions and an optional banner from
 * the device language. OnAppearing, the two button handlers and the banner handler all read the
 * "accettaPrivacy" setting, and while it is empty or absent they show the policy popup instead of
 * navigating. One popup page instance is created up front and reused for both the policy text and
 * the banner's web content, so each show sets its child views' visibility over whatever the
 * previous show left. Once the setting holds a value, the buttons replace the application's main
 * page.
 */
using System;
using System.Globalization;
using System.Text;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Settings;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AccediIscrivitiPage : ContentPage
    {
        /// <summary>
        /// Two-letter ISO code of the current culture, read once in the constructor; it decides
        /// both the caption texts and, later, whether the policy popup is in Italian or English.
        /// </summary>
        string linguaDevice;
        /// <summary>
        /// Address loaded by the banner popup; it is assigned only in the "it" branch of the
        /// constructor, so for every other language it stays null.
        /// </summary>
        string urlBanner;
        /// <summary>
        /// Single popup page shared by the privacy prompt and the banner view. Because it is
        /// reused, its child views keep the visibility set by the previous show, which is why both
        /// popup paths set each child they depend on before pushing it.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;
        /// <summary>
        /// Records that the link-intercepting Navigating handler has been attached to the shared
        /// popup's privacy WebView. Repeated calls to ShowPopupPrivacy then attach it only once,
        /// instead of adding one more handler, and one more external launch per link tap, on each
        /// call.
        /// </summary>
        bool gestoreLinkAggiunto;

        /// <summary>
        /// Builds the XAML tree first, since every branch below writes to named elements that exist
        /// only after InitializeComponent has run.
        /// </summary>
        public AccediIscrivitiPage()
		{
			InitializeComponent();

            messaggiPopupPage = new MessaggiPopupPage();

            // For example, a culture of "pt-BR" yields "pt", "en-US" yields "en", and the
            // invariant culture yields "iv". The comparisons below are exact and case-sensitive,
            // which works because these codes come back lowercase.
            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // Italian is the only language that gets the banner: its image, its target address and
            // its container's visibility are set here, while the three labels keep the text the
            // XAML gives them. No other branch touches the banner container, so for other
            // languages it stays as the XAML declares it.
            if (linguaDevice.Equals("it"))
            {
                imgBanner.Source = "pub.png";
                urlBanner = "https://banner.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;
            }
            else
            {
                // Each listed language replaces the app name and both button captions; the chain
                // is checked in order and the first match wins.
                if (linguaDevice.Equals("es"))
                {
                    lblAppName.Text = "Habla por mi";
                    lblAccedi.Text = "Inicia sesión";
                    lblIscriviti.Text = "Contratar";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    lblAppName.Text = "Parle pour moi";
                    lblAccedi.Text = "Connectez-vous";
                    lblIscriviti.Text = "Inscrivez-vous";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    lblAppName.Text = "Falar para mim";
                    lblAccedi.Text = "Acesse";
                    lblIscriviti.Text = "Inscreva-se";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    lblAppName.Text = "Говори за меня";
                    lblAccedi.Text = "войти";
                    lblIscriviti.Text = "Зарегистрироваться";
                }
                else if (linguaDevice.Equals("de"))
                {
                    lblAppName.Text = "Sprich für mich";
                    lblAccedi.Text = "Einloggen";
                    lblIscriviti.Text = "Registrieren";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    lblAppName.Text = "تكلم معي";
                    lblAccedi.Text = "تسجيل الدخول";
                    lblIscriviti.Text = "الاشتراك";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    lblAppName.Text = "替我说话";
                    lblAccedi.Text = "登錄";
                    lblIscriviti.Text = "報名";
                }
                else if (linguaDevice.Equals("da"))
                {
                    lblAppName.Text = "Tal for mig";
                    lblAccedi.Text = "Log på";
                    lblIscriviti.Text = "Abonnere";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    lblAppName.Text = "Vorbește pentru mine";
                    lblAccedi.Text = "Conectați-vă";
                    lblIscriviti.Text = "Înscrieți-vă";
                }
                else
                {
                    // Fallback for any code not listed above, such as "en", "ja" or "iv", which
                    // all end up with the English captions.
                    lblAppName.Text = "Speak for me";
                    lblAccedi.Text = "Login";
                    lblIscriviti.Text = "Subscribe";
                }
            }
        }
        /// <summary>
        /// Checks acceptance every time the page comes on screen, not just once, so coming back to
        /// this page without having accepted shows the policy again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();


            // The empty-string default makes a missing key look the same as a stored empty value,
            // and both count as not accepted. This class only reads the key; the gate opens once
            // any non-empty value is stored under it.
            var privacy = CrossSettings.Current.GetValueOrDefault("accettaPrivacy", "");

            if (string.IsNullOrEmpty(privacy))
            {
                ShowPopupPrivacy();
            }
        }
        /// <summary>
        /// Tap handler for the login button. It first paints login as selected (white fill, accent
        /// text) and sign-up as unselected (accent fill, white text), then either shows the policy
        /// or swaps the root page.
        /// </summary>
        private void Accedi(object sender, EventArgs e)
        {
            // The accent colour is applied through Color.FromHex. Borders stay white in both
            // states, so only the fill and the text colour show which button is selected.
            frameAccedi.BackgroundColor = Color.White;
            frameAccedi.BorderColor = Color.White;
            lblAccedi.TextColor = Color.FromHex("ff7514");

            frameIscriviti.BackgroundColor = Color.FromHex("ff7514");
            frameIscriviti.BorderColor = Color.White;
            lblIscriviti.TextColor = Color.White;

            // Same acceptance test as OnAppearing; any non-empty stored value is enough to
            // proceed.
            var privacy = CrossSettings.Current.GetValueOrDefault("accettaPrivacy", "");

            if (string.IsNullOrEmpty(privacy))
            {
                // ShowPopupPrivacy is async void, so this call returns once the method reaches its
                // first await, when the popup push has started. The lines below then run at once
                // and put both buttons back in the unselected accent style, so the selection
                // highlight lasts only until the popup is on its way.
                ShowPopupPrivacy();

                // Back to the unselected look for both buttons: accent fill, white border and
                // white text, the same style the other button was given above.
                frameAccedi.BackgroundColor = Color.FromHex("ff7514");
                frameAccedi.BorderColor = Color.White;
                lblAccedi.TextColor = Color.White;

                frameIscriviti.BackgroundColor = Color.FromHex("ff7514");
                frameIscriviti.BorderColor = Color.White;
                lblIscriviti.TextColor = Color.White;
            }
            else
            {

                // Replaces the application's root page rather than pushing onto a navigation
                // stack, so this page is dropped and there is no back step to it through
                // navigation.
                Application.Current.MainPage = new AccediPage();
            }
        }
        /// <summary>
        /// Mirror of Accedi for the sign-up button: sign-up is painted as selected and login as
        /// unselected before the acceptance check.
        /// </summary>
        private void Iscriviti(object sender, EventArgs e)
        {
            frameIscriviti.BackgroundColor = Color.White;
            frameIscriviti.BorderColor = Color.White;
            lblIscriviti.TextColor = Color.FromHex("ff7514");

            frameAccedi.BackgroundColor = Color.FromHex("ff7514");
            frameAccedi.BorderColor = Color.White;
            lblAccedi.TextColor = Color.White;

            // Read fresh on each tap, so an acceptance stored while this page is open takes effect
            // on the next tap without rebuilding the page.
            var privacy = CrossSettings.Current.GetValueOrDefault("accettaPrivacy", "");

            if (string.IsNullOrEmpty(privacy))
            {
                // As in Accedi, the reset to the unselected style runs as soon as the async popup
                // call yields, leaving both buttons in the accent style while the policy is shown.
                ShowPopupPrivacy();
                frameAccedi.BackgroundColor = Color.FromHex("ff7514");
                frameAccedi.BorderColor = Color.White;
                lblAccedi.TextColor = Color.White;

                frameIscriviti.BackgroundColor = Color.FromHex("ff7514");
                frameIscriviti.BorderColor = Color.White;
                lblIscriviti.TextColor = Color.White;
            }
            else
            {
                // On acceptance the sign-up page becomes the new root page, discarding this one in
                // the same way as the login path.
                Application.Current.MainPage = new IscrivitiPage();
            }
        }
        /// <summary>
        /// Prepares the shared popup as a policy prompt and pushes it. The steps run in order: the
        /// unrelated children are hidden first, the policy HTML is built for the language, the link
        /// handler is attached at most once, and only then is the HTML assigned, the policy view
        /// and accept button shown, and the popup pushed.
        /// </summary>
        private async void ShowPopupPrivacy()
        {
            // Writes false under "isMessage" in settings before the popup is shown; the banner
            // path does the same write.
            CrossSettings.Current.AddOrUpdateValue("isMessage", false);
            // These five children may have been made visible by another use of the shared popup
            // page, so they are hidden before the policy content is shown.
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;

            // The HTML source is created anew on every call, while the WebView it is assigned to
            // is the same one each time.
            var bodyHtmlWebViewSource = new HtmlWebViewSource();
            // The builder starts empty and receives exactly one append below, so its result is
            // just the chosen policy text.
            StringBuilder stringBuilder = new StringBuilder("");

            // Only Italian gets the Italian policy. Every other device language, including those
            // with localized captions such as "es" or "de", falls through to the English text in
            // the else branch.
            if (linguaDevice.Equals("it"))
            {
                stringBuilder.Append("<p><h1>Privacy Policy</h1></p>" +
"<p><b>Privacy Policy di <u>www.servizio-interprete.example</u></b></p>" +
"<p>Questa Applicazione raccoglie alcuni Dati Personali dei propri Utenti e Collaboratori.</p>" +
"<p><b>Titolare del Trattamento dei Dati</b></p>" +
"<p>Titolare Esempio srl - Via Esempio 1 00100 Citt&agrave; (Italia), privacy@titolare.example</p>" +
"<p><b>Tipologie di Dati raccolti</b></p>" +
"<p>Fra i Dati Personali raccolti da questa Applicazione, in modo autonomo o tramite terze parti, ci sono: Cookie, Dati di utilizzo, Nome, Cognome, Numero di Telefono, Email e Varie tipologie di Dati.</p>" +
"<p>Altri Dati Personali raccolti potrebbero essere indicati in altre sezioni di questa privacy policy o mediante testi informativi visualizzati contestualmente alla raccolta dei Dati stessi.<br />I Dati Personali possono essere inseriti volontariamente dall&rsquo;Utente, oppure raccolti in modo automatico durante l&rsquo;uso di questa Applicazione.</p>" +
"<p>L&rsquo;eventuale utilizzo di Cookie - o di altri strumenti di tracciamento - da parte di questa Applicazione o dei titolari dei servizi terzi utilizzati da questa Applicazione, ove non diversamente precisato, ha la finalit&agrave; di identificare l&rsquo;Utente e registrare le relative preferenze per finalit&agrave; strettamente legate all&rsquo;erogazione del servizio richiesto dall&rsquo;Utente.</p>" +
"<p>Il mancato conferimento da parte dell&rsquo;Utente di alcuni Dati Personali potrebbe impedire a questa Applicazione di erogare i propri servizi.</p>" +
"<p>L&rsquo;Utente si assume la responsabilit&agrave; dei Dati Personali di terzi pubblicati o condivisi mediante questa Applicazione e garantisce di avere il diritto di comunicarli o diffonderli, liberando il Titolare da qualsiasi responsabilit&agrave; verso terzi.</p>" +
"<p><b>Modalit&agrave; e luogo del trattamento dei Dati raccolti</b></p>" +
"<p><b>Modalit&agrave; di trattamento</b></p>" +
"<p>Il Titolare tratta i Dati Personali degli Utenti adottando le opportune misure di sicurezza volte ad impedire l&rsquo;accesso, la divulgazione, la modifica o la distruzione non autorizzate dei Dati Personali.<br />Il trattamento viene effettuato mediante strumenti informatici e/o telematici, con modalit&agrave; organizzative e con logiche strettamente correlate alle finalit&agrave; indicate. Oltre al Titolare, in alcuni casi, potrebbero avere accesso ai Dati categorie di incaricati coinvolti nell&rsquo;organizzazione del sito (personale amministrativo, commerciale, marketing, legali, amministratori di sistema) ovvero soggetti esterni (come fornitori di servizi tecnici terzi, corrieri postali, hosting provider, societ&agrave; informatiche, agenzie di comunicazione) nominati anche, se necessario, Responsabili del Trattamento da parte del Titolare. L&rsquo;elenco aggiornato dei Responsabili potr&agrave; sempre essere richiesto al Titolare del Trattamento.</p>" +
"<p><b>Luogo</b></p>" +
"<p>I Dati sono trattati presso le sedi operative del Titolare ed in ogni altro luogo in cui le parti coinvolte nel trattamento siano localizzate. Per ulteriori informazioni, contatta il Titolare.</p>" +
"<p><b>Tempi</b></p>" +
"<p>I Dati sono trattati per il tempo necessario allo svolgimento del servizio richiesto dall&rsquo;Utente, o richiesto dalle finalit&agrave; descritte in questo documento, e l&rsquo;Utente pu&ograve; sempre chiedere l&rsquo;interruzione del Trattamento o la cancellazione dei Dati.</p>" +
"<p><b>Finalit&agrave; del Trattamento dei Dati raccolti</b></p>" +
"<p>I Dati dell&rsquo;Utente sono raccolti per consentire al Titolare di fornire i propri servizi, cos&igrave; come per le seguenti finalit&agrave;: Statistica, Contattare l&rsquo;Utente e Interazione con social network e piattaforme esterne.</p>" +
"<p>Le tipologie di Dati Personali utilizzati per ciascuna finalit&agrave; sono indicati nelle sezioni specifiche di questo documento.</p>" +
"<p><b>Dettagli sul trattamento dei Dati Personali</b></p>" +
"<p>I Dati Personali sono raccolti per le seguenti finalit&agrave; ed utilizzando i seguenti servizi:</p>" +
"<ul><li><b>Contattare l&rsquo;Utente</b></li></ul>" +
"<p><b>Modulo di contatto (Questa Applicazione)</b></p>" +
"<p>L&rsquo;Utente, compilando con i propri Dati il modulo di contatto, acconsente al loro utilizzo per rispondere alle richieste di informazioni, di preventivo, o di qualunque altra natura indicata dall&rsquo;intestazione del modulo.</p>" +
"<p>Dati personali raccolti: Cognome, Email, Nome, Numero di Telefono e Varie tipologie di Dati.</p>" +
"<ul><li><b>Interazione con social network e piattaforme esterne</b></li></ul>" +
"<p>Questi servizi permettono di effettuare interazioni con i social network, o con altre piattaforme esterne, direttamente dalle pagine di questa Applicazione.</p>" +
"<p>Le interazioni e le informazioni acquisite da questa Applicazione sono in ogni caso soggette alle impostazioni privacy dell&rsquo;Utente relative ad ogni social network.</p>" +
"<p>Nel caso in cui sia installato un servizio di interazione con i social network, &egrave; possibile che, anche nel caso gli Utenti non utilizzino il servizio, lo stesso raccolga dati di traffico relativi alle pagine in cui &egrave; installato.</p>" +
"<ul><li><b>Statistica</b></li></ul>" +
"<p>I servizi contenuti nella presente sezione permettono al Titolare del Trattamento di monitorare e analizzare i dati di traffico e servono a tener traccia del comportamento dell&rsquo;Utente.</p>" +
"<p><b>Google Analytics (Google Inc.)</b></p>" +
"<p>Google Analytics &egrave; un servizio di analisi web fornito da Google Inc. (&ldquo;Google&rdquo;). Google utilizza i Dati Personali raccolti allo scopo di tracciare ed esaminare l&rsquo;utilizzo di questa Applicazione, compilare report e condividerli con gli altri servizi sviluppati da Google.</p>" +
"<p>Google potrebbe utilizzare i Dati Personali per contestualizzare e personalizzare gli annunci del proprio network pubblicitario.</p>" +
"<p>Dati personali raccolti: Cookie e Dati di utilizzo.</p>" +
"<p>Luogo del trattamento : USA -&nbsp;<a href=\"https://www.google.com/intl/it/policies/privacy/\">Privacy Policy</a> - <a href=\"https://tools.google.com/dlpage/gaoptout?hl=it\">Opt Out</a></p>" +
"<p><b>Ulteriori informazioni sul trattamento</b></p>" +
"<p><b>Difesa in giudizio</b></p>" +
"<p>I Dati Personali dell&rsquo;Utente possono essere utilizzati per la difesa da parte del Titolare in giudizio o nelle fasi propedeutiche alla sua eventuale instaurazione, da abusi nell&rsquo;utilizzo della stessa o dei servizi connessi da parte dell&rsquo;Utente.</p>" +
"<p>L&rsquo;Utente dichiara di essere consapevole che il Titolare potrebbe essere richiesto di rivelare i Dati su richiesta delle pubbliche autorit&agrave;.</p>" +
"<p><b>Informative specifiche</b></p>" +
"<p>Su richiesta dell&rsquo;Utente, in aggiunta alle informazioni contenute in questa privacy policy, questa Applicazione potrebbe fornire all&rsquo;Utente delle informative aggiuntive e contestuali riguardanti servizi specifici, o la raccolta ed il trattamento di Dati Personali.</p>" +
"<p><b>Log di sistema e manutenzione</b></p>" +
"<p>Per necessit&agrave; legate al funzionamento ed alla manutenzione, questa Applicazione e gli eventuali servizi terzi da essa utilizzati potrebbero raccogliere Log di sistema, ossia file che registrano le interazioni e che possono contenere anche Dati Personali.</p>" +
"<p><b>Informazioni non contenute in questa policy</b></p>" +
"<p>Maggiori informazioni in relazione al trattamento dei Dati Personali potranno essere richieste in qualsiasi momento al Titolare del Trattamento utilizzando le informazioni di contatto.</p>" +
"<p><b>Esercizio dei diritti da parte degli Utenti</b></p>" +
"<p>I soggetti cui si riferiscono i Dati Personali hanno il diritto in qualunque momento di ottenere la conferma dell&rsquo;esistenza o meno degli stessi presso il Titolare del Trattamento, di conoscerne il contenuto e l&rsquo;origine, di verificarne l&rsquo;esattezza o chiederne l&rsquo;integrazione, la cancellazione, l&rsquo;aggiornamento, la rettifica, la trasformazione in forma anonima o il blocco dei Dati Personali trattati in violazione di legge, nonch&eacute; di opporsi in ogni caso, per motivi legittimi, al loro trattamento. Le richieste vanno rivolte al Titolare del Trattamento.</p>" +
"<p>Questa Applicazione non supporta le richieste &ldquo;Do Not Track&rdquo;. Per conoscere se gli eventuali servizi di terze parti utilizzati le supportano, consulta le loro privacy policy.</p>" +
"<p><b>Modifiche a questa privacy policy</b></p>" +
"<p>Il Titolare del Trattamento si riserva il diritto di apportare modifiche alla presente privacy policy in qualunque momento dandone pubblicit&agrave; agli Utenti su questa pagina. Si prega dunque di consultare spesso questa pagina, prendendo come riferimento la data di ultima modifica indicata in fondo. Nel caso di mancata accettazione delle modifiche apportate alla presente privacy policy, l&rsquo;Utente &egrave; tenuto a cessare l&rsquo;utilizzo di questa Applicazione e pu&ograve; richiedere al Titolare del Trattamento di rimuovere i propri Dati Personali. Salvo quanto diversamente specificato, la precedente privacy policy continuer&agrave; ad applicarsi ai Dati Personali sino a quel momento raccolti.</p>" +
"<p><b>Informazioni su questa privacy policy</b></p>" +
"<p>Il Titolare del Trattamento dei Dati &egrave; responsabile per questa privacy policy, redatta partendo da moduli predisposti da Iubenda e conservati sui suoi server.</p>" +
"<p><b>Definizioni e riferimenti legali</b></p>" +
"<p><b>Dati Personali (o Dati)</b></p>" +
"<p>Costituisce dato personale qualunque informazione relativa a persona fisica, identificata o identificabile, anche indirettamente, mediante riferimento a qualsiasi altra informazione, ivi compreso un numero di identificazione personale.</p>" +
"<p><b>Dati di Utilizzo</b></p>" +
"<p>Sono le informazioni raccolti in maniera automatica di questa Applicazione (o dalle applicazioni di parti terze che questa Applicazione utilizza), tra i quali: gli indirizzi IP o i nomi a dominio dei computer utilizzati dall&rsquo;Utente che si connette con questa Applicazione, gli indirizzi in notazione URI (Uniform Resource Identifier), l&rsquo;orario della richiesta, il metodo utilizzato nel sottoporre la richiesta al server, la dimensione del file ottenuto in risposta, il codice numerico indicante lo stato della risposta dal server (buon fine, errore, ecc.) il Paese di provenienza, le caratteristiche del browser e del sistema operativo utilizzati dal visitatore, le varie connotazioni temporali della visita (ad esempio il tempo di permanenza su ciascuna pagina) e i dettagli relativi all&rsquo;itinerario seguito all&rsquo;interno dell&rsquo;Applicazione, con particolare riferimento alla sequenza delle pagine consultate, ai parametri relativi al sistema operativo e all&rsquo;ambiente informatico dell&rsquo;Utente.</p>" +
"<p><b>Utente</b></p>" +
"<p>L&rsquo;individuo che utilizza questa Applicazione, che deve coincidere con l&rsquo;Interessato o essere da questo autorizzato ed i cui Dati Personali sono oggetto del trattamento.</p>" +
"<p><b>Interessato</b></p>" +
"<p>La persona fisica o giuridica cui si riferiscono i Dati Personali.</p>" +
"<p><b>Responsabile del Trattamento (o Responsabile)</b></p>" +
"<p>La persona fisica, giuridica, la pubblica amministrazione e qualsiasi altro ente, associazione od organismo preposti dal Titolare al trattamento dei Dati Personali, secondo quanto predisposto dalla presente privacy policy.</p>" +
"<p><b>Titolare del Trattamento (o Titolare)</b></p>" +
"<p>La persona fisica, giuridica, la pubblica amministrazione e qualsiasi altro ente, associazione od organismo cui competono, anche unitamente ad altro titolare, le decisioni in ordine alle finalit&agrave;, alle modalit&agrave; del trattamento di dati personali ed agli strumenti utilizzati, ivi compreso il profilo della sicurezza, in relazione al funzionamento e alla fruizione di questa Applicazione. Il Titolare del Trattamento, salvo quanto diversamente specificato, &egrave; il proprietario di questa Applicazione.</p>" +
"<p><b>Questa Applicazione</b></p>" +
"<p>Lo strumento hardware o software mediante il quale sono raccolti i Dati Personali degli Utenti.</p>" +
"<p><b>Cookie</b></p>" +
"<p>Piccola porzione di dati conservata all&rsquo;interno del dispositivo dell&rsquo;Utente.</p>" +
"<p><b>Riferimenti legali</b></p>" +
"<p>Avviso agli Utenti europei: la presente informativa privacy &egrave; redatta in adempimento degli obblighi previsti dall&rsquo;Art. 10 della Direttiva n. 95/46/CE, nonch&eacute; a quanto previsto dalla Direttiva 2002/58/CE, come aggiornata dalla Direttiva 2009/136/CE, in materia di Cookie.</p>" +
"<p>Questa informativa privacy riguarda esclusivamente questa Applicazione.</p>");
            }
            else
            {
                // English policy, with the same HTML structure as the Italian one, used for every
                // language code other than "it".
                stringBuilder.Append("<p><h1>Privacy Policy</h1></p>" +
"<p><b>Privacy Policy of <u>www.servizio-interprete.example</u></b></p>" +
"<p>This Application collects some Personal Data from its Users and Collaborators.</p>" +
"<p><b>Data Controller</b></p>" +
"<p>Titolare Esempio srl - Via Esempio 1 00100 Citt&agrave; (Italia), privacy@titolare.example</p>" +
"<p><b>Types of Data collected</b></p>" +
"<p>Among the Personal Information collected by this Application, either independently or through third parties, there are: Cookies, Usage Data, First Name, Last Name, Phone Number, Email and Various Types of Data.</p>" +
"<p>Other Personal Data collected may be indicated in other sections of this privacy policy or through informative texts displayed together with the collection of the Data.</p>" +
"<p>Personal Data may be entered voluntarily by the User, or collected automatically during the use of this Application.</p>" +
"<p>Any use of Cookies - or other tracking tools - by this Application or third party service providers used by this Application, unless otherwise specified, has the purpose of identifying the User and recording the related preferences for purposes strictly linked to the provision of the service requested by the User.</p>" +
"<p>In the event that the User does not provide the Personal Data requested, it could prevent this Application from providing its services.</p>" +
"<p>The User assumes the responsibility of the Personal Data of third parties published or shared through this Application and guarantees to have the right to communicate or disseminate them, freeing the Owner from any liability to third parties.</p>" +
"<p><b>Mode and place of processing of collected data</b></p>" +
"<p><b>How to use</b></p>" +
"<p>The Owner processes the Personal Data of Users by adopting appropriate security measures to prevent unauthorized access, disclosure, modification or destruction of the same.</p>" +
"<p>The use is made through IT and / or telematics tools, with organizational methods and with logic strictly related to the purposes indicated. In addition to the Owner, in some cases, categories of people involved in the organization of the site (administrative, commercial, marketing, legal, system administrators) or external subjects (such as third party technical service providers, postal couriers, hosting providers, IT companies , communication agencies) may have access to Personal Data. The updated list of Managers can always be requested from the Data Controller.</p>" +
"<p><b>Place</b></p>" +
"<p>The Data are processed at the operational headquarters of the Data Controller and in any other place where the parties involved in the processing are located. For more information, contact the owner.</p>" +
"<p><b>times</b></p>" +
"<p>The Data are processed for the time necessary to perform the service requested by the User, or required by the purposes described in this document, and the User can always ask for the interruption of treatment or deletion of data.&nbsp;</p>" +
"<p><b>Purposes of the processing of collected data</b></p>" +
"<p>The Data concerning the User is collected to allow the Owner to provide its services, as well as for the following purposes: Analytics, Contacting the User and Interaction with external social networks and platforms.</p>" +
"<p>The types of Personal Data used for each purpose are indicated in the specific sections of this document.</p>" +
"<p><b>Details on the processing of Personal Data</b></p>" +
"<p>Personal Data is collected for the following purposes and using the following services:</p>" +
"<ul><li><b>Contact the user</b></li></ul>" +
"<p><b>Contact Form (This Application)</b></p>" +
"<p>By filling out the contact form with their Data, the User consents to their use to respond to requests for information, quotes, or any other kind indicated by the form header.</p>" +
"<p>Personal data collected: Surname, Email, Name, Telephone Number and Various types of Data.</p>" +
"<ul><li><b>Interaction with social networks and external platforms</b></li></ul>" +
"<p>These services allow you to make interactions with social networks, or other external platforms, directly from the pages of this application.</p>" +
"<p>The interactions and information acquired by this Application are in any case subject to the User's privacy settings related to each social network.</p>" +
"<p>If an interaction service with social networks is installed, it is possible that, even if the Users do not use the service, the same collect traffic data relating to the pages in which it is installed.</p>" +
"<ul><li><b>Statistics</b></li></ul>" +
"<p>The services contained in this section allow the Data Controller to monitor and analyze traffic data and are used to keep track of User behavior.</p>" +
"<p><b>Google Analytics (Google Inc.)</b></p>" +
"<p>Google Analytics is a web analytics service provided by Google Inc. (\"Google\"). Google uses the Personal Data collected for the purpose of tracking and examining the use of this Application, compiling reports and sharing them with other services developed by Google.</p>" +
"<p>Google may use the Personal Data to contextualize and personalize the advertisements of its advertising network.</p>" +
"<p>Personal data collected: cookies and usage data.</p>" +
"<p>Place of processing: USA - <a href=\"https://www.google.com/intl/en/policies/privacy/\">Privacy Policy</a> - <a href=\"https://tools.google.com/dlpage/gaoptout?hl=en\">Opt Out</a></p>" +
"<p><b>More information on the use of Data</b></p>" +
"<p><b>Defense in court</b></p>" +
"<p>The User's Personal Data may be used for the defense by the Owner in court or in the stages leading to its eventual establishment, by abuses in the use of the same or related services by the User.</p>" +
"<p>The User declares to be aware that the Data Controller may be required to disclose the Data at the request of the public authorities.</p>" +
"<p><b>Specific information</b></p>" +
"<p>At the request of the User, in addition to the information contained in this privacy policy, this Application may provide the User with additional and contextual information regarding specific services, or the collection and processing of Personal Data.</p>" +
"<p><b>System logs and maintenance</b></p>" +
"<p>For needs related to operation and maintenance, this application and any third party services used by it may collect system logs, which are files that record the interactions and that may also contain personal data.</p>" +
"<p><b>Information not contained in this policy</b></p>" +
"<p>More information in relation to the processing of Personal Data may be requested at any time to the Data Controller using the contact information.</p>" +
"<p><b>Exercise of rights by Users</b></p>" +
"<p>The subjects to whom the Personal Data refer have the right at any time to obtain confirmation of the existence or otherwise of the same with the Data Controller, to know its content and origin, to verify its accuracy or request its integration , the cancellation, updating, rectification, transformation into anonymous form or blocking of Personal Data processed in violation of the law, as well as to oppose in any case, for legitimate reasons, to their processing.</p>" +
"<p>&nbsp;Requests should be addressed to the Data Controller.</p>" +
"<p>This Application does not support \"Do Not Track\" requests. To find out if any third-party services used support them, consult their privacy policy.</p>" +
"<p><b>Changes to this privacy policy</b></p>" +
"<p>The Data Controller reserves the right to make changes to this privacy policy at any time by giving notice to Users on this page. Please therefore consult this page often, referring to the date of the last modification indicated at the bottom. In case of non-acceptance of the changes made to this privacy policy, the User is required to cease using this Application and may request the Data Controller to remove his Personal Data. Unless otherwise specified, the previous privacy policy will continue to apply to Personal Data collected until then.</p>" +
"<p><b>Information on this privacy policy</b></p>" +
"<p>The Data Controller is responsible for this privacy policy, drawn up starting from modules prepared by Iubenda and stored on its servers.</p>" +
"<p><b>Definitions and legal references</b></p>" +
"<p><b>Personal Data (or Data)</b></p>" +
"<p>It constitutes personal data any information relating to a natural person, identified or identifiable, even indirectly, by reference to any other information, including a personal identification number.</p>" +
"<p><b>Usage Data</b></p>" +
"<p>This information is automatically collected by this Application (or by third-party applications that this Application uses), among which: IP addresses or domain names of the computers used by the User that connects to this Application, the addresses in Uniform Resource Identifier (URI) notation, the time of the request, the method used in submitting the request to the server, the size of the file obtained in response, the numerical code indicating the status of the response from the server (success, error, etc. ) the country of origin, the characteristics of the browser and the operating system used by the visitor, the various temporal connotations of the visit (for example the time spent on each page) and the details of the itinerary followed within the Application, with particular reference to the sequence of pages consulted, to the parameters related to the operating system and to the IT environment you.</p>" +
"<p><b>User</b></p>" +
"<p>The individual who uses this application, which must coincide with the interested party or be authorized by him and whose personal data are being processed.</p>" +
"<p><b>Interested</b></p>" +
"<p>The natural or legal person to whom the Personal Data refers.</p>" +
"<p><b>Data Processor (or Manager)</b></p>" +
"<p>The natural person, legal person, public administration and any other body, association or body appointed by the Data Controller to process Personal Data, as prepared by this privacy policy.</p>" +
"<p><b>Data Controller (or Holder)</b></p>" +
"<p>The natural person, legal entity, public administration and any other body, association or body to which they are responsible, even together with another owner, decisions regarding the purposes, methods of processing personal data and the tools used, including the profile of the security, in relation to the operation and use of this Application. The Data Controller, unless otherwise specified, is the owner of this Application.</p>" +
"<p><b>This Application</b></p>" +
"<p>The hardware or software tool through which the Personal Data of Users are collected.</p>" +
"<p><b>Cookie</b></p>" +
"<p>Small portion of data stored in the User's device.</p>" +
"<p><b>Legal references</b></p>" +
"<p>Notice to European Users: this privacy statement has been prepared in fulfillment of the obligations under Art. 10 of the Directive n. 95/46 / EC, as well as the provisions of Directive 2002/58 / EC, as updated by Directive 2009/136 / EC, concerning Cookies.</p>" +
"<p>This privacy statement only concerns this Application.</p>");
            }
            
            // Ensures the Navigating subscription below happens on the first call only. The popup
            // page and its WebView live as long as this page, so a second subscription would fire
            // alongside the first on every navigation.
            if (!gestoreLinkAggiunto)
            {
                gestoreLinkAggiunto = true;
                // Lambda subscribed to the privacy WebView of the shared popup; the WebView raises
                // Navigating before it loads a new address, for example when a link inside the
                // policy HTML is tapped.
                messaggiPopupPage.GetWvPrivacyCondizioniServizio.Navigating += (sender, args) =>
                {
                    // Only URLs whose text starts with "http", which covers both http and https,
                    // are intercepted; navigation to any other scheme is not cancelled and is left
                    // to the WebView.
                    if (args.Url.StartsWith("http"))
                    {
                        try
                        {
                            // Hands the link to the system launcher so it opens outside the popup.
                            // The Uri constructor throws on a malformed address, and that
                            // exception, like any other thrown at this point, is caught by the
                            // empty catch, so the handler still reaches the cancel below.
                            Launcher.OpenAsync(new Uri(args.Url));
                        }
                        catch (Exception)
                        {
                        }                    
                        // Cancelling keeps the WebView on the policy text instead of loading the
                        // linked page inside the popup; it runs whether or not the launch
                        // succeeded.
                        args.Cancel = true;
                    }
                };
            }
            // The HTML is assigned after the handler is attached, so links in this content are
            // intercepted from the first display.
            bodyHtmlWebViewSource.Html = stringBuilder.ToString();
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.Source = bodyHtmlWebViewSource;
            
            // The policy view and the accept button are the two children this prompt relies on;
            // the banner path hides them again.
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = true;
            messaggiPopupPage.GetBtnAccetto.IsVisible = true;
            // Sets the close label's requested width to 340 device-independent units for this
            // layout; the banner path sets the same value.
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            
            
            // This is the method's only await. Because the method is async void it cannot be
            // awaited, so callers resume as soon as execution reaches this push.
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }

        /// <summary>
        /// Tap handler for the banner. While the policy is not accepted it shows the policy prompt
        /// instead; otherwise it turns the shared popup into a web view of the banner address.
        /// </summary>
        private async void OpenLinkBanner(object sender, EventArgs e)
        {
            var privacy = CrossSettings.Current.GetValueOrDefault("accettaPrivacy", "");

            // Same gate as the buttons: with no stored acceptance the banner cannot be opened, and
            // the policy prompt appears instead.
            if (string.IsNullOrEmpty(privacy))
            {
                ShowPopupPrivacy();
            }
            else
            {
                // Same settings write as in ShowPopupPrivacy; then the message label is hidden and
                // the banner WebView is shown.
                CrossSettings.Current.AddOrUpdateValue("isMessage", false);
                messaggiPopupPage.GetLblMessaggio.IsVisible = false;
                // Assigning a string to a WebView Source goes through the implicit conversion to a
                // URL source. urlBanner is set only for "it", which is also the only language
                // where this code makes the banner visible.
                messaggiPopupPage.GetWvPaypal.Source = urlBanner;
                messaggiPopupPage.GetWvPaypal.IsVisible = true;
                messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;

                messaggiPopupPage.GetEnEmail.IsVisible = false;
                messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
                messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
                messaggiPopupPage.GetBtnInvia.IsVisible = false;
                // The policy WebView and the accept button may still be visible from an earlier
                // privacy prompt on the shared page, so they are hidden here along with the other
                // children.
                messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
                messaggiPopupPage.GetBtnAccetto.IsVisible = false;
                // Pushes the same popup instance used for the policy; only the visibility settings
                // made above tell the two uses apart.
                await Navigation.PushPopupAsync(messaggiPopupPage);
            }
        }
    }
}
