/*
 * Builds the interpreter profile edit page in the device's language and fills all of its choice
 * lists before any saved data is shown. The constructor reads the stored interpreter id, then one
 * branch per two-letter language code sets the label texts and six delimited strings held in
 * fields. A shared tail splits those strings into picker items. A handler on the start-day picker
 * refills the end-day picker from the same days field, and it is attached before GetInterprete
 * runs. The steps must stay in this order: controls created, strings chosen, pickers filled,
 * handler wired, profile loaded, tablet resize hook added.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using System.Net.Http;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

using Xamarin.Essentials;


namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModificaInterpretePage : ContentPage
    {
        string messaggio;
        /// <summary>
        /// Compared with string.Equals, which is ordinal and case-sensitive. The branch codes are
        /// therefore written in lower case, to match the two-letter name the culture returns.
        /// </summary>
        string linguaDevice;
        /// <summary>
        /// Assigned only in the Italian branch of the constructor. For every other language it
        /// stays null in the code shown here.
        /// </summary>
        string urlBanner;
        /// <summary>
        /// Read once, at construction. A value saved to settings afterwards is not seen by an
        /// already built page instance.
        /// </summary>
        string idInterprete;
        /// <summary>
        /// Comma-separated sex choices. Every branch gives exactly two entries, so this constructor
        /// adds two items to piSesso, at index 0 and index 1.
        /// </summary>
        string sesso;
        /// <summary>
        /// Of the six delimited fields, this is the only one separated by '|'. The other five all
        /// use ','.
        /// </summary>
        string nazioni;
        /// <summary>
        /// Kept as a field rather than a local because the piGG1 handler splits it again every time
        /// the start day changes, long after the constructor has returned.
        /// </summary>
        string days;
        /// <summary>
        /// Comma-separated language names that feed six pickers. For example, the German branch
        /// starts the list with "Deutsch" and the English fallback starts it with "English".
        /// </summary>
        string lingue;
        /// <summary>
        /// Only piLinguaSettoriale is filled from this field, one item for each comma-separated
        /// name.
        /// </summary>
        string lingueSettoriali;
        /// <summary>
        /// Only piSpecializzazione is filled from this field. Position 0, 1 and 2 keep the same
        /// role in every language, although the text changes.
        /// </summary>
        string specializzazione;
        /// <summary>
        /// Created once in the constructor, so each page instance has its own popup page object
        /// before GetInterprete is called.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;
        /// <summary>
        /// Not assigned in the constructor, so it starts at the int default of zero.
        /// </summary>
        int numClickLinguaInterpretata;

        #region ModificaInterpretePage

        /// <summary>
        /// Does everything needed before display, in a fixed order. Moving GetInterprete above the
        /// picker loops would mean that during that call every picker is still empty and piGG1 has
        /// no handler, so a start day chosen then would not refill piGG2.
        /// </summary>
        public ModificaInterpretePage()
        {
            // InitializeComponent has to run first, because it creates the labels, pickers and
            // banner controls that the rest of the constructor writes to.
            InitializeComponent ();
            // Created before the language branch, so the popup page exists whichever language is
            // matched, including the English fallback.
            this.messaggiPopupPage = new MessaggiPopupPage();
            // Falls back to an empty string when no interpreter id has been stored in settings
            // yet.
            this.idInterprete = CrossSettings.Current.GetValueOrDefault("idInterprete", "");
            // Only the language part of the culture is kept. It selects label texts and picker
            // contents once, when the page is built. A change of device language afterwards does
            // not change an open page.
            this.linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            // Branches are matched on the two-letter ISO code of the current culture, so regional
            // variants such as "pt-BR" or "fr-CA" reach the same branch as "pt" or "fr". The "it"
            // test comes first, and only that branch shows the banner. Every other language leaves
            // slBanner at its XAML visibility.
            if (this.linguaDevice.Equals("it"))
            {
                // The Italian branch sets no label texts, so every label keeps the text given in
                // the XAML.
                this.imgBanner.Source = "pub.png";
                // Both the banner image and this address are set only here, so urlBanner has a
                // value only on an Italian device.
                this.urlBanner = "https://agency.example/lavora-con-noi/interprete-on-line/";
                this.slBanner.IsVisible = true;
                // The same "M,F" pair is used by the French, Portuguese, Romanian and English
                // branches, so those languages show identical piSesso items: "M" at index 0 and
                // "F" at index 1.
                sesso = "M,F";
                // Each language lists countries in its own order and spelling, so the same
                // position in piNazione can name different countries in different languages. Only
                // the displayed text identifies a country.
                nazioni = "Afghanistan|Albania|Algeria|Andorra|Angola|Anguilla|Antigua e Barbuda|" +
                    "Antille olandesi|Arabia Saudita|Argentina|Armenia|Aruba|Australia|Austria|" +
                    "Azerbaigian|Bahamas|Bahrain|Bangladesh|Barbados|Belgio|Belize|Benin|Bermuda|" +
                    "Bhutan|Bielorussia|Bolivia|Bosnia|Botswana|Brasile|Brunei|Bulgaria|Burkina Faso|" +
                    "Burundi|Cambogia|Camerun|Canada|Capo Verde|Chad|Cile|Cina|Cipro|Colombia|" +
                    "Comoro|Congo|Corea del nord|Corea del sud|Costa d'Avorio|Costa Rica|Croazia|" +
                    "Cuba|Danimarca|Dominica|Ecuador|Egitto|El Salvador|Emirati Arabi Uniti|Eritrea|" +
                    "Estonia|Etiopia|Fiji|Filippine|Finlandia|Francia|Gabon|Gambia|Georgia|" +
                    "Germania|Ghana|Giamaica|Giappone|Gibilterra|Gibuti|Giordania|Gran Bretagna|Grecia|" +
                    "Grenada|Groenlandia|Guadalupe|Guam|Guatemala|Guiana|Guiana francese|Guinea|" +
                    "Guinea Equatoriale|Guinea-Bissau|Haiti|Honduras|Hong Kong|India|Indonesia|Iran|" +
                    "Iraq|Irlanda|Islanda|Isole Cayman|Isole delle Marianne|Isole Faroe|Isole Marshall|" +
                    "Isole Salomone|Isole Turks e Caicos|Isole Vergini U.K.|Isole vergini U.S.|" +
                    "Israele|Italia|Kazakhistan|Kenya|Kosovo|Kuwait|Kyrgyzstan|Laos|Lesotho|Lettonia|Libano|" +
                    "Liberia|Libia|Liechtenstein|Lituania|Lussemburgo|Macao|Macedonia|Madagascar|Malawi|" +
                    "Maldive|Malesia|Mali|Malta|Marocco|Martinica|Mauritania|Mauritius|Messico|Micronesia|" +
                    "Moldavia|Mongolia|Montenegro|Montserrat|Monzambico|Myanmar|Namibia|Nepal|Nicaragua|" +
                    "Niger |Nigeria|Norvegia|Nuova Caledonia|Nuova Zelanda|Olanda|Oman|Pakistan|Palestina|" +
                    "Panama|Papua Nuova Guinea|Paraguai|Perù|Polinesia francese|Polonia|Portogallo|" +
                    "Portorico|Principato del Monaco|Qatar|Rep Dem Congo|Repubblica Ceca|" +
                    "Repubblica Dominicana|Reunion/Mayotte|Romania|Ruanda|Russia|Samoa|Samoa americana|" +
                    "San Marino|Sant Maarten|Senegal|Serbia|Seychelles|Sierra Leone|Singapore|Siria|" +
                    "Slovacchia|Slovenia|Somalia|Spagna|Sri Lanka|St Kitts and Nevis|St Lucia|St Pierre " +
                    "and Miquelon|St Vincent Grenadines|Stati Uniti America|Stato Vaticano|Sud Africa|" +
                    "Sud Sudan|Sudan|Suriname|Svezia|Svizzera|Swaziland|Tailandia|Taiwan|Tajikistan|Tanzania|Togo|" +
                    "Trinidad and Tobago|Tunisia|Turchia|Ucraina|Uganda|Ungheria|Uruguai|Uzbekistan|Vanuatu|" +
                    "Venezuela|Vietnam|Yemen|Zambia|Zimbabwe";
                // All days strings list seven days in the same order, starting with Monday. The
                // piGG2 handler relies on this order to build the remaining days from the chosen
                // index.
                days = "Lunedì,Martedì,Mercoledì,Giovedì,Venerdì,Sabato,Domenica";
                // In every lingue string the device language comes first, followed by the other
                // languages. The order after the first entry differs between languages, so indexes
                // do not line up across languages.
                lingue = "Italiano,Afrikaans,Albanese,Amharico,Arabo,Armeno,Azero,Basco,Bengalese,Bielorusso," +
                    "Birmano,Bislama,Bosniaco,Bulgaro,Camoriano,Catalano,Ceco,Cinese,Coreano,Creolo," +
                    "Croato,Curdo,Danese,Dzongkha,Ebraico,Estone,Faroese,Farsi,Figiano,Finlandese," +
                    "Francese,Georgiano,Giapponese,Greco,Groenlandese,Haitiano,Hindi,Indonesiano," +
                    "Inglese,Irlandese,Islandese,Kazako,Khmer,Kirundi,Lao,Lettone,Lingara,Lituano," +
                    "Macedone,Malagascio,Malese,Maltese,Mongolo,Montenegrino,Nepalese,Norvegese,Olandese," +
                    "Pasthu,Polacco,Portoghese,Rumeno,Russo,Samoan,Serbo,Sestwana,Singalese,Slovacco,Sloveno,Somalo," +
                    "Spagnolo,Svedese,Swahili,Tagalog,Tagiko,Tedesco,Thailandese,Tigrino,Turco,Ucraino,Ungherese,Urdu,Uzbeko,Vietnamita,Vonese";
                // Every lingueSettoriali string has seven comma-separated sectors listed in the
                // same order, art through sciences.
                lingueSettoriali = "arte,commerciale,industriale,legale,medicina,navigazione,scienze";
                // Every specializzazione string holds three comma-separated entries: interpreter,
                // translator, and both.
                this.specializzazione = "Interprete,Traduttore,Interprete e Traduttore";
            }
            else if (this.linguaDevice.Equals("es"))
            {
                // Unlike the Italian branch, every other branch overwrites label texts. This one
                // sets twenty-three labels, from the app name to the send button, and leaves
                // lblEmail, lblIban and lblSpecializzazione with their XAML text.
                this.lblAppName.Text = "Habla por mi";
                this.lblModificaInterprete.Text = "Edita tus datos";
                this.lblCodiceFiscale.Text = "Código Impositivo";
                this.lblNome.Text = "Nombre";
                this.lblCognome.Text = "Apellido";
                this.lblNazione.Text = "Nación";
                this.lblDataNascita.Text = "Nacido el";
                this.lblSesso.Text = "Sexo";
                this.lblTelefono.Text = "Teléfono";
                this.lblIndirizzo.Text = "Dirección";
                this.lblResidenza.Text = "Residencia";
                // lblGG1 and lblGG2 caption the start-day and end-day pickers. Their texts should
                // read as a range, because piGG2 only ever offers days from the chosen start day
                // onward.
                this.lblGG1.Text = "Disponible desde";
                this.lblGG2.Text = "Hasta";
                this.lblHH1.Text = "De las horas";
                this.lblHH2.Text = "A horas";
                this.lblLinguaMadre.Text = "Lengua Materna";
                this.lblLinguaInterpretata.Text = "Idioma Interpretado";
                // The numbered labels 2 to 5 caption piLinguaInterpretata2 to
                // piLinguaInterpretata5. Each of those pickers receives the same full language
                // list as the first one.
                this.lblLinguaInterpretata2.Text = "Idioma Interpretado 2";
                this.lblLinguaInterpretata3.Text = "Idioma Interpretado 3";
                this.lblLinguaInterpretata4.Text = "Idioma Interpretado 4";
                this.lblLinguaInterpretata5.Text = "Idioma Interpretado 5";
                this.lblLinguaSettoriale.Text = "Lenguaje Sectorial";
                this.lblInvia.Text = "ENVIA";

                // Full words instead of letters. The picker still gets exactly two items, so index
                // 0 and index 1 keep the same place as in the languages that use "M,F".
                sesso = "Masculino,Hembra";
                // A single literal with no concatenation. There is no '|' before the first name or
                // after the last, so Split produces no empty item at either end.
                nazioni = "Afganistán|Albania|Alemania|Andorra|Angola|Anguilla|Antigua y Barbuda|Antillas Holandesas|Arabia Saudita|Argelia|Argentino|Armenia|Aruba|Australia|Austria|Azerbaiyán|Bahamas|Bahrein|Bangladesh|Barbados|Bélgica|Belice|Benin|Bermudas|Bielorrusia|Bolivia|Bosnia|Botswana|Brasil|Brunei|Bulgaria|Burkina Faso|Burundi|Bután|Cabo Verde|Camboya|Camerún|Canadá|Chad|Chile|China|Chipre|Colombia|Comoro|Congo|Corea del Norte|Corea del Sur|Costa de Marfil|Costa Rica|Croacia|Cuba|Dinamarca|Djibouti|Dominica|Ecuador|Egipto|El Salvador|Emiratos Árabes Unidos|Eritrea|Eslovaquia|Eslovenia|España|Estado del Vaticano|Estados Unidos América|Estonia|Etiopía|Fiji|Filipinas|Finlandia|Francia|Gabón|Gambia|Georgia|Ghana|Gibraltar|Gran Bretaña|Granada|Grecia|Groenlandia|Guadalupe|Guam|Guatemala|Guayana|Guayana Francesa|Guinea|Guinea Ecuatorial|Guinea-Bissau|Haití|Holanda|Honduras|Hong Kong|Hungría|India|Indonesia|Irak|Irán|Irlanda|Isla mauricio|Islandia|Islas Caimán|Islas Feroe|Islas Marianas|Islas Marshall|Islas Salomón|Islas Turcas y Caicos|Islas Vírgenes de EE. UU.|Islas Vírgenes U.K.|Israel|Italia|Jamaica|Japón|Jordania|Katar|Kazajstán|Kenia|Kirguizistán|Kosovo|Kuwait|Laos|Lesoto|Letonia|Líbano|Liberia|Libia|Liechtenstein|Lituania|Luxemburgo|Macao|Macedonia|Madagascar|Malasia|Malawi|Maldivas|Mali|Malta|Marruecos|Martinica|Mauritania|México|Micronesia|Moldavia|Mongolia|Montenegro|Montserrat|Mozambique|Myanmar|Namibia|Nepal|Nicaragua|Níger|Nigeria|Noruega|Nueva Caledonia|Nueva Zelanda|Omán|Pakistán|Palestina|Panamá|Papúa Nueva Guinea|Paraguay|Perú|Polinesia Francesa|Polonia|Portugal|Principado de Mónaco|Puerto Rico|Rep Dem Congo|República Checa|República Dominicana|Reunión / Mayotte|Ruanda|Rumania|Rusia|Samoa|Samoa Americana|San Cristóbal y Nieves|San Marino|San Pedro y Miquelón|San Vicente y las Granadinas|Sant Maarten|Santa Lucía|Senegal|Serbia|Seychelles|Sierra Leona|Singapur|Siria|Somalia|Sri Lanka|Suazilandia|Sudáfrica|Sudán|Sudán del Sur|Suecia|Suiza|Surinam|Tailandia|Taiwan|Tanzania|Tayikistán|Togo|Trinidad y Tobago|Túnez|Turquía|Ucrania|Uganda|Uruguay|Uzbekistán|Vanuatu|Venezuela|Vietnam|Yemen|Zambia|Zimbabue";
                // Lunes is at index 0 and Domingo at index 6. Picking Jueves (index 3) in piGG1
                // leaves piGG2 with Jueves, Viernes, Sábado and Domingo.
                days = "Lunes,Martes,Miércoles,Jueves,Viernes,Sábado,Domingo";
                // Indexes mean different languages in different device languages. For example,
                // Inglés is at index 40 here, after Holandés and Húngaro, while Inglese is at
                // index 38 in the Italian list. A saved index therefore cannot be read back under
                // another device language.
                lingue = "Español,Africaans,Albanés,Alemán,Amárico,Árabe,Armenio,Azerbaiyán,Basco,Bengalí,Bielorruso,Birmano,Bislama,Bosnio,Búlgaro,Camoriano,Catalano,Checo,Chino,Coreano,Criollo,Croata,Danés,Dzongkha,Eslovaco,Esloveno,Estonia,Faroese,Farsi,Finlandés,Fiyiano,Francés,Georgiano,Griego,Groenlandia,Haitiano,Hindi,Holandés,Húngaro,Indonesio,Inglés,Irlandés,Islandés,Italiano,Japonés,Judío,Kazaja,Khmer,Kirundi,Kurdo,Lao,Letón,Lingara,Lituano,Macedonia,Malagascio,Malasio,Maltés,Mongol,Montenegrino,Nepalés,Noruego,Pasthu,Polaco,Portugués,Rumano,Ruso,Samoano,Serbio,Sestwana,Sinhalese,Somalí,Suajili,Sueco,Tagalog,Tailandés,Tayiko,Tigriño,Turco,Ucranio,Urdu,Uzbeko,Vietnamita,Vonese";
                // The same seven sectors in the same order as the Italian list. "legal" at index 3
                // lines up with "legale", and "ciencias" at index 6 with "scienze".
                lingueSettoriali = "arte,comercial,industrial,legal,medicina,navegación,ciencias";
                // Three entries with no space after each comma, so none of the picker items begins
                // with a blank.
                this.specializzazione = "Intérprete,Traductor,Intérprete y Traductor";

            }
            else if (this.linguaDevice.Equals("fr"))
            {
                // French labels. As in the Spanish branch, lblEmail, lblIban and
                // lblSpecializzazione are left with their XAML text.
                this.lblAppName.Text = "Parle pour moi";
                this.lblModificaInterprete.Text = "Modifier vos données";
                this.lblCodiceFiscale.Text = "Code sécurité sociale";
                this.lblNome.Text = "Prénom";
                this.lblCognome.Text = "Nom de famille";
                this.lblNazione.Text = "Nation";
                this.lblDataNascita.Text = "Né(e) le";
                this.lblSesso.Text = "Sexe";
                this.lblTelefono.Text = "Téléphone";
                this.lblIndirizzo.Text = "Adresse";
                this.lblResidenza.Text = "Résidence";
                // This label and lblGG2 frame the day range. The hour labels that follow only
                // caption their fields, and no picker is filled for them here.
                this.lblGG1.Text = "Disponible à partir de";
                this.lblGG2.Text = "Jusqu'à";
                this.lblHH1.Text = "Des heures";
                this.lblHH2.Text = "Aux heures";
                this.lblLinguaMadre.Text = "Langue Maternelle";
                this.lblLinguaInterpretata.Text = "Langue Interprétée";
                this.lblLinguaInterpretata2.Text = "Langue Interprétée 2";
                this.lblLinguaInterpretata3.Text = "Langue Interprétée 3";
                this.lblLinguaInterpretata4.Text = "Langue Interprétée 4";
                this.lblLinguaInterpretata5.Text = "Langue Interprétée 5";
                this.lblLinguaSettoriale.Text = "Langue Sectorielle";
                this.lblInvia.Text = "ENVOI";

                // Same two-letter values as Italian, so piSesso items are identical to the Italian
                // ones.
                sesso = "M,F";
                // The literal pieces are joined before Split runs, so where a piece boundary falls
                // does not matter. Only the '|' characters decide where one entry ends and the
                // next begins.
                nazioni = "Afghanistan|Afrique du Sud|Albanie|Algérie|Allemagne|Andorre|Angola|Anguilla|" +
                    "Antigua et Barbuda|Antilles néerlandaises|Arabie Saoudite|Argentin |Arménie|Aruba|" +
                    "Australie|Autriche|Azerbaïdjan|Bahamas|Bahrain|Bangladesh|Barbade|Belgique|Belize|" +
                    "Bénin|Bermudes|Bhutan|Bielorussie|Bolivie|Bosnie|Botswana|Brésil|Brunei|Bulgarie|" +
                    "Burkina Faso|Burundi|Cambodge|Cameroun|Canada|Cap Vert|Chili|Chine|Chypre|Colombie|" +
                    "Comoro|Congo|Corée du Nord|Corée du Sud|Costa Rica|Côte d'Ivoire|Croatie|Cuba|Danemark|" +
                    "Djibouti|Dominica|Ecuador|Egypte|El Salvador|Emirats Arabes Unis|Erythrée|Espagne|Estonie|" +
                    "Etat du Vatican|États-Unis d'Amérique|Ethiopie|Fiji|Finlande|France|Gabon|Gambie|Géorgie|" +
                    "Ghana|Gibraltar|Grèce|Grenada|Groenland|Guadalupe|Guam|Guatemala|Guinée|Guinée équatoriale|" +
                    "Guinée-Bissau|Guyane française|Guyanes|Haiti|Honduras|Hong Kong|Hongrie|Îles Caïmans|" +
                    "Îles Féroé|Îles Mariannes|Iles Marshall|Îles Salomon|Îles Turques et Caïques|" +
                    "Îles Vierges américaines|Inde|Indonésie|Irak|Iran|Irlande|Islande|Israël|Italie|" +
                    "Jamaïque|Japon|Jordanie|Kazakhistan|Kenya|Kssovo|Kuwait|Kyrgyzstan|La grande-bretagne|" +
                    "Laos|Lesotho|Lettonie|Liban|Libéria|Libye|liechtenstein|Lituanie|Luxembourg|Macao|" +
                    "Macédoine|Madagascar|Malaisie|Malawien|Maldives|Mali|Malte|Maroc|Martinique|Maurice|" +
                    "Mauritanie|Mexique|Micronésie|Moldavie|Mongolie|Monténégro|Montserrat|Mozambique|" +
                    "Myanmar|Namibie|Népal|Nicaragua|Niger|Nigeria|Norvège|Nouvelle Calédonie|Nouvelle Zélande|" +
                    "Oman|Ouganda|Ouzbékistan|Pakistan|Palestine|Panama|Papouasie Nouvelle Guinée|Paraguay|" +
                    "Pays-Bas|Pérou|Philippines|Pologne|Polynésie Française|Portugal|Principauté de Monaco|" +
                    "Puerto Rico|Qatar|Rep Dem Congo|République dominicaine|République tchèque|Réunion / Mayotte|" +
                    "Roumanie|Russie|Rwanda|Saint-Marin|Samoa|Samoa américaines|Sant Marten|Sénégal|Serbie|" +
                    "Seychelles|Sierra Leone|Singapour|Slovaquie|Slovénie|Somalie|Soudan|Soudan du Sud|Sri Lanka|" +
                    "St Kitts et Nevis|St Lucia|St Pierre et Miquelon|St Vincent Grenadines|Suède|Suisse|Suriname|" +
                    "Swaziland|Syrie|Taiwan|Tajikistan|Tanzanie|Tchad|Thaïlande|Togo|Trinité et Tobago|Tunisia|" +
                    "Turquie|Ukraine|Uruguay|Vanuatu|Venezuela|Viêt-Nam|Virgin Islands U.K.|Yémen|Zambie|" +
                    "Zimbabwe";
                // Lundi to Dimanche. Choosing Samedi (index 5) leaves piGG2 with just Samedi and
                // Dimanche.
                days = "Lundi,Mardi,Mercredi,Jeudi,Vendredi,Samedi,Dimanche";
                // Français comes first. One piece begins with a comma, ",Juif", which keeps
                // Japonais and Juif as separate entries. A comma at both ends of that join would
                // have produced an empty item between them.
                lingue = "Français,Afrikaans,Albanais,Allemand,Amharique,Anglais,Arabe,Arménien,Azerbaïdjanais," +
                    "Basco,Bengali,Bichlamar,Biélorusse,Birman,Bosnie,Bulgare,Camoriano,Catalano,Chinois,Cinghalais," +
                    "Coréen,Créole,Croate,Danois,Dzongkha,Espagnol,Estonien,Féroïen,Fidjien,Finnois,Géorgien," +
                    "Grec,Groenlandais,Haïtien,Hindi,Hongrois,Indonésien,Irlandais,Islandais,Italien,Japonais" +
                    ",Juif,Kazakh,Khmère,Kirundi,Kurde,Lao,Letton,Lingara,Lituanien,Macédoine,Malagascio,Malaisie," +
                    "Maltais,Mongol,Monténégrin,Néerlandais,Népalais,Norvégien,Ourdou,Ouzbek,Pasthu,Persan," +
                    "Polonais,Portugais,Roumain,Russe,Samoan,Serbe,Sestwana,Slovaque,Slovène,Somali,Suédois," +
                    "Swahili,Tadjik,Tagalog,Tchèque,Thaï,Tigrinya,Turc,Ukrainien," +
                    "Vietnamien,Vonese";
                // Seven sectors in the shared order. "juridique" at index 3 matches "legale" in
                // the Italian list, and "sciences" at index 6 matches "scienze".
                lingueSettoriali = "art,commercial,industriel,juridique,médecine,navigation,sciences";
                // Uses the feminine form for translator. The three positions still follow the
                // shared order: interpreter, translator, both.
                this.specializzazione = "Interprète,Traductrice,Interprète et Traductrice";

            }
            else if (this.linguaDevice.Equals("pt"))
            {
                // Portuguese labels. As in French, lblEmail, lblIban and lblSpecializzazione keep
                // their XAML text.
                this.lblAppName.Text = "Falar para mim";
                this.lblModificaInterprete.Text = "Edite seus dados";
                this.lblCodiceFiscale.Text = "Código Fiscal";
                this.lblNome.Text = "Nome";
                this.lblCognome.Text = "Sobrenome";
                this.lblNazione.Text = "Nação";
                this.lblDataNascita.Text = "Nascido dia";
                this.lblSesso.Text = "Sexo";
                this.lblTelefono.Text = "Telefone";
                this.lblIndirizzo.Text = "Endereço";
                this.lblResidenza.Text = "Residência";
                this.lblGG1.Text = "Disponível a partir de";
                this.lblGG2.Text = "Até";
                this.lblHH1.Text = "Das horas";
                this.lblHH2.Text = "Às horas";
                this.lblLinguaMadre.Text = "LÍngua Materna";
                this.lblLinguaInterpretata.Text = "Linguagem Interpretada";
                this.lblLinguaInterpretata2.Text = "Linguagem Interpretada 2";
                this.lblLinguaInterpretata3.Text = "Linguagem Interpretada 3";
                this.lblLinguaInterpretata4.Text = "Linguagem Interpretada 4";
                this.lblLinguaInterpretata5.Text = "Linguagem Interpretada 5";
                this.lblLinguaSettoriale.Text = "Linguagem Sectorial";
                this.lblInvia.Text = "ENVIA";

                // Same "M,F" pair as Italian, French, Romanian and English.
                sesso = "M,F";
                // Some names are broken across literal pieces, such as "Antígua e " + "Barbuda".
                // Because the pieces are joined before Split, that is still the single entry
                // Antígua e Barbuda.
                nazioni = "Afeganistão|África do Sul|Albânia|Alemanha|Andorra|Angola|Anguilla|Antígua e " +
                    "Barbuda|Antilhas Neerlandesas|Arábia Saudita|Argélia|Argentina|Armênia|Aruba|" +
                    "Austrália|Áustria|Azerbaijão|Bahamas|Bahrein|Bangladesh|Barbados|Belarus|Bélgica|" +
                    "Belize|Benin|Bermudas|Bolívia|Bósnia|Botswana|Brasil|Brunei|Bulgária|Burkina Faso|" +
                    "Burundi|Butão|Cabo Verde|Camarões|Camboja|Canadá|Catar|Cazaquistão|Chade|Chile|China|" +
                    "Chipre|Cingapura|Colômbia|Comoro|Congo|Coréia do Norte|Coreia do Sul|Costa do Marfim|" +
                    "Costa Rica|Croácia|Cuba|Dinamarca|Djibouti|Dominica|Egito|El Salvador|Emirados Árabes " +
                    "Unidos|Equador|Eritrea|Eslováquia|Eslovenia|Espanha|Estado do Vaticano|Estados Unidos " +
                    "da América|Estônia|Etiópia|Fiji|Filipinas|Finlândia|França|Gabão|Gâmbia|Gana|" +
                    "Georgia|Gibraltar|Grã-Bretanha|Grécia|Grenada|Groenlândia|Guadalupe|Guam|Guatemala|" +
                    "Guiana|Guiana Francesa|Guiné|Guiné-Bissau|Guinea Equatoriale|Haiti|Holanda|Honduras|" +
                    "Hong Kong|Hungria|Iémen|Ilhas Caimão|Ilhas Faroe|Ilhas Marianas|Ilhas Marshall|Ilhas " +
                    "Salomão|Ilhas Turks e Caicos|Ilhas Virgens|Ilhas Virgens dos EUA|Índia|Indonésia|Irã|Iraque|" +
                    "Irlanda|Islândia|Israel|Itália|Jamaica|Japão|Jordânia|Kosovo|Kuweit|Laos|Látvia|Lesoto|" +
                    "Líbano|Libéria|Líbia|Liechtenstein|Lituânia|Luxemburgo|Macau|Macedonia|Madagáscar|Malásia|" +
                    "Malavi|Maldivas|Mali|Malta|Marrocos|Martinique|Maurícia|Mauritânia|México|Micronesia|" +
                    "Moçambique|Moldova|Mongólia|Montenegro|Montserrat|Myanmar|Namibia|Nepal|Nicarágua|Níger|" +
                    "Nigéria|Noruega|Nova Caledônia|Nova Zelândia|Oman|Palestina|Panamá|Papua Nova Guiné|" +
                    "Paquistão|Paraguai|Peru|Polinésia Francesa|Polônia|Portugal|Principado de Mônaco|" +
                    "Puerto Rico|Quênia|Quirguistão|Rep Dem Congo|República Checa|República Dominicana|" +
                    "Reunion / Mayotte|Romênia|Ruanda|Rússia|Samoa|Samoa Americana|San Marino|Sant maarten|" +
                    "Santa Lúcia|São Cristóvão e Névis|São Pedro e Miquelon|São Vicente e Granadinas|Senegal|" +
                    "Serra Leoa|Sérvia|Seychelles|Síria|Somália|Sri Lanka|Suazilândia|Sudão|Sudão do Sul|" +
                    "Suécia|Suíça|Suriname|Tailândia|Taiwan|Tajikistan|Tanzânia|Togo|Trinidad e Tobago|Tunísia|" +
                    "Turquia|Ucrânia|Uganda|Uruguai|Uzbequistão|Vanuatu|Venezuela|Vietnã|Zâmbia|Zimbábue";
                // Weekday names contain hyphens, such as Segunda-feira. Split uses only commas, so
                // each hyphenated name stays one entry, and Monday is still at index 0.
                days = "Segunda-feira,Terça-feira,Quarta-feira,Quinta-feira,Sexta-feira,Sábado,Domingo";
                // Português comes first. English appears here as Inglês, at a position different
                // from the Spanish and Italian lists.
                lingue = "Português,Afrikaans,Albanês,Alemão,Amárico,Árabe,Armênio,Azerbaijano,Basco,Bengali,Bielorrusso," +
                    "Birmanês,Bislama,Bosnian,Búlgaro,Camoriano,Catalano,Chinês,Cingalês,Coreano,Crioulo,Croata," +
                    "Curdo,Dinamarquês,Dzongkha,Eslovaco,Esloveno,Espanhol,Estoniano,Faroese,Farsi,Fiji,Finlandês,Francês," +
                    "Georgiano,Grego,Groenlandês,Haitiano,Hindi,Holandês,Húngaro,Indonésio,Inglês,Irlandês,Islandês,Italiano,Japonês," +
                    "Judaico,Kazakh,Khmer,Kirundi,Lao,Letão,Lingara,Lituano,Macedônio,Malagascio,Malaysian,Maltês,Mongol,Montenegrino,Nepalês,Norueguês," +
                    "Pasthu,Polonês,Romeno,Russo,Samoano,Sérvio,Sestwana,Somali,Sueco,Swahili,Tagalog,Tajik,Tcheco,Thai,Tigrinya,Turco,Ucraniano," +
                    "Urdu,Uzbek,Vietnamita,Vonese";
                // Seven sectors in the shared order, with "legal" at index 3 and "ciência" at
                // index 6.
                lingueSettoriali = "arte,comercial,industrial,legal,medicina,navegação,ciência";
                // Three entries without spaces after the commas, like the Spanish and Italian
                // strings.
                this.specializzazione = "Intérprete,Tradutor,Intérprete e Tradutor";

            }
            else if (this.linguaDevice.Equals("ru"))
            {
                // Russian labels. This branch sets lblEmail and lblIban in addition to the labels
                // that the Spanish, French and Portuguese branches set.
                this.lblAppName.Text = "Говори за меня";
                this.lblModificaInterprete.Text = "Редактирование информации";
                this.lblCodiceFiscale.Text = "налоговый номер";
                this.lblNome.Text = "имя";
                this.lblCognome.Text = "Фамилия";
                this.lblNazione.Text = "национальность";
                this.lblDataNascita.Text = "Родился на";
                this.lblSesso.Text = "секс";
                this.lblTelefono.Text = "телефон";
                // Only some branches set lblEmail, lblIban or lblSpecializzazione. In the other
                // branches these labels keep their XAML text.
                this.lblEmail.Text = "электронная почта";
                this.lblIndirizzo.Text = "адрес";
                this.lblResidenza.Text = "местожительство";
                // lblIban is translated only here and in the Arabic and Chinese branches. The
                // German branch sets lblEmail but not lblIban.
                this.lblIban.Text = "код кредитной карты";
                this.lblGG1.Text = "Доступно с";
                this.lblGG2.Text = "До";
                this.lblHH1.Text = "Из часов";
                this.lblHH2.Text = "В часы";
                this.lblLinguaMadre.Text = "родной язык";
                this.lblLinguaInterpretata.Text = "и интерпретируется";
                this.lblLinguaInterpretata2.Text = "и интерпретируется 2";
                this.lblLinguaInterpretata3.Text = "и интерпретируется 3";
                this.lblLinguaInterpretata4.Text = "и интерпретируется 4";
                this.lblLinguaInterpretata5.Text = "и интерпретируется 5";
                this.lblLinguaSettoriale.Text = "Язык сектора";
                this.lblInvia.Text = "выслать";

                // Two full words in Cyrillic. The picker still receives two items at index 0 and
                // index 1.
                sesso = "Мужской,Женский";
                // The list begins with a group of names in Latin script, such as Anguilla, Aruba
                // and Guam, before the Cyrillic names. The picker shows them in exactly this
                // string order, because adding items does not sort them.
                nazioni = "Anguilla|Aruba|Aнгола|Aндорра|Aргентинский|Guadalupe|Guam|Macao|Mали|Rep Dem Congo|Samoa|" +
                    "Sant Maarten|Seychelles|Vanuatu|Австралия|Австрия|Азербайджан|Албания|Алжир|Американское Самоа|" +
                    "Антигуа и Барбуда|Армения|Афганистан|багамы|Бангладеша|барбадос|Бахрейн|Беларусь|Белизе|Бельгия|" +
                    "Бенин|Бермудские острова|Болгария|Боливия|Босния|Ботсвана|Бразилия|Бруней|Буркина-Фасо|Бурунди|" +
                    "Бутане|Ватиканское государство|Великобритания|Венгрия|Венесуэла|Виргинские острова США|Виргинские " +
                    "острова|Воссоединение / Майотта|Вьетнам|Габон|Гаити|Гамбия|Гана|Гватемала|Гвиана|Гвинея|" +
                    "Гвинея-Бисау|Германия|Гибралтар|Голландия|Гондурас|Гонконг|Гренада|Гренландия|Греция|Грузия|" +
                    "Дания|Джибути|Доминика|Доминиканская Республика|Египет|Замбия|Зимбабве|Израиль|индейка|Индия|Индонезия|" +
                    "Иордания|Ирак|Иран|Ирландия|Исландия|Испания|Италия|Йемен|Кабо-Верде|Казахстан|Каймановы острова|" +
                    "Камбоджа|Камерун|Канада|Катар|Кения|Кипр|Киргизия|Китай|Княжество Монако|Колумбия|Коморские|" +
                    "Конго|Косово|Коста-Рика|Кот-д'Ивуар|Куба|Кувейт|Лаос|Латвия|Лесото|Либерия|Ливан|Ливия|" +
                    "Литва|лихтенштейн|Люксембург|Маврикий|Мавритания|Мадагаскар|Македония|Малави|Малайзия|Мальдивы|" +
                    "Мальта|Марианские острова|Марокко|Мартиника|Маршалловы Острова|Мексика|Микронезия|Мозамбик|" +
                    "Молдова|Монголия|Монсеррат|Мьянма|Намибия|Непал|Нигер|Нигерия|Нидерландские Антильские острова|" +
                    "Никарагуа|Новая Зеландия|Новая Каледония|Норвегия|Объединенные Арабские Эмираты|Оман|Острова Теркс и Кайкос|" +
                    "Пакистан|Палестина|Панама|Папуа-Новая Гвинея|Парагвай|Перу|Польша|Португалия|Пуэрто-Рико|Россия|Руанда|" +
                    "Румыния|Сальвадор|Сан-Марино|Саудовская Аравия|Свазиленде|Северная Корея|Сен-Пьер и Микелон|Сенегал|Сент-Винсент " +
                    "Гренадины|Сент-Китс и Невис|Сент-Люсия|Сербия|Сингапур|Сирия|Словакия|Словения|Соединенные Штаты Америки|" +
                    "Соломоновы Острова|Сомали|Судан|Суринама|Сьерра-Леоне|Таджикистан|Таиланд|Тайвань|Танзания|Того|Тринидад и " +
                    "Тобаго|Тунис|Уганда|Узбекистан|Украина|Уругвай|Фарерские острова|Фиджи|Филиппины|Финляндия|Франция|Французская " +
                    "Гвиана|Французская Полинезия|Хорватия|Чад|черногория|Чешская Республика|Чили|Швейцария|Швеция|Шри-Ланка|Эквадор|" +
                    "Экваториальная Гвинея|Эритрея|Эстония|Эфиопия|Южная Африка|Южная Корея|Южный Судан|Ямайка|Япония";
                // Day names are written in lower case, from понедельник at index 0 to воскресенье
                // at index 6. The Monday-first order that piGG2 depends on is kept.
                days = "понедельник,вторник,среда,четверг,пятница,суббота,воскресенье";
                // русский comes first, followed by a group of Latin-script names such as Camoriano
                // and Dzongkha ahead of the Cyrillic ones. Positions therefore differ widely from
                // every other language's list.
                lingue = "русский,Camoriano,Dzongkha,Fijian,Lingara,Malagascio,Ndebele,Pasthu,Sestwana,Vonese,азербайджанец,албанский," +
                    "амхарский,английский,арабский,армянин,африкаанс,Баско,Белорусский,бенгальский,бирманский,Бислама,болгарский," +
                    "боснийский,венгерский,вьетнамский,гаитянский,гренландский,греческий,грузинский,датский,индонезийский,ирландский," +
                    "исландский,испанский,итальянский,иудейский,казах,Каталано,кирунди,китайский,корейский,креольский,курдский,кхмерский," +
                    "лао,латышский,литовский,македонский,малазийский,мальтийский,монгольский,немецкий,непалец,нидерландский,норвежский," +
                    "полировать,португальский,румынский,Самоанский,сербский,сингалец,словацкий,словенский,суахили,тагальского,таджикский," +
                    "тайский,тигринья,турецкий,узбек,украинский,урду,Фарерская,фарси,финский,французский,хинди,хорватский,черногорец," +
                    "чешский,шведский,эстонский,японский";
                // Seven sectors in the shared order, so index 3 here matches "legale" and "legal"
                // elsewhere.
                lingueSettoriali = "искусство,коммерческая,промышленные,правовой,медицина,навигация,науки";
                this.specializzazione = "переводчик,переводчик,Переводчик и переводчик";

            }
            else if (this.linguaDevice.Equals("de"))
            {
                // German labels. This branch sets lblEmail but leaves lblIban and
                // lblSpecializzazione with their XAML text.
                this.lblAppName.Text = "Sprich für mich";
                this.lblModificaInterprete.Text = "Bearbeiten sie ihre informationen";
                this.lblCodiceFiscale.Text = "Steuerkennzeichen";
                this.lblNome.Text = "Name";
                this.lblCognome.Text = "Nachname";
                this.lblNazione.Text = "Nation";
                this.lblDataNascita.Text = "Geboren der";
                this.lblSesso.Text = "Sex";
                this.lblTelefono.Text = "Telefon";
                this.lblEmail.Text = "E-Mail";
                this.lblIndirizzo.Text = "Adresse";
                this.lblResidenza.Text = "Residenz";
                this.lblGG1.Text = "Verfügbar ab";
                this.lblGG2.Text = "Bis zu";
                this.lblHH1.Text = "Von den stunden";
                this.lblHH2.Text = "Zu stunden";
                this.lblLinguaMadre.Text = "Muttersprache";
                this.lblLinguaInterpretata.Text = "Sprache Interpretiert";
                this.lblLinguaInterpretata2.Text = "Sprache Interpretiert 2";
                this.lblLinguaInterpretata3.Text = "Sprache Interpretiert 3";
                this.lblLinguaInterpretata4.Text = "Sprache Interpretiert 4";
                this.lblLinguaInterpretata5.Text = "Sprache Interpretiert 5";
                this.lblLinguaSettoriale.Text = "Sektorale Sprache";
                this.lblInvia.Text = "SENDEN";

                // Two full words, giving two picker items like every other branch.
                sesso = "Männlich,Weiblich";
                // Names that start with an umlaut, such as Ägypten and Österreich, sit at the end
                // of the string, and the picker keeps them there.
                nazioni = "Afghanistan|Albanien|Algerien|Amerikanisch-Samoa|Amerikanische Jungferninseln|Andorra|" +
                    "Angola|Anguilla|Antigua und Barbuda|Argentinien|Armenien|Aruba|Aserbaidschan|" +
                    "Australien|Bahamas|Bahrein|Bangladesch|Barbados|Belgien|Belize|Benin|Bermuda|" +
                    "Bhutan|Bolivien|Bosnien|Botswana|Brasilien|Brunei|Bulgarien|Burkina Faso|Burundi|" +
                    "Chile|China|Comoro|Costa Rica|Deutschland|Dominica|Dominikanische Republik|" +
                    "Dschibuti|Dänemark|Ecuador|El Salvador|Elfenbeinküste|Eritrea|Estland|Fiji|" +
                    "Finnland|Frankreich|Französisch-Guayana|Französisch-Polynesien|Fürstentum Monaco|" +
                    "Färöer Inseln|Gabun|Gambia|Georgia|Ghana|Gibraltar|Grenada|Griechenland|" +
                    "Großbritannien|Grönland|Guadalupe|Guam|Guatemala|Guayana|Guinea|Guinea-Bissau|Haiti|" +
                    "Holland|Honduras|Hongkong|Indien|Indonesien|Irak|Iran|Irland|Island|Israel|Italien|" +
                    "Jamaika|Japan|Jemen|Jordan|Kaimaninseln|Kambodscha|Kamerun|Kanada|Kap Verde|Kasachstan|" +
                    "Katar|Kenia|Kolumbien|Kongo|Kosovo|Kroatien|Kuba|Kuwait|Kyrgyzstan|Laos|Lesotho|Lettland|" +
                    "Libanon|Liberia|Libyen|Liechtenstein|Litauen|Luxemburg|Macao|Madagaskar|Malawi|Malaysia|" +
                    "Malediven|Mali|Malta|Marianen|Marokko|Marshallinseln|Martinique|Mauretanien|Mauritius|" +
                    "Mazedonien|Mexiko|Mikronesien|Moldawien|Mongolei|Montenegro|Montserrat|Mosambik|Myanmar|" +
                    "Namibia|Nepal|Neukaledonien|Neuseeland|Nicaragua|Niederländische Antillen|Niger|Nigeria|" +
                    "Nordkorea|Norwegen|Oman|Pakistan|Palästina|Panama|Papua-Neuguinea|Paraguay|Peru|Philippinen|" +
                    "Polen|Portugal|Puerto Rico|Repräsentant Dem Kongo|Reunion / Mayotte|Ruanda|Rumänien|" +
                    "Russland|Salomonen|Sambia|Samoa|San Marino|Sant Maarten|Saudi-Arabien|Schweden|Schweiz|" +
                    "Senegal|Serbien|Seychelles|Sierra Leone|Simbabwe|Singapur|Slowakei|Slowenien|Somalia|" +
                    "Spanien|Sri Lanka|St. Kitts und Nevis|St. Lucia|St. Pierre und Miquelon|St. Vincent " +
                    "Grenadinen|Sudan|Suriname|Swaziland|Südafrika|Südkorea|Südsudan|Syrien|Taiwan|Tajikistan|" +
                    "Tansania|Thailand|Togo|Trinidad und Tobago|Tschad|Tschechische Republik|Tunesien|" +
                    "Turks- und Caicosinseln|Türkei|Uganda|Ukraine|Ungarn|Uruguay|Usbekistan|Vanuatu|Vatikanstaat|" +
                    "Venezuela|Vereinigte Arabische Emirate|Vereinigte Staaten von Amerika|Vietnam|Virgin IslandsU.K.|" +
                    "Weißrussland|Zypern|Ägypten|Äquatorialguinea|Äthiopien|Österreich";
                // Montag to Sonntag. Choosing Mittwoch (index 2) leaves five days in piGG2, from
                // Mittwoch to Sonntag.
                days = "Montag,Dienstag,Mittwoch,Donnerstag,Freitag,Samstag,Sonntag";
                // A single literal with Deutsch first. English appears as Englisch. The split
                // gives one item per comma with no empty entry at either end.
                lingue = "Deutsch,Afrikaans,Albanisch,Amharisch,Arabisch,Armenisch,Azerbaijani,Basco,Bengali,Birmanisch,Bislama,Bosnisch,Bulgarisch,Camoriano,Catalano,Chinesisch,Dzongkha,Dänisch,Englisch,Estnisch,Farsi,Fidschianischen,Finnisch,Französisch,Färöisch,Georgisch,Griechisch,Grönländisch,Haitianer,Hindi,Holländisch,Indonesier,Irisch,Isländisch,Italienisch,Japanisch,Jüdisch,Kasachisch,Khmer,Kirundi,Koreanisch,Kreole,Kroatisch,Kurdisch,Lao,Lettisch,Lingara,Litauisch,Malagascio,Malaysisch,Maltesisch,Mazedonisch,Mongolisch,Montenegros,Ndebele,Nepalese,Norwegisch,Pasthu,Polnisch,Portugiesisch,Rumänisch,Russisch,Samoaner,Schwedisch,Serbisch,Sestwana,Singhalesen,Slowakisch,Slowenisch,Spanisch,Swahili,Tagalog,Tajik,Thailändisch,Tigrinya,Tschechisch,Türkisch,Ukrainisch,Ungarisch,Urdu,Usbekisch,Vietnamesisch,Vonese,Weißrusse";
                // Seven sectors in the shared order, from "kunst" at index 0 to "wissenschaften"
                // at index 6.
                lingueSettoriali = "kunst,kommerziell,industriell,legal,medizin,navigation,wissenschaften";
                this.specializzazione = "Dolmetscher,Übersetzer,Dolmetscher und Übersetzer";

            }
            else if (this.linguaDevice.Equals("ar"))
            {
                // Arabic texts are assigned as plain strings. This constructor changes only texts,
                // not layout direction.
                this.lblAppName.Text = "تكلم معي";
                this.lblModificaInterprete.Text = "تحرير المعلومات الخاصة بك";
                this.lblCodiceFiscale.Text = "الكود المالي";
                this.lblNome.Text = "اسم";
                this.lblCognome.Text = "لقب";
                this.lblNazione.Text = "بلد";
                this.lblDataNascita.Text = "ولد في";
                this.lblSesso.Text = "جنس";
                this.lblTelefono.Text = "هاتف";
                // Arabic is one of the four branches that set lblEmail, with Russian, German and
                // Chinese.
                this.lblEmail.Text = "البريد الإلكتروني";
                this.lblIndirizzo.Text = "عنوان";
                this.lblResidenza.Text = "سكن";
                this.lblIban.Text = "ايبان-سويفت";
                this.lblGG1.Text = "متوفر من";
                this.lblGG2.Text = "ما يصل الى";
                this.lblHH1.Text = "من الساعات";
                this.lblHH2.Text = "في ساعات";
                this.lblLinguaMadre.Text = "اللغة الأم";
                this.lblLinguaInterpretata.Text = "وتفسيرها";
                this.lblLinguaInterpretata2.Text = "لغة مترجمة 2";
                this.lblLinguaInterpretata3.Text = "لغة مترجمة 3";
                this.lblLinguaInterpretata4.Text = "لغة مترجمة 4";
                this.lblLinguaInterpretata5.Text = "لغة مترجمة 5";
                this.lblLinguaSettoriale.Text = "اللغة القطاعية";
                this.lblInvia.Text = "إرسال";

                // Two entries, matching the two-item piSesso of every other language.
                sesso = "الذكر,أنثى";
                // Most names are in Arabic script, but a few stay in Latin script, such as "Virgin
                // Islands U.K.". Each entry is added exactly as written, between '|' separators.
                nazioni = "أفغانستان|ألبانيا|الجزائر|أندورا|أنغولا|أنغيلا|أنتيغوا وبربودا|جزر الأنتيل الهولندية|المملكة العربية السعودية|" +
                        "فضي|أرمينيا|أروبا|أستراليا|النمسا|أذربيجان|جزر البهاما|البحرين|بنغلاديش|بربادوس|بلجيكا|بليز|بنين|برمودا|بوتان|روسيا البيضاء|بوليفيا|البوسنة|بوتسوانا|" +
                        "البرازيل|بروناي|بلغاريا|بوركينا فاسو|بوروندي|كمبوديا|الكاميرون|كندا|الرأس الأخضر|تشاد|تشيلي|الصين|قبرص|كولومبيا|جزر القمر|الكونغو|كوريا الشمالية|كوريا الجنوبية|" +
                        "ساحل العاج|كوستاريكا|كرواتيا|كوبا|الدنمارك|دومينيكا|الاكوادور|مصر|السلفادور|الإمارات العربية المتحدة|إريتريا|استونيا|أثيوبيا|فيجي|الفلبين|فنلندا|فرنسا|الغابون|غامبيا|جورجيا|" +
                        "ألمانيا|غانا|جامايكا|اليابان|جبل طارق|جيبوتي|الأردن|بريطانيا العظمى|يونان|غرينادا|غرينلاند|غوادالوبي|غوام|غواتيمالا|غيانا|غيانا الفرنسية|غينيا|غينيا الاستوائية|غينيا بيساو|هايتي|" +
                        "هندوراس|هونغ كونغ|الهند|أندونيسيا|إيران|العراق|أيرلندا|أيسلندا|جزر كايمان|جزر ماريانا|جزر فارو|جزر مارشال|جزر سليمان|جزر تركس وكايكوس|Virgin Islands U.K.|جزر فيرجن الأمريكية|" +
                        "إسرائيل|إيطاليا|كازاخستان|كينيا|كوسوفو|الكويت|قيرغيزستان|لاوس|ليسوتو|لاتفيا|لبنان|ليبيريا|ليبيا|ليختنشتاين|ليتوانيا|لوكسمبورغ|ماكاو|مقدونيا|مدغشقر|ملاوي|جزر المالديف|ماليزيا|" +
                        "مالي|مالطا|المغرب|مارتينيك|موريتانيا|موريشيوس|المكسيك|ميكرونيزيا|مولدوفا|منغوليا|الجبل الأسود|مونتسيرات|موزمبيق|ميانمار|ناميبيا|نيبال|نيكاراغوا|النيجر|نيجيريا|النرويج|كاليدونيا الجديدة|" +
                        "نيوزيلندا|هولندا|عمان|باكستان|فلسطين|بناما|بابوا غينيا الجديدة|باراغواي|بيرو|بولينيزيا الفرنسية|بولندا|البرتغال|بورتوريكو|إمارة موناكو|قطر|جمهورية الكونغو الديمقراطية|جمهورية التشيك|" +
                        "جمهورية الدومينيكان|ريونيون / مايوت|رومانيا|رواندا|روسيا|ساموا|ساموا الأمريكية|سان مارينو|سانت مارتن|السنغال|صربيا|سيشيل|سيراليون|سنغافورة|سوريا|سلوفاكيا|سلوفينيا|الصومال|إسبانيا|سري لانكا|سانت كيتس ونيفيس|سانت لوسيا|سانت بيير وميكلون|سانت فنسنت غرينادين|الولايات المتحدة الأمريكية|دولة الفاتيكان|جنوب افريقيا|جنوب السودان|سودان|سورينام|السويد|سويسرا|سوازيلاند|تايلاند|" +
                        "تايوان|طاجيكستان|تنزانيا|توغو|ترينيداد وتوباغو|تونس|تركيا|أوكرانيا|أوغندا|هنغاريا|أوروغواي|أوزبكستان|فانواتو|فنزويلا|فيتنام|يمني|زامبيا|زيمبابوي";
                // Seven entries in the same Monday-first order, so the piGG1 handler's index
                // arithmetic works unchanged.
                days = "الإثنين,الثلاثاء,الأربعاء,الخميس,الجمعة,السبت,الأحد";
                // At every join either the piece ends with a comma or the next one begins with
                // one, so no empty entry appears. Latin-script names such as Camoriano and Vonese
                // are included unchanged.
                lingue = "عربية,الأالأفريكانية,الألبانية,الأمهرية,الرميني,أذربيجان,باسكو,بنغالي,البيلاروسية,البورمية,البيسلامية,البوسنية,البلغارية,Camoriano,كاتالانو,تشيكي,الصينية,الكورية,الكريول,الكرواتية,كردي,دانماركي,الزونخاية,يهودية,الإستونية,جزر فارو,الفارسية,الفيجية,اللغة الفنلندية" +
                        ",اللغة الفرنسية,الجورجية,اليابانية,اللغة اليونانية,غرينلاند,هايتي,الهندية,الأندونيسية,الإنجليزية,الأيرلندية,أيسلندي,الإيطالي,الكازاخية,الخمير,كيروندي,لاو,اللاتفية,Lingara,اللتوانية,المقدونية,Malagascio,الماليزية,المالطية"+
                        ",المنغولية,الجبل الأسود,النيبالية,النرويجية,هولندي,Pasthu,البولندية,البرتغالية,الرومانية,الروسية,ساموا,صربي,Sestwana,السنهالية,السلوفاكية,سلوفيني,نديبيلي,الأسبانية,اللغة السويدية,السواحلية,التاغالوغية,الطاجيكية,ألماني,التايلاندية,التيغرينية" +
                        ",اللغة التركية,الأوكراني,الهنغارية,الأردية,الأوزبكي,الفيتنامية,Vonese";
                // Seven sectors, kept in the shared order art through sciences.
                lingueSettoriali = "فن,تجاري,صناعي,قانوني,دواء,ملاحة,علوم";
                this.specializzazione = "مترجم,مترجم,مترجم ومترجم";

            }
            else if (this.linguaDevice.Equals("zh"))
            {
                // Chinese labels, including lblEmail and lblIban, as in the Arabic and Russian
                // branches.
                this.lblAppName.Text = "替我说话";
                this.lblModificaInterprete.Text = "編輯您的數據";
                this.lblCodiceFiscale.Text = "税号";
                this.lblNome.Text = "名字";
                this.lblCognome.Text = "姓名";
                this.lblNazione.Text = "国籍";
                this.lblDataNascita.Text = "生於";
                this.lblSesso.Text = "性别";
                this.lblTelefono.Text = "电话";
                this.lblEmail.Text = "邮箱";
                this.lblIndirizzo.Text = "住址";
                this.lblResidenza.Text = "户口";
                this.lblIban.Text = "汇款信息";
                this.lblGG1.Text = "可從";
                this.lblGG2.Text = "最多";
                this.lblHH1.Text = "從幾小時開始";
                this.lblHH2.Text = "幾小時";
                this.lblLinguaMadre.Text = "母语";
                this.lblLinguaInterpretata.Text = "翻译语言";
                this.lblLinguaInterpretata2.Text = "口譯語言2";
                this.lblLinguaInterpretata3.Text = "口譯語言3";
                this.lblLinguaInterpretata4.Text = "口譯語言4";
                this.lblLinguaInterpretata5.Text = "口譯語言5";
                this.lblLinguaSettoriale.Text = "翻译领域";
                this.lblInvia.Text = "发送";

                // Two entries, so piSesso again ends with index 0 and index 1.
                sesso = "男性,女性";
                // Chinese names are mixed with a few Latin-script entries, such as Sant Maarten.
                // Split on '|' treats both kinds the same.
                nazioni = "阿富汗|阿爾巴尼亞|阿爾及利亞|安道爾|安哥拉|安圭拉|安提瓜和巴布達|荷屬安的列斯群島|沙特阿拉伯|阿根廷|" +
                        "亞美尼亞|阿魯巴|澳大利亞|奧地利|阿塞拜疆|巴哈馬|巴林|孟加拉國|巴巴多斯|比利時|伯利茲|貝寧|百慕大|不丹|白俄羅斯|玻利維亞|" +
                        "波斯尼亞|博茨瓦納|巴西|文萊|保加利亞|布基納法索|布隆迪|柬埔寨|喀麥隆|加拿大|佛得角|乍得|智利|中國|塞浦路斯|哥倫比亞|科摩羅|" +
                        "剛果|朝鮮|韓國|象牙海岸|哥斯達黎加|克羅地亞|古巴|丹麥|多米尼加|厄瓜多爾|埃及|薩爾瓦多|阿聯酋|厄立特里亞|愛沙尼亞|埃塞俄比亞|" +
                        "斐|菲律賓|芬蘭|法國|加蓬|岡比亞|格魯吉亞|德國|加納|牙買加|日本|直布羅陀|吉布提|約旦|英國|希臘|格林納達|格陵蘭|瓜達盧佩|關島|" +
                        "危地馬拉|圭亞那|法屬圭亞那|幾內亞|赤道幾內亞|幾內亞比紹|海地|洪都拉斯|香港|印度|印度尼西亞|伊朗|伊拉克|愛爾蘭|冰島|開曼群島|馬里亞納群島|" +
                        "法羅群島|馬紹爾群島|所羅門群島|特克斯和凱科斯群島|美屬維爾京群島|維爾京群島.K。|以色列|意大利|哈薩克斯坦|肯尼亞|科索沃|科威特|吉爾吉斯斯坦|老撾|" +
                        "萊索托|拉脫維亞|黎巴嫩|利比里亞|利比亞|列支敦士登|立陶宛|盧森堡|澳門|馬其頓|馬達加斯加|馬拉維|馬爾代夫|馬來西亞|馬里|馬耳他|摩洛哥|馬提尼克|毛里塔尼亞|毛里求斯|墨西哥|" +
                        "密克羅尼西亞|摩爾多瓦|蒙古|黑山|蒙特塞拉特|莫桑比克|緬甸|納米比亞|尼泊爾|尼加拉瓜|尼日爾|尼日利亞|挪威|新喀裡多尼亞|新西蘭|荷蘭|阿曼|巴基斯坦|巴勒斯坦|巴拿馬|" +
                        "巴布亞新幾內亞|巴拉圭|秘魯|法屬波利尼西亞|波蘭|葡萄牙|波多黎各|摩納哥公國|卡塔爾|Rep Dem剛|捷克共和國|多米尼加共和國|留尼汪/馬約特|羅馬尼亞|盧旺達|俄羅斯|薩摩亞|" +
                        "美屬薩摩亞|聖馬力諾|Sant Maarten|塞內加爾|塞爾維亞|塞舌爾|塞拉利昂|新加坡|敘利亞|斯洛伐克|斯洛文尼亞|索馬里|西班牙|斯里蘭卡|聖基茨和尼維斯|聖露西亞|聖皮埃爾和密克隆|" +
                        "聖文森特格林納丁斯|美利堅合眾國|梵蒂岡州|南非|南蘇丹|蘇丹|蘇里南|瑞典|瑞士|斯威士蘭|泰國|台灣|塔吉克斯坦|坦桑尼亞|多哥|特立尼達和多巴哥|突尼斯|土耳其|烏克蘭|" +
                        "烏干達|匈牙利|烏拉圭|烏茲別克斯坦|瓦努阿圖|委內瑞拉|越南|也門|贊比亞|津巴布韋";
                // Seven entries in the Monday-first order that piGG2 relies on.
                days = "星期一,星期二,星期三,星期四,星期五,安息日,星期天";
                // One piece boundary falls inside a name, "塞爾" + "維亞". Because the pieces are
                // joined before Split, it still yields a single entry.
                lingue = "中國,南非荷蘭語,阿爾巴尼亞人,阿姆哈拉語,阿拉伯語,亞美尼亞,阿塞拜疆,巴斯科,孟加拉,白俄羅斯,比斯拉馬語,緬甸語,波斯尼亞,保加利亞語,Camoriano,卡塔拉諾," +
                        "捷克,朝鮮的,克羅地亞,克里奧爾語,庫爾德人,丹麥,不丹文,猶太,愛沙尼亞語,法羅群島,波斯語,斐濟,芬蘭,法國,格魯吉亞,日本,希臘語,格陵蘭,海地,印地文,印度尼西亞,英語,愛爾蘭的" +
                        ",冰島,意大利,哈薩克人,高棉,基隆迪,老撾,拉脫維亞,Lingara,立陶宛,馬其頓,Malagascio,馬來西亞,馬耳他語,蒙,黑山,尼泊爾,挪威,荷蘭人,Pasthu,波蘭語,葡萄牙,羅馬尼亞,俄,薩摩亞,塞爾" +
                        "維亞,Sestwana,僧伽羅語,斯洛伐克,斯洛文尼亞,恩德貝勒,西班牙語,瑞典,斯瓦希裡,塔吉克,他加祿語,德國,泰國,提格雷語,土耳其,烏克蘭,匈牙利,烏爾都語,烏茲別克,越南,Vonese";
                // Seven sectors in the shared order.
                lingueSettoriali = "藝術,商業,工業,法律,醫藥,導航,科學";
                this.specializzazione = "翻譯員,翻譯者,口譯和筆譯";

            }
            else if (this.linguaDevice.Equals("da"))
            {
                // Danish labels leave lblEmail and lblIban with their XAML text.
                this.lblAppName.Text = "Tal for mig";
                this.lblModificaInterprete.Text = "Rediger dine data";
                this.lblCodiceFiscale.Text = "Personnummer";
                this.lblNome.Text = "Navn";
                this.lblCognome.Text = "Efternavn";
                this.lblNazione.Text = "Land";
                this.lblDataNascita.Text = "Født den";
                this.lblSesso.Text = "Køn";
                this.lblTelefono.Text = "Telefon";
                this.lblIndirizzo.Text = "Adresse";
                this.lblResidenza.Text = "Bopæl";
                this.lblGG1.Text = "Ledig fra";
                this.lblGG2.Text = "Indtil";
                this.lblHH1.Text = "Fra";
                this.lblHH2.Text = "På";
                this.lblLinguaMadre.Text = "Modersmål";
                // lblSpecializzazione is translated only in the Danish and Romanian branches.
                this.lblSpecializzazione.Text = "Specialisering";
                this.lblLinguaInterpretata.Text = "Fortolket sprog";
                this.lblLinguaInterpretata2.Text = "Fortolket sprog 2";
                this.lblLinguaInterpretata3.Text = "Fortolket sprog 3";
                this.lblLinguaInterpretata4.Text = "Fortolket sprog 4";
                this.lblLinguaInterpretata5.Text = "Fortolket sprog 5";
                this.lblLinguaSettoriale.Text = "Sektorsprog";
                this.lblInvia.Text = "INDSEND";

                // Two full words, giving two picker items.
                sesso = "Mandlige,Kvindelige";
                // Names split across pieces, such as "Burkina " + "Faso" and "St. Pierre og " +
                // "Miquelon", still come out of Split on '|' as one entry each: Burkina Faso and
                // St. Pierre og Miquelon.
                nazioni = "Afghanistan|Albanien|Algeriet|Andorra|Angola|Anguilla|Antigua og Barbuda|De Nederlandske Antiller|" +
                    "Saudi-Arabien|Argentine|Armenien|Aruba|Australien|Østrig|Aserbajdsjan|Bahamas|Bahrain|Bangladesh|Barbados|" +
                    "Belgien|Belize|Benin|Bermuda|Bhutan|Hviderusland|Bolivia|Bosnien|Botswana|Brasilien|Brunei|Bulgarien|Burkina " +
                    "Faso|Burundi|Cambodja|Cameroun|Canada|Kap Verde|Chad|Chile|Porcelæn|Cypern|Colombia|Comorerne|Congo|Nordkorea|" +
                    "Sydkorea|Elfenbenskysten|Costa Rica|Kroatien|Cuba|Danmark|Dominica|Ecuador|Egypten|El Salvador|De Forenede Arabiske " +
                    "Emirater|Eritrea|Estland|Etiopien|Fiji|Filippinerne|Finland|Frankrig|Gabon|Gambia|Georgien|Tyskland|Ghana|" +
                    "Jamaica|Japan|Gibraltar|Djibouti|Jordan|Storbritannien|Grækenland|Grenada|Grønland|Guadalupe|Guam|Guatemala|" +
                    "Guyana|Fransk Guyana|Guinea|Ækvatorialguinea|Guinea-Bissau|Haiti|Honduras|Hong Kong|Indien|Indonesien|" +
                    "Iran|Irak|Irland|Island|Caymanøerne|Marianerne|Færøerne|Marshalløerne|Salomonøerne|Turks- og Caicosøerne|" +
                    "U.S. Jomfruøer|Jomfruøerne.K.|Israel|Italien|Kasakhstan|Kenya|Kosovo|Kuwait|Kirgisistan|Laos|Lesotho|Letland|" +
                    "Libanon|Liberia|Libyen|Liechtenstein|Litauen|Luxembourg|Macao|Makedonien|Madagaskar|Malawi|Maldiverne|" +
                    "Malaysia|Mali|Malta|Marokko|Martinique|Mauritania|Mauritius|Mexico|Mikronesien|Moldova|Mongoliet|Montenegro|" +
                    "Montserrat|Mozambique|Myanmar|Namibia|Nepal|Nicaragua|Niger|Nigeria|Norge|Ny Kaledonien|New Zealand|Holland|" +
                    "Oman|Pakistan|Palæstina|Panama|Papua Ny Guinea|Paraguay|Peru|Fransk Polynesien|Polen|Portugal|Puerto Rico|" +
                    "Fyrstendømmet Monaco|Qatar|Rep Dem Congo|Tjekkiet|Den Dominikanske Republik|Genforening / Mayotte|Rumænien|" +
                    "Rwanda|Rusland|Samoa|Amerikansk Samoa|San Marino|Sant Maarten|Senegal|Serbien|Seychellerne|Sierra Leone|" +
                    "Singapore|Syrien|Slovakiet|Slovenien|Somalia|Spanien|Sri Lanka|St. Kitts og Nevis|St. Lucia|St. Pierre og " +
                    "Miquelon|St. Vincent Grenadiner|Amerikas Forenede Stater|Vatikanstaten|Sydafrika|Sydsudan|Sudan|Surinam|" +
                    "Sverige|Schweiz|Swaziland|Thailand|Taiwan|Tadsjikistan|Tanzania|Togo|Trinidad og Tobago|Tunesien|Kalkun|" +
                    "Ukraine|Uganda|Ungarn|Uruguay|Usbekistan|Vanuatu|Venezuela|Vietnam|Yemen|Zambia|Zimbabwe";
                // Mandag to Søndag. Choosing Fredag (index 4) leaves Fredag, Lørdag and Søndag in
                // piGG2.
                days = "Mandag,Tirsdag,Onsdag,Torsdag,Fredag,Lørdag,Søndag";
                // Dansk comes first. The list ends with Vietnamesisk, so the last item of each
                // language picker differs from most other languages.
                lingue = "Dansk,Afrikaans,Albansk,Amharisk,Arabisk,Armensk,Aserbajdsjansk,Basco,Bengalsk,Hviderussisk,Bislama,Burmesisk,Bosnisk,Bulgarsk,Camoriano,Catalano,Tjekkisk,Kinesisk,Korean,Kroatisk,Creole,Kurdisk,Dzongkha," +
                        "Jødisk,Estisk,Færøsk,Farsi,Fiji,Finsk,Fransk,Georgisk,Japansk,Græsk,Grønlandsk,Haitis,Hindi,Indonesisk,Engelsk,Irsk,Islandsk," +
                        "Italiensk,Kasakhisk,Khmer,Kirundi,Lao,Lettisk,Lingara,Litauisk,Makedonsk,Malagascio,Malaysiske,Maltesisk,Mongolsk,Montenegrinske,Nepalesiske," +
                        "Norsk,Hollandsk,Pasthu,Polsk,Portugisisk,Rumænsk,Russisk,Samoan,Serbisk,Sestwana,Sinhalesisk,Slovakisk,Slovensk,Ndebele,Spansk,Svensk,Swahili,Tajik," +
                        "Tagalog,Tysk,Thai,Tigrinya,Tyrkisk,Ukrainsk,Ungarsk,Urdu,Usbekisk,Vietnamesisk";
                // Seven sectors in the shared order, with "juridiske" at index 3.
                lingueSettoriali = "kunst,kommerciel,industrielle,juridiske,medicin,navigation,videnskaber";
                // This string has a space after each comma, and Split does not trim. So the second
                // and third picker entries here start with a space.
                this.specializzazione = "Tolk, Oversætter, Tolk og Oversætter";

            }
            else if (this.linguaDevice.Equals("ro"))
            {
                // Romanian labels leave lblEmail and lblIban with their XAML text.
                this.lblAppName.Text = "Vorbește pentru mine";
                this.lblModificaInterprete.Text = "Modificați-vă datele";
                this.lblCodiceFiscale.Text = "Codul fiscal";
                this.lblNome.Text = "Nume";
                this.lblCognome.Text = "Nume de familie";
                this.lblNazione.Text = "Națiune";
                this.lblDataNascita.Text = "Născut pe";
                this.lblSesso.Text = "Sex";
                this.lblTelefono.Text = "Telefon";
                this.lblIndirizzo.Text = "Adresa";
                this.lblResidenza.Text = "Reședință";
                this.lblGG1.Text = "Disponibil de la";
                this.lblGG2.Text = "Pană la";
                this.lblHH1.Text = "De";
                this.lblHH2.Text = "La";
                this.lblLinguaMadre.Text = "Limba maternă";
                this.lblSpecializzazione.Text = "Specializare";
                this.lblLinguaInterpretata.Text = "Limba tradusă";
                this.lblLinguaInterpretata2.Text = "Limba tradusă 2";
                this.lblLinguaInterpretata3.Text = "Limba tradusă 3";
                this.lblLinguaInterpretata4.Text = "Limba tradusă 4";
                this.lblLinguaInterpretata5.Text = "Limba tradusă 5";
                this.lblLinguaSettoriale.Text = "Limbajul sectorial";
                this.lblInvia.Text = "TRIMITE";


                // Same "M,F" pair as Italian, French, Portuguese and English.
                sesso = "M,F";
                // Here most pieces begin with the '|' rather than end with it. Either way, the
                // separator sits on exactly one side of each join, so no empty entry and no fused
                // name appears.
                nazioni = "Afghanistan|Albania|Algeria|Andorra|Angola|Anguilla|Antigua și Barbuda|Antilele Olandeze" +
                    "|Arabia Saudită|Argentina|Armenia|Aruba|Australia|Austria|Azerbaidjan|Bahamas|Bahrain|Bangladesh" +
                    "|Barbados|Belgia|Belize|Benin|Bermude|Butan|Bielorusia|Bolivia|Bosnia|Botswana|Brazilia|Brunei|" +
                    "Bulgaria|Burkina Faso|Burundi|Cambogia|Camerun|Canada|Capul Verde|Ciad|Chile|China|Cipru|Columbia" +
                    "|Comore|Congo|Coreea de Nord|Coreea de Sud|Coasta de Fildeș|Costa Rica|Croația|Cuba|Danemarca" +
                    "|Dominica|Ecuador|Egipt|El Salvador|Emiratele Arabe Unite|Eritrea|Estonia|Etiopia|Fiji|Filipine" +
                    "|Finlanda|Franța|Gabon|Gambia|Georgia|Germania|Ghana|Jamaica|Japonia|Gibraltar|Djibouti|Iordania|" +
                    "Marea Britanie|Grecia|Grenada|Groenlanda|Guadalupe|Guam|Guatemala|Guyana|Guiana Franceză|Guineea" +
                    "|Guineea Ecuatorială|Guineea-Bissau|Haiti|Honduras|Hong Kong|India|Indonezia|Iran|Irak|Irlanda" +
                    "|Islanda|Insulele Cayman|Insulele Mariana|Insulele Feroe|Insulele Marshall|Insulele Solomon|" +
                    "Insulele Turks și Caicos|Insulele Virgine SUA|Virgin Islands.K.|Israel|Italia|Kazahstan|Kenia" +
                    "|Kosovo|Kuweit|Kyrgyzstan|Laos|Lesotho|Letonia|Liban|Liberia|Libia|Lichtenstein|Lituania" +
                    "|Luxemburg|Macao|Macedonia|Madagascar|Malawi|Maldive|Malaezia|Mali|Malta|Maroc|Martinica" +
                    "|Mauritaniei|Mauritius|Mexic|Micronezia|Moldova|Mongolia|Muntenegru|Montserrat|Mozambic|Myanmar" +
                    "|Namibia|Nepal|Nicaragua|Niger|Nigeria|Norvegia|Noua Caledonie|Noua Zeelandă|Olanda|Oman|Pakistan" +
                    "|Palestina|Panama|Papua Noua Guinee|Paraguay|Peru|Polinezia Franceză|Polonia|Portugalia|Puerto Rico" +
                    "|Principatul Monaco|Qatar|Rep Dem Congo|Republica Cehă|Republica Dominicană|Reunion / Mayotte|" +
                    "România|Rwanda|Rusia|Samoa|Samoa americană|San Marino|Sant Maarten|Senegal|Serbia|Seychelles|" +
                    "Sierra Leone|Singapur|Siria|Slovacia|Slovenia|Somalia|Spania|Sri Lanka|Sf. Kitts și Nevis|St Lucia" +
                    "|St Pierre și Miquelon|St Vincent Grenadines|Statele Unite ale Americii|Statul Vatican|Africa de Sud" +
                    "|Sudanul de Sud|Sudan|Suriname|Suedia|Elveția|Swaziland|Tailanda|Taiwan|Tajikistan|Tanzania" +
                    "|Togo|Trinidad și Tobago|Tunisia|Turcia|Ucraina|Uganda|Ungaria|Uruguay|Uzbekistan|Vanuatu" +
                    "|Venezuela|Vietnam|Yemenul|Zambia|Zimbabwe";
                // Luni to Duminica, seven entries in the Monday-first order.
                days = "Luni,Marti,Miercuri,Joi,Vineri,Sambata,Duminica";
                // Românesc comes first. The later pieces begin with a comma, so each join yields a
                // separator without an empty item.
                lingue = "Românesc,Afrikaans,Albaneză,Amharică,Arab,Armean,Azeră,Basco,Bengali,Belarus,Bislama,Birmanez,Bosniac,Bulgară,Camoriano,Catalano" +
                        ",Cehă,Chineză,Coreeană,Croat,Creol,Kurdă,Daneză,Dzongkha,Evreiesc,Eston,Faroese,Farsi,Fijiană,Finlandeză,Franceză,Georgian,Japoneză,Greacă" +
                        ",Groenlandeză,Haiti,Hindi,Indoneziană,Engleză,Irlandez,Islandeză,Italiană,Kazahă,Khmeră,Kirundi,Lao,Letonă,Lingara,Lituaniană,Macedonean" +
                        ",Malagascio,Malaezia,Maltez,Mongol,Muntenegru,Nepaleze,Norvegiană,Olandeză,Pasthu,Polonez,Portugheză,Rusă,Samoan,Sârbă,Sestwana,Sinhaleză" +
                        ",Slovacă,Sloven,Ndebele,Spaniolă,Suedeză,Swahili,Tadjică,Tagalogă,Germană,Tailandez,Tigrinya,Turcă,Ucraineană,Maghiar,Urdu,Uzbecă,Vietnameză";
                // Seven sectors in the shared order.
                lingueSettoriali = "artă,comercial,industrial,legal,medicină,navigare,științe";
                this.specializzazione = "Interpret,Traducător,Interpret și Traducător";

            }
            else if (this.linguaDevice.Equals("it") != true)
            {
                // The Italian case was caught first, so this condition holds for every language
                // not matched above, such as "en", "nl" or "ja". This branch is the fallback that
                // supplies English texts and lists.
                this.lblAppName.Text = "Speak for me";
                this.lblModificaInterprete.Text = "Edit your data";
                this.lblCodiceFiscale.Text = "Fiscal Code";
                this.lblNome.Text = "Name";
                this.lblCognome.Text = "Surname";
                this.lblNazione.Text = "Nation";
                this.lblDataNascita.Text = "Born on";
                this.lblSesso.Text = "Sex";
                this.lblTelefono.Text = "Phone number";
                this.lblIndirizzo.Text = "Address";
                this.lblResidenza.Text = "Residence";
                this.lblGG1.Text = "Available from";
                this.lblGG2.Text = "Until the";
                this.lblHH1.Text = "From";
                this.lblHH2.Text = "At";
                this.lblLinguaMadre.Text = "Mother Tongue";
                this.lblLinguaInterpretata.Text = "Language Interpreted";
                this.lblLinguaInterpretata2.Text = "Language Interpreted 2";
                this.lblLinguaInterpretata3.Text = "Language Interpreted 3";
                this.lblLinguaInterpretata4.Text = "Language Interpreted 4";
                this.lblLinguaInterpretata5.Text = "Language Interpreted 5";
                this.lblLinguaSettoriale.Text = "Sectorial Language";
                this.lblInvia.Text = "SEND";

                // Same "M,F" pair, so piSesso is identical to the Italian one.
                sesso = "M,F";
                // The apostrophe in "Korea Dem People's Rep" needs no escaping inside a C# string.
                // Names with commas, like the two Virgin Islands entries, stay whole because only
                // '|' splits.
                nazioni = "Afghanistan|Albania|Algeria|American Samoa|Andorra|Angola|Anguilla|Antigua and Barbuda|" +
                    "Argentine|Armenia|Aruba|Australia|Austria|Azerbaijan|Bahamas|Bahrain|Bangladesh|Barbados|" +
                    "Belarus|Belgium|Belize|Benin|Bermuda|Bhutan|Bolivia|Bosnia and Herzegovina|Botswana|Brazil|" +
                    "Brunei|Bulgaria|Burkina Faso|Burundi|Cambodia|Cameroon|Canada|Cape Verde|Cayman Islands|" +
                    "Chad|Chile|China|Colombia|Comoros|Congo|Costa Rica|Croatia|Cuba|Cyprus|Czech Republic|Denmark|" +
                    "Dominica|Dominican Republic|DR Congo|Ecuador|Egypt|El Salvador|Equatorial Guinea|Eritrea|" +
                    "Estonia|Ethiopia|Faroe Islands|Fiji|Finland|France|French Guiana|French Polynesia|Gabon|Gambia|" +
                    "Georgia|Germany|Ghana|Gibraltar|Greece|Greenland|Grenada|Guadeloupe|Guam|Guatemala|Guinea|" +
                    "Guinea-Bissau|Guyana|Haiti|Honduras|Hong Kong|Hungary|Iceland|India|Indonesia|Iran|Iraq|Ireland|" +
                    "Israel|Italy|Ivory Coast|Jamaica|Japan|Jibouti|Jordan|Kazakhstan|Kenya|Korea Dem People's Rep|" +
                    "Korea Republic of|Kosovo|Kuwait|Kyrgyzstan|Laos PDR|Latvia|Lebanon|Lesotho|Liberia|Libya|" +
                    "Liechtenstein|Lithuania|Luxembourg|Macau|Macedonia|Madagascar|Malawi|Malaysia|Maldives|Mali|" +
                    "Malta|Marshall Islands|Martinique|Mauritania|Mauritius|Mexico|Micronesia|Moldova|Monaco|" +
                    "Mongolia|Montenegro|Montserrat|Morocco|Mozambique|Myanmar|Namibia|Nepal|Netherlands|" +
                    "Netherlands Antilles|New Caledonia|New Zealand|Nicaragua|Niger|Nigeria|Northern Mariana Islands|" +
                    "Norway|Oman|Pakistan|Palestinian Territory|Panama|Papua New Guinea|Paraguay|Peru|Philippines|" +
                    "Poland|Portugal|Puerto Rico|Qatar|Reunion/Mayotte|Romania|Russia|Rwanda|Samoa|San Marino|" +
                    "Saudi Arabia|Senegal|Serbia|Seychelles|Sierra Leone|Singapore|Sint Maarten|Slovakia|" +
                    "Slovenia|Solomon Islands|Somalia|South Africa|South Sudan|Spain|Sri Lanka|St Kitts and Nevis|" +
                    "St Lucia|St Pierre and Miquelon|St Vincent Grenadines|Sudan|Suriname|Swaziland|Sweden|" +
                    "Switzerland|Syria|Taiwan|Tajikistan|Tanzania|Thailand|Togo|Trinidad and Tobago|Tunisia|Turkey|" +
                    "Turks and Caicos Islands|Uganda|Ukraine|United Arab Emirates|United Kingdom|United States|" +
                    "Uruguay|Uzbekistan|Vanuatu|Vatican City|Venezuela|Vietnam|Virgin Islands, British|" +
                    "Virgin Islands, U.S.|Yemen|Zambia|Zimbabwe";
                // Monday to Sunday. This is the list behind the Wednesday example in the piGG1
                // handler comment.
                days = "Monday,Tuesday,Wednesday,Thursday,Friday,Saturday,Sunday";
                // English comes first, and the rest follows English spelling. Index 38 here is not
                // the same language as index 38 in the Italian list.
                lingue = "English,Afrikaans,Albanian,Amharic,Arabic,Armenian,Azerbaijani,Basque,Belarusian,Bengali," +
                    "Bislama,Bosnian,Bulgarian,Burmese,Camoriano,Catalan,Chinese,Creole,Croatian,Czech,Danish,Dutch," +
                    "Dzongkha,Estonian,Faroese,Farsi,Fijian,Finnish,French,Georgian,German,Greek,Greenlandic,Haitian," +
                    "Hindi,Hungarian,Icelandic,Indonesian,Irish,Italian,Japanese,Jewish,Kazakh,Khmer,Kirundi,Korean," +
                    "Kurdish,Lao,Latvian,Lingara,Lithuanian,Macedonian,Malagascio,Malaysian,Maltese,Mongolian,Montenegrin" +
                    ",Nepalese,Norwegian,Pasthu,Polish,Portuguese,Romanian,Russian,Samoan,Serbian,Sestwana,Sinhalese,Slovak" +
                    ",Slovenian,Somali,Spanish,Swahili,Swedish,Tagalog,Tajik,Thai,Tigrinya,Turkish,Ukrainian,Urdu,Uzbek," +
                    "Vietnamese,Vonese";
                // Seven sectors in the shared order, from "art" to "sciences".
                lingueSettoriali = "art,commercial,industrial,legal,medicine,navigation,sciences";
                // Three entries without spaces: Interpreter, Translator, and Interpreter and
                // Translator.
                this.specializzazione = "Interpreter,Translator,Interpreter and Translator";

            }

            // Each branch must set sesso, nazioni, days, lingue, lingueSettoriali and
            // specializzazione before this point, because every one of them is split below. The
            // English fallback ensures that whenever this constructor runs.
            string[] sessi = sesso.Split(',');
            // Picker items are added in the order of the string. Split keeps every piece, so a
            // doubled or trailing separator would add an empty entry.
            for (int i = 0; i < sessi.Length; i++)
            {
                // Each piece is added as it is. With "M,F" that gives "M" at index 0 and "F" at
                // index 1.
                this.piSesso.Items.Add(sessi[i]);
            }
            // Country names are split on '|' and not on ',' because some names contain a comma,
            // such as "Virgin Islands, British" in the English list. Splitting that list on ','
            // would break such a name into two picker entries.
            string[] listaNazioni = nazioni.Split('|');
            for (int i = 0; i < listaNazioni.Length; i++)
            {
                // Each name becomes one item in string order, so a piNazione index is only a
                // position in this language's list.
                this.piNazione.Items.Add(listaNazioni[i]);
            }
            // This split fills piGG1. The same field is split again in the piGG1 handler to fill
            // piGG2.
            string[] listaGiorni = days.Split(',');
            for (int i = 0; i < listaGiorni.Length; i++)
            {
                // piGG1 receives all seven days. In this constructor piGG2 receives items only
                // through the handler, after a start day is chosen.
                this.piGG1.Items.Add(listaGiorni[i]);
            }
            // One list fills the mother-tongue picker and all five interpreted-language pickers,
            // so they always offer the same choices in the same order.
            string[] listaLingue = lingue.Split(',');
            for (int i = 0; i < listaLingue.Length; i++)
            {
                // All six pickers are filled inside one loop, so their indexes stay aligned. After
                // the loop, index 5 names the same language in each of them, for example Armeno in
                // Italian.
                this.piLinguaMadre.Items.Add(listaLingue[i]);
                this.piLinguaInterpretata.Items.Add(listaLingue[i]);
                this.piLinguaInterpretata2.Items.Add(listaLingue[i]);
                this.piLinguaInterpretata3.Items.Add(listaLingue[i]);
                this.piLinguaInterpretata4.Items.Add(listaLingue[i]);
                this.piLinguaInterpretata5.Items.Add(listaLingue[i]);
            }
            string[] listaLingueSettoriali = lingueSettoriali.Split(',');
            for (int i = 0; i < listaLingueSettoriali.Length; i++)
            {
                // piLinguaSettoriale receives seven items, one per sector, at indexes 0 to 6.
                this.piLinguaSettoriale.Items.Add(listaLingueSettoriali[i]);
            }
            // Split is on ',' only. Any spaces around an entry remain part of the item text.
            string[] specializzazioni = specializzazione.Split(',');
            for (int i = 0; i < specializzazioni.Length; i++)
            {
                // piSpecializzazione receives three items, at indexes 0 to 2.
                this.piSpecializzazione.Items.Add(specializzazioni[i]);
            }
            // piGG2 offers only the days from the chosen start day to the end of the week, so the
            // "until" day can never come before the "from" day. For example, picking the third day
            // (index 2) refills piGG2 with five entries, Wednesday to Sunday in English.
            this.piGG1.SelectedIndexChanged += (object sender, EventArgs e) => {
                // This value is used directly as the first array index, so the handler expects
                // SelectedIndex to be 0 or more when it runs.
                int giorno1Selezionato = this.piGG1.SelectedIndex;
                // Clearing piGG2 also drops any earlier "until" choice, so that choice must be
                // picked again after every change of start day.
                this.piGG2.Items.Clear();
                // The days field is read when the event fires, not when the handler is attached.
                // Its value is the one the language branch set in this constructor.
                string[] giorni = days.Split(',');
                // The loop starts at the chosen index instead of 0. Choosing index 4 adds items 4,
                // 5 and 6 (Friday, Saturday and Sunday in English), and choosing index 6 adds only
                // Sunday.
                for (int i = giorno1Selezionato; i < giorni.Length; i++)
                {
                    // Items go into the cleared list, so piGG2 index 0 always holds the chosen
                    // start day. A piGG2 index k stands for day k plus the piGG1 index: with start
                    // index 2, piGG2 index 1 is day 3, Thursday in English.
                    this.piGG2.Items.Add(giorni[i]);
                }
            };
            // The handler above is attached before the saved profile loads. So if GetInterprete
            // selects a start day, piGG2 is filled from that day at once.
            this.GetInterprete();
            // Only tablets subscribe to SizeChanged, so OnSizeChanged never runs on phones.
            if (Device.Idiom == TargetIdiom.Tablet)
                SizeChanged += OnSizeChanged;

        }

        #endregion

    }
}
