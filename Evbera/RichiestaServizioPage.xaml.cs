/*
 * Builds a request form localized by device language, checks the input, device permissions,
 * connectivity and GPS in a fixed order, then posts the request with the current coordinates to
 * the server and reacts to its reply. The constructor fills labels and pickers from the two-letter
 * language code and restores saved values from CrossSettings. Invia handles one tap on the send
 * button: it stops at the first failing check, or on success starts an asynchronous form post on
 * the page's single WebClient, whose reply InviaCompleted interprets. Message popups get their
 * text through the settings keys "isMessage" and "messaggio", which are written before each popup
 * is pushed. LogGPSNonAttivo posts a log entry through the same WebClient, and OpenLinkBanner
 * reuses one stored popup instance as an in-app browser.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Text;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Connectivity;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Settings;

using Rg.Plugins.Popup.Extensions;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RichiestaServizioPage : ContentPage
    {
        /// <summary>
        /// The field stays "" until Invia copies the Entry text into it.
        /// </summary>
        string telefono = "";
        /// <summary>
        /// Read once from settings in the constructor and not assigned anywhere else on this page.
        /// Every branch that depends on the service type compares it by exact text, so a stored
        /// value with a different spelling or case is treated as none of "Traduci per me", "Parla
        /// per me" or "Parla con me". It is saved back to settings unchanged before each post.
        /// </summary>
        string tipoServizio;
        /// <summary>
        /// Scratch text for the next popup. Each branch that uses it overwrites it with a localized
        /// message and at once copies it into the "messaggio" setting, so the value left here
        /// between calls has no meaning of its own.
        /// </summary>
        string messaggio;
        /// <summary>
        /// Set once in the constructor and then only compared. The comparisons use exact,
        /// case-sensitive Equals against lowercase literals, which matches the lowercase codes that
        /// TwoLetterISOLanguageName returns. It is also posted with each request and upper-cased
        /// inside error reports.
        /// </summary>
        string linguaDevice;
        /// <summary>
        /// This and the next two fields hold comma-separated source text for the pickers. One
        /// language branch in the constructor sets them and the constructor splits them; no other
        /// method reads them.
        /// </summary>
        string sesso;
        string lingue;
        string lingueSettoriali;
        /// <summary>
        /// Null unless the device language is "it". OpenLinkBanner passes it to the popup's web
        /// view as the page address.
        /// </summary>
        string urlBanner;
        /// <summary>
        /// This starts as "no" to match the inactive recording icon set in the XAML. It is posted
        /// even for "Traduci per me", where the toggle is hidden.
        /// </summary>
        string richiestaRegistrazione = "no";
        /// <summary>
        /// Boolean twin of richiestaRegistrazione: false goes with "no" and true with "si".
        /// Registrazione reads it to pick the new icon and string, then flips it.
        /// </summary>
        bool registrazione;
        /// <summary>
        /// Created once in the constructor and shared by OnSizeChanged and OpenLinkBanner. Because
        /// the same object is pushed again on each banner tap, any setting made on it earlier is
        /// still in place the next time it opens.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;
        /// <summary>
        /// A single WebClient is created per page and shared by Invia and LogGPSNonAttivo, so both
        /// posts report completion through the same event.
        /// </summary>
        WebClient webClient;
        /// <summary>
        /// True means InviaCompleted has not yet been attached to webClient. It becomes false after
        /// the first successful send and is never reset.
        /// </summary>
        bool collegaInviaCompleted = true;

        /// <summary>
        /// Order matters here. Controls exist only after InitializeComponent, the localized lists
        /// are loaded into the pickers before saved values are restored, and the service type is
        /// read before the frames are shown or hidden. Nothing in the constructor reaches the
        /// network; the WebClient is only created.
        /// </summary>
        public RichiestaServizioPage()
        {
            // InitializeComponent builds the XAML controls and assigns the named fields. Every
            // label, picker and frame touched below is used only after this call returns.
            InitializeComponent();

            // This instance is kept for the banner popup and for resizing its web views. Message
            // popups use new instances.
            messaggiPopupPage = new MessaggiPopupPage();

            // This is the two-letter ISO code, for example "it" for it-IT or "es" for es-MX. Every
            // localization branch in this page compares against it, and an unmatched code falls to
            // the English texts.
            linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            // No handler is attached here. InviaCompleted is subscribed inside Invia, after the
            // first upload has started, and the collegaInviaCompleted flag keeps that to a single
            // subscription.
            webClient = new WebClient();

            // Only the Italian branch sets the banner image and link and makes slBanner visible.
            // On every other language the banner stays hidden and urlBanner stays null.
            if (linguaDevice.Equals("it"))
            {
                // Only in this branch are the labels left with the texts defined in the XAML.
                // Every other branch overwrites them with its own translations.
                imgBanner.Source = "pub.png";
                urlBanner = "https://interpreti.example/lavora-con-noi/interprete-on-line/";
                // slBanner is made visible only here. On any other device language the banner
                // remains as the XAML declares it.
                slBanner.IsVisible = true;

                // The first entry "--" appears in every sesso list and maps to "--" when the
                // request is sent. The order must be "--", male, female, because Invia maps by
                // index.
                sesso = "--,M,F";
                // Each lingue list is in alphabetical order for its own language, so the same
                // index means different languages across locales. The lists are not all the same
                // length either.
                lingue = "Afrikaans,Albanese,Amharico,Arabo,Armeno,Azero,Basco,Bengalese,Bielorusso,Birmano,Bislama,Bosniaco,Bulgaro,Camoriano,Catalano,Ceco,Cinese,Coreano,Creolo,Croato,Curdo,Danese,Dzongkha,Ebraico,Estone,Faroese,Farsi,Figiano,Finlandese,Francese,Georgiano,Giapponese,Greco,Groenlandese,Haitiano,Hindi,Indonesiano,Inglese,Irlandese,Islandese,Italiano,Kazako,Khmer,Kirundi,Lao,Lettone,Lingara,Lituano,Macedone,Malagascio,Malese,Maltese,Mongolo,Montenegrino,Nepalese,Norvegese,Olandese,Pasthu,Polacco,Portoghese,Rumeno,Russo,Samoan,Serbo,Sestwana,Singalese,Slovacco,Sloveno,Somalo,Spagnolo,Svedese,Swahili,Tagalog,Tagiko,Tedesco,Thailandese,Tigrino,Turco,Ucraino,Ungherese,Urdu,Uzbeko,Vietnamita,Vonese";
                // The sector lists mean the same thing at each position in every branch: art,
                // commercial, industrial, legal, medicine, navigation, sciences. Only the display
                // text differs, and that display text is what Invia posts.
                lingueSettoriali = "arte,commerciale,industriale,legale,medicina,navigazione,scienze";
            }
            else if (linguaDevice.Equals("es"))
            {
                // Each non-Italian branch sets the same nine labels in the same order and then the
                // three list strings. A language added here also needs a matching branch in every
                // message chain below, otherwise those chains fall through to their English text
                // for it.
                lblAppName.Text = "Habla por mi";
                lblRichiestaServizio.Text = "Solicitud de servicio";
                lblLinguaRichiesta.Text = "Idioma requerido";
                lblLinguaTraduzione.Text = "Idioma de traducción";
                lblSettore.Text = "Sector";
                lblGenereInterprete.Text = "Género del intérprete";
                lblTelefono.Text = "Teléfono";
                lblRegistrazione.Text = "Grabación";
                lblInvia.Text = "ENVIAR"; 
                sesso = "--,Masculino,Hembra";
                // Because the posted language is the picker text, a request for German arrives as
                // "Alemán" from a Spanish device and as "German" from an English one.
                lingue = "Africaans,Albanés,Alemán,Amárico,Árabe,Armenio,Azerbaiyán,Basco,Bengalí,Bielorruso,Birmano,Bislama,Bosnio,Búlgaro,Camoriano,Catalano,Checo,Chino,Coreano,Criollo,Croata,Danés,Dzongkha,Eslovaco,Esloveno,Español,Estonia,Faroese,Farsi,Finlandés,Fiyiano,Francés,Georgiano,Griego,Groenlandia,Haitiano,Hindi,Holandés,Húngaro,Indonesio,Inglés,Irlandés,Islandés,Italiano,Japonés,Judío,Kazaja,Khmer,Kirundi,Kurdo,Lao,Letón,Lingara,Lituano,Macedonia,Malagascio,Malasio,Maltés,Mongol,Montenegrino,Nepalés,Noruego,Pasthu,Polaco,Portugués,Rumano,Ruso,Samoano,Serbio,Sestwana,Sinhalese,Somalí,Suajili,Sueco,Tagalog,Tailandés,Tayiko,Tigriño,Turco,Ucranio,Urdu,Uzbeko,Vietnamita,Vonese";
                lingueSettoriali = "arte,comercial,industrial,legal,medicina,navegación,ciencias";
            }
            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
                lblRichiestaServizio.Text = "Demande de service";
                lblLinguaRichiesta.Text = "Langue requise";
                lblLinguaTraduzione.Text = "Langue de traduction";
                lblSettore.Text = "Secteur";
                lblGenereInterprete.Text = "Genre de l'interprète";
                lblTelefono.Text = "Téléphone";
                lblRegistrazione.Text = "Enregistrement";
                lblInvia.Text = "ENVOI";   
                sesso = "--,M,F";
                // The French list is sorted by French names, so index 4 is "Anglais" here while
                // index 4 in the Italian list is "Armeno". Code that works with language indexes
                // cannot carry them from one locale to another.
                lingue = "Afrikaans,Albanais,Allemand,Amharique,Anglais,Arabe,Arménien,Azerbaïdjanais,Basco,Bengali,Bichlamar,Biélorusse,Birman,Bosnie,Bulgare,Camoriano,Catalano,Chinois,Cinghalais,Coréen,Créole,Croate,Danois,Dzongkha,Espagnol,Estonien,Féroïen,Fidjien,Finnois,Français,Géorgien,Grec,Groenlandais,Haïtien,Hindi,Hongrois,Indonésien,Irlandais,Islandais,Italien,Japonais,Juif,Kazakh,Khmère,Kirundi,Kurde,Lao,Letton,Lingara,Lituanien,Macédoine,Malagascio,Malaisie,Maltais,Mongol,Monténégrin,Néerlandais,Népalais,Norvégien,Ourdou,Ouzbek,Pasthu,Persan,Polonais,Portugais,Roumain,Russe,Samoan,Serbe,Sestwana,Slovaque,Slovène,Somali,Suédois,Swahili,Tadjik,Tagalog,Tchèque,Thaï,Tigrinya,Turc,Ukrainien,Vietnamien,Vonese";
                lingueSettoriali = "art,commercial,industriel,juridique,médecine,navigation,sciences";
            }
            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
                lblRichiestaServizio.Text = "Pedido de serviço";
                lblLinguaRichiesta.Text = "Idioma requerido";
                lblLinguaTraduzione.Text = "Idioma de tradução";
                lblSettore.Text = "Setor";
                lblGenereInterprete.Text = "Gênero do intérprete";
                lblTelefono.Text = "Telefone";
                lblRegistrazione.Text = "Gravação";
                lblInvia.Text = "SEND";
                sesso = "--,M,F";
                lingue = "Afrikaans,Albanês,Alemão,Amárico,Árabe,Armênio,Azerbaijano,Basco,Bengali,Bielorrusso,Birmanês,Bislama,Bosnian,Búlgaro,Camoriano,Catalano,Chinês,Cingalês,Coreano,Crioulo,Croata,Curdo,Dinamarquês,Dzongkha,Eslovaco,Esloveno,Espanhol,Estoniano,Faroese,Farsi,Fiji,Finlandês,Francês,Georgiano,Grego,Groenlandês,Haitiano,Hindi,Holandês,Húngaro,Indonésio,Inglês,Irlandês,Islandês,Italiano,Japonês,Judaico,Kazakh,Khmer,Kirundi,Lao,Letão,Lingara,Lituano,Macedônio,Malagascio,Malaysian,Maltês,Mongol,Montenegrino,Nepalês,Norueguês,Pasthu,Polonês,Português,Romeno,Russo,Samoano,Sérvio,Sestwana,Somali,Sueco,Swahili,Tagalog,Tajik,Tcheco,Thai,Tigrinya,Turco,Ucraniano,Urdu,Uzbek,Vietnamita,Vonese";
                lingueSettoriali = "arte,comercial,industrial,legal,medicina,navegação,ciência";
            }
            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";
                lblRichiestaServizio.Text = "Запрос услуги";
                lblLinguaRichiesta.Text = "востребованный язык";
                lblLinguaTraduzione.Text = "Язык перевода";
                lblSettore.Text = "сектор";
                lblGenereInterprete.Text = "пол интерпретатора";
                lblTelefono.Text = "телефон";
                lblRegistrazione.Text = "регистрация";   
                lblInvia.Text = "выслать";
                sesso = "--,Мужской,Женский";
                // Entries written in Latin script sort before the Cyrillic ones, so this list
                // starts with names such as "Camoriano" and "Dzongkha" rather than in Russian
                // alphabetical order from its first item.
                lingue = "Camoriano,Dzongkha,Fijian,Lingara,Malagascio,Ndebele,Pasthu,Sestwana,Vonese,азербайджанец,албанский,амхарский,английский,арабский,армянин,африкаанс,Баско,Белорусский,бенгальский,бирманский,Бислама,болгарский,боснийский,венгерский,вьетнамский,гаитянский,гренландский,греческий,грузинский,датский,индонезийский,ирландский,исландский,испанский,итальянский,иудейский,казах,Каталано,кирунди,китайский,корейский,креольский,курдский,кхмерский,лао,латышский,литовский,македонский,малазийский,мальтийский,монгольский,немецкий,непалец,нидерландский,норвежский,полировать,португальский,румынский,русский,Самоанский,сербский,сингалец,словацкий,словенский,суахили,тагальского,таджикский,тайский,тигринья,турецкий,узбек,украинский,урду,Фарерская,фарси,финский,французский,хинди,хорватский,черногорец,чешский,шведский,эстонский,японский";
                lingueSettoriali = "искусство,коммерческая,промышленные,правовой,медицина,навигация,науки";
            }
            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";
                lblRichiestaServizio.Text = "Serviceanfrage";
                lblLinguaRichiesta.Text = "Sprache angefordert";
                lblLinguaTraduzione.Text = "Übersetzungssprache";
                lblSettore.Text = "Sektor";
                lblGenereInterprete.Text = "Gender-dolmetscher";
                lblTelefono.Text = "Telefon";
                lblRegistrazione.Text = "Anmeldung";
                lblInvia.Text = "SENDEN";  
                sesso = "--,Männlich,Weiblich";
                lingue = "Afrikaans,Albanisch,Amharisch,Arabisch,Armenisch,Azerbaijani,Basco,Bengali,Birmanisch,Bislama,Bosnisch,Bulgarisch,Camoriano,Catalano,Chinesisch,Deutsch,Dzongkha,Dänisch,Englisch,Estnisch,Farsi,Fidschianischen,Finnisch,Französisch,Färöisch,Georgisch,Griechisch,Grönländisch,Haitianer,Hindi,Holländisch,Indonesier,Irisch,Isländisch,Italienisch,Japanisch,Jüdisch,Kasachisch,Khmer,Kirundi,Koreanisch,Kreole,Kroatisch,Kurdisch,Lao,Lettisch,Lingara,Litauisch,Malagascio,Malaysisch,Maltesisch,Mazedonisch,Mongolisch,Montenegros,Ndebele,Nepalese,Norwegisch,Pasthu,Polnisch,Portugiesisch,Rumänisch,Russisch,Samoaner,Schwedisch,Serbisch,Sestwana,Singhalesen,Slowakisch,Slowenisch,Spanisch,Swahili,Tagalog,Tajik,Thailändisch,Tigrinya,Tschechisch,Türkisch,Ukrainisch,Ungarisch,Urdu,Usbekisch,Vietnamesisch,Vonese,Weißrusse";
                lingueSettoriali = "kunst,kommerziell,industriell,legal,medizin,navigation,wissenschaften";
            }
            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";
                lblRichiestaServizio.Text = "طلب الخدمة";
                lblLinguaRichiesta.Text = "اللغة المطلوبة";
                lblLinguaTraduzione.Text = "لغة الترجمة";
                lblSettore.Text = "قطاع";
                lblGenereInterprete.Text = "مترجم الجنس";
                lblTelefono.Text = "هاتف";
                lblRegistrazione.Text = "تسجيل";
                lblInvia.Text = "إرسال";
                sesso = "--,الذكر,أنثى";
                // Some names, such as "Camoriano" and "Lingara", stay in Latin script inside the
                // Arabic list. They are shown and posted exactly as written.
                lingue = "الأفريكانية,الألبانية,الأمهرية,العربية,الأرميني,أذربيجان,باسكو,بنغالي,البيلاروسية,البورمية,البيسلامية,البوسنية,البلغارية,Camoriano,كاتالانو,تشيكي,الصينية,الكورية,الكريول,الكرواتية,كردي,دانماركي,الزونخاية,يهودية,الإستونية,جزر فارو,الفارسية,الفيجية,اللغة الفنلندية,اللغة الفرنسية,الجورجية,اليابانية,اللغة اليونانية,غرينلاند,هايتي,الهندية,الأندونيسية,الإنجليزية,الأيرلندية,أيسلندي,الإيطالي,الكازاخية,الخمير,كيروندي,لاو,اللاتفية,Lingara,اللتوانية,المقدونية,Malagascio,الماليزية,المالطية,المنغولية,الجبل الأسود,النيبالية,النرويجية,هولندي,Pasthu,البولندية,البرتغالية,الرومانية,الروسية,ساموا,صربي,Sestwana,السنهالية,السلوفاكية,سلوفيني,نديبيلي,الأسبانية,اللغة السويدية,السواحلية,التاغالوغية,الطاجيكية,ألماني,التايلاندية,التيغرينية,اللغة التركية,الأوكراني,الهنغارية,الأردية,الأوزبكي,الفيتنامية,Vonese";
                lingueSettoriali = "فن,تجاري,صناعي,قانوني,دواء,ملاحة,علوم";
            }
            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";
                lblRichiestaServizio.Text = "服務請求";
                lblLinguaRichiesta.Text = "所需語言";
                lblLinguaTraduzione.Text = "翻譯語言";
                lblSettore.Text = "扇形";
                lblGenereInterprete.Text = "類型翻譯";
                lblTelefono.Text = "电话";
                lblRegistrazione.Text = "注册";
                lblInvia.Text = "發送";
                sesso = "--,男性,女性";
                lingue = "南非荷蘭語,阿爾巴尼亞人,阿姆哈拉語,阿拉伯語,亞美尼亞,阿塞拜疆,巴斯科,孟加拉,白俄羅斯,比斯拉馬語,緬甸語,波斯尼亞,保加利亞語,Camoriano,卡塔拉諾,捷克,中國,朝鮮的,克羅地亞,克里奧爾語,庫爾德人,丹麥,不丹文,猶太,愛沙尼亞語,法羅群島,波斯語,斐濟,芬蘭,法國,格魯吉亞,日本,希臘語,格陵蘭,海地,印地文,印度尼西亞,英語,愛爾蘭的,冰島,意大利,哈薩克人,高棉,基隆迪,老撾,拉脫維亞,Lingara,立陶宛,馬其頓,Malagascio,馬來西亞,馬耳他語,蒙,黑山,尼泊爾,挪威,荷蘭人,Pasthu,波蘭語,葡萄牙,羅馬尼亞,俄,薩摩亞,塞爾維亞,Sestwana,僧伽羅語,斯洛伐克,斯洛文尼亞,恩德貝勒,西班牙語,瑞典,斯瓦希裡,塔吉克,他加祿語,德國,泰國,提格雷語,土耳其,烏克蘭,匈牙利,烏爾都語,烏茲別克,越南,Vonese";
                lingueSettoriali = "藝術,商業,工業,法律,醫藥,導航,科學";
            }
            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";
                lblRichiestaServizio.Text = "Serviceanmodning";
                lblLinguaRichiesta.Text = "Sprog kræves";
                lblLinguaTraduzione.Text = "Oversættelsessprog";
                lblSettore.Text = "Sektor";
                lblGenereInterprete.Text = "Tolkers genre";
                lblTelefono.Text = "Telefon";
                lblRegistrazione.Text = "Indspilning";
                lblInvia.Text = "INDSEND";
                sesso = "--,Mandlige,Kvindelige";
                lingue = "Afrikaans,Albansk,Amharisk,Arabisk,Armensk,Aserbajdsjansk,Basco,Bengalsk,Hviderussisk,Bislama,Burmesisk,Bosnisk,Bulgarsk,Camoriano,Catalano,Tjekkisk,Kinesisk,Korean,Kroatisk,Creole,Kurdisk,Dansk,Dzongkha,Jødisk,Estisk,Færøsk,Farsi,Fiji,Finsk,Fransk,Georgisk,Japansk,Græsk,Grønlandsk,Haitis,Hindi,Indonesisk,Engelsk,Irsk,Islandsk,Italiensk,Kasakhisk,Khmer,Kirundi,Lao,Lettisk,Lingara,Litauisk,Makedonsk,Malagascio,Malaysiske,Maltesisk,Mongolsk,Montenegrinske,Nepalesiske,Norsk,Hollandsk,Pasthu,Polsk,Portugisisk,Rumænsk,Russisk,Samoan,Serbisk,Sestwana,Sinhalesisk,Slovakisk,Slovensk,Ndebele,Spansk,Svensk,Swahili,Tajik,Tagalog,Tysk,Thai,Tigrinya,Tyrkisk,Ukrainsk,Ungarsk,Urdu,Usbekisk,Vietnamesisk";
                lingueSettoriali = "kunst,kommerciel,industrielle,juridiske,medicin,navigation,videnskaber";
            }
            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";
                lblRichiestaServizio.Text = "Cerere de servicii";
                lblLinguaRichiesta.Text = "Limba necesară";
                lblLinguaTraduzione.Text = "Limba de traducere";
                lblSettore.Text = "Sector";
                lblGenereInterprete.Text = "Genul interpret";
                lblTelefono.Text = "Telefon";
                lblRegistrazione.Text = "Înregistrare";
                lblInvia.Text = "TRIMITE";
                sesso = "--,M,F";
                lingue = "Afrikaans,Albaneză,Amharică,Arab,Armean,Azeră,Basco,Bengali,Belarus,Bislama,Birmanez,Bosniac,Bulgară,Camoriano,Catalano,Cehă,Chineză,Coreeană,Croat,Creol,Kurdă,Daneză,Dzongkha,Evreiesc,Eston,Faroese,Farsi,Fijiană,Finlandeză,Franceză,Georgian,Japoneză,Greacă,Groenlandeză,Haiti,Hindi,Indoneziană,Engleză,Irlandez,Islandeză,Italiană,Kazahă,Khmeră,Kirundi,Lao,Letonă,Lingara,Lituaniană,Macedonean,Malagascio,Malaezia,Maltez,Mongol,Muntenegru,Nepaleze,Norvegiană,Olandeză,Pasthu,Polonez,Portugheză,Românesc,Rusă,Samoan,Sârbă,Sestwana,Sinhaleză,Slovacă,Sloven,Ndebele,Spaniolă,Suedeză,Swahili,Tadjică,Tagalogă,Germană,Tailandez,Tigrinya,Turcă,Ucraineană,Maghiar,Urdu,Uzbecă,Vietnameză";
                lingueSettoriali = "artă,comercial,industrial,legal,medicină,navigare,științe";
            }
            else
            {
                // Any language code without its own branch, for example "ja" or "nl", gets these
                // English texts. The message chains below use the same fallback.
                lblAppName.Text = "Speak for me";
                lblRichiestaServizio.Text = "Service request";
                lblLinguaRichiesta.Text = "Language required";
                lblLinguaTraduzione.Text = "Translation language";
                lblSettore.Text = "Sector";
                lblGenereInterprete.Text = "Interpreter’s genre";
                lblTelefono.Text = "Phone number";
                lblRegistrazione.Text = "Recording";
                lblInvia.Text = "SEND";
                sesso = "--,M,F";
                lingue = "Afrikaans,Albanian,Amharic,Arabic,Armenian,Azerbaijani,Basque,Belarusian,Bengali,Bislama,Bosnian,Bulgarian,Burmese,Camoriano,Catalan,Chinese,Creole,Croatian,Czech,Danish,Dutch,Dzongkha,English,Estonian,Faroese,Farsi,Fijian,Finnish,French,Georgian,German,Greek,Greenlandic,Haitian,Hindi,Hungarian,Icelandic,Indonesian,Irish,Italian,Japanese,Jewish,Kazakh,Khmer,Kirundi,Korean,Kurdish,Lao,Latvian,Lingara,Lithuanian,Macedonian,Malagascio,Malaysian,Maltese,Mongolian,Montenegrin,Nepalese,Norwegian,Pasthu,Polish,Portuguese,Romanian,Russian,Samoan,Serbian,Sestwana,Sinhalese,Slovak,Slovenian,Somali,Spanish,Swahili,Swedish,Tagalog,Tajik,Thai,Tigrinya,Turkish,Ukrainian,Urdu,Uzbek,Vietnamese,Vonese";
                lingueSettoriali = "art,commercial,industrial,legal,medicine,navigation,sciences";
            }

            // The lists are split on commas, so no entry may contain a comma.
            string[] listaSesso = sesso.Split(',');
            // Items are appended after any items the XAML already declares. Invia reads gender
            // index 0 as "--", which matches the first entry added here only when the XAML
            // declares no gender items of its own.
            for (int i = 0; i < listaSesso.Length; i++)
            {
                piGenereInterprete.Items.Add(listaSesso[i]);
            }

            // Both language pickers get identical items. A translation request can therefore
            // choose any pair, and equality is checked by text in Invia.
            string[] listaLingue = lingue.Split(',');
            // One loop fills both language pickers, so the two always receive the same entries in
            // the same order.
            for (int i = 0; i < listaLingue.Length; i++)
            {
                piLinguaRichiesta.Items.Add(listaLingue[i]);
                piLinguaTraduzione.Items.Add(listaLingue[i]);
            }

            // The XAML already adds "--" as the first item, so sectors start at index 1, and an
            // unselected picker differs from an explicit "--".
            string[] listaLingueSettoriali = lingueSettoriali.Split(',');
            for (int i = 0; i < listaLingueSettoriali.Length; i++)
            {
                piLinguaSettoriale.Items.Add(listaLingueSettoriali[i]);
            }

            //Recupera i dati salvati
            lblNickname.Text = CrossSettings.Current.GetValueOrDefault("nickname", "");
            // The message label starts empty. InviaCompleted later fills it with a localized
            // status or with text derived from the server reply.
            lblMessaggi.Text = "";

            // Returns "" when nothing has been saved. This page neither writes "prefisso" back nor
            // reads piPrefisso in Invia, so the prefix is only displayed here and is not part of
            // the posted request.
            string prefisso = CrossSettings.Current.GetValueOrDefault("prefisso", "");
            // This restores the last saved prefix. If the stored value is not one of the XAML
            // items, the picker's existing selection does not change to a matching item.
            piPrefisso.SelectedItem = prefisso;

            // This local variable hides the telefono field, which keeps its default "" until Invia
            // reads the Entry.
            string telefono = CrossSettings.Current.GetValueOrDefault("telefono", "");
            // An empty saved number leaves the entry as the XAML declares it. Invia stores the
            // number it posts under "telefonoServizi", not under "telefono", so this page does not
            // write the value restored here.
            if (!string.IsNullOrEmpty(telefono))
            {
                enTelefono.Text = telefono;
            }

            // Tipologia di Servizio
            tipoServizio = CrossSettings.Current.GetValueOrDefault("tipoServizio", "");

            // The service type comes from settings written by an earlier page and is compared by
            // exact text. "Traduci per me" shows the translation picker and hides the phone and
            // recording controls.
            if (tipoServizio.Equals("Traduci per me"))
            {
                // For any other service type the three controls keep the visibility declared in
                // the XAML. Only "Traduci per me" changes them here.
                frameLinguaTraduzione.IsVisible = true;
                frameTelefono.IsVisible = false;
                slRegistrazione.IsVisible = false;

                // In translation mode the requested-language label is renamed to mean the original
                // language, using the same device-language chain as the main labels.
                if (linguaDevice.Equals("it"))
                {
                    lblLinguaRichiesta.Text = "Lingua originale";
                }
                else if (linguaDevice.Equals("es"))
                {
                    lblLinguaRichiesta.Text = "Idioma original";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    lblLinguaRichiesta.Text = "Langue d'origine";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    lblLinguaRichiesta.Text = "Idioma original";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    lblLinguaRichiesta.Text = "Язык оригинала";
                }
                else if (linguaDevice.Equals("de"))
                {
                    lblLinguaRichiesta.Text = "Originalsprache";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    lblLinguaRichiesta.Text = "اللغة الأصلية";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    // For "zh" this sets a different label text than the other languages use for
                    // this field.
                    lblLinguaRichiesta.Text = "註冊";
                }
                else if (linguaDevice.Equals("da"))
                {
                    lblLinguaRichiesta.Text = "Originalsprog";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    lblLinguaRichiesta.Text = "Limba originală";
                }
                else
                {
                     lblLinguaRichiesta.Text = "Original language";
                }
            }

            // Popup resizing is wired only on phones. On tablets the web views keep whatever
            // height MessaggiPopupPage gives them.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                // The handler is attached once in the constructor and no code on this page
                // detaches it, so it stays active for as long as the page exists.
                this.SizeChanged += OnSizeChanged;
            }
        }

        /// <summary>
        /// Portrait is assumed whenever the height exceeds the width. Both web views in the shared
        /// popup get the matching height from Utils.
        /// </summary>
        void OnSizeChanged(object sender, EventArgs e)
        {
            // Example: a page 360 wide and 640 high picks Utils.heightRequestPopupPortrait; after
            // rotation to 640 by 360 it picks the landscape value. A square page, where height
            // equals width, counts as landscape.
            int heightRequestPopup = this.Height > this.Width ? Utils.heightRequestPopupPortrait : Utils.heightRequestPopupLandscape;
            // Both web views are resized even when neither is showing, so whichever one is shown
            // next already has the height that fits the current orientation.
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.HeightRequest = heightRequestPopup;
            messaggiPopupPage.GetWvPaypal.HeightRequest = heightRequestPopup;
        }

        /// <summary>
        /// Goes back by building a fresh SelezionaRichiestaServizioPage rather than by popping.
        /// Anything typed here that was not written to settings is lost.
        /// </summary>
        void BackLastPage(object sender, EventArgs e)
        {
            // The keyboard is hidden before MainPage is replaced, so it is not left open over the
            // new page.
            DependencyService.Get<INativeHelper>().NascondiTastiera(); // Nascondi la tastiera
            // Going back replaces the whole MainPage instead of popping the navigation stack, so
            // this page and its WebClient are dropped.
            Xamarin.Forms.Application.Current.MainPage = new SelezionaRichiestaServizioPage();
        }

        // SOS
        async void SOS(object sender, EventArgs e)
        {
            // isMessage set to true tells MessaggiPopupPage to show the text stored under
            // "messaggio". OpenLinkBanner sets it to false in order to show a web view instead.
            CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

            // Only a message popup is shown; SOS sends nothing. This chain has no "da" or "ro"
            // branch, so Danish and Romanian devices get the English text here.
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
            // The text reaches the popup through settings, not through its constructor, so it must
            // be written before the new popup is created and pushed.
            CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
            // A fresh popup is created for every message. Only the banner and the resize handler
            // use the shared messaggiPopupPage instance.
            await Navigation.PushPopupAsync(new MessaggiPopupPage());
        }

        /// <summary>
        /// Runs on each tap of the send button. All four permission statuses are read first on
        /// every tap, even when an input check ends the tap. Then come the input checks, one
        /// missing permission per tap, connectivity, GPS availability, a position fix, a server
        /// probe and finally the upload. Failing checks show a popup and restore the idle button
        /// look; permission branches leave the button highlighted and end the tap without sending,
        /// so the user must tap again to continue.
        /// </summary>
        async void Invia(object sender, EventArgs e)
        {
            // Cambia il colore del frame per indicare l'avvenuta pressione sul pulsante
            frameInvia.BackgroundColor = Color.FromHex("ff7514");
            // Border and background get the same highlight color, so while the tap is processed
            // the frame shows as one solid block with white text.
            frameInvia.BorderColor = Color.FromHex("ff7514");
            lblInvia.TextColor = Color.White;

            // Entry.Text can be null if the field was never edited. The checks below use
            // IsNullOrEmpty for that reason.
            telefono = enTelefono.Text;

            // Verify isActive PhonePermission status
            var statusPermissionPhone = await CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>();
            // Verify isActive LocationPermission status
            var statusPermissionLocation = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
            // Verify isActive StoragePermission status
            var statusPermissionStorage = await CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>();
            // Verify isActive MicrophonePermission status
            var statusPermissionMicrophone = await CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>();

            // Field checks run in this order and each one returns early: requested language,
            // translation language, languages being different, phone present, digits only, mobile
            // prefix. Only after all of them pass are permissions, connectivity and GPS checked.
            if (piLinguaRichiesta.SelectedIndex == -1) // Verifica che sia stata fatta la selezione della lingua richiesta
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                // SelectedIndex is -1 when nothing has been picked. The message depends on the
                // mode, because in "Traduci per me" this picker is labelled as the original
                // language.
                if (tipoServizio.Equals("Traduci per me")) // Verificp che la tipologia di servizio sia Traduci per me
                {
                    if (linguaDevice.Equals("it"))
                    {
                        messaggio = "Devi selezionare la lingua originale";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        messaggio = "Debes seleccionar el idioma original";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        messaggio = "Vous devez sélectionner la langue d'origine";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        messaggio = "Você deve selecionar o idioma original";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        messaggio = "Вы должны выбрать оригинальный язык";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        messaggio = "Sie müssen die originalsprache auswählen";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        messaggio = "يجب عليك اختيار اللغة الأصلية";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        messaggio = "您必須選擇原始語言";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        messaggio = "Du skal vælge originalsproget";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        messaggio = "Trebuie să selectați limba originală";
                    }
                    else
                    {
                        messaggio = "You must select the original language";
                    }
                }
                else
                {
                    if (linguaDevice.Equals("it"))
                    {
                        messaggio = "Devi selezionare la lingua richiesta";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        messaggio = "Debes seleccionar el idioma requerido";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        messaggio = "Vous devez sélectionner la langue requise";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        messaggio = "Você deve selecionar o idioma requerido";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        messaggio = "Вы должны выбрать нужный язык";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        messaggio = "Sie müssen die gewünschte sprache auswählen";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        messaggio = "يجب عليك اختيار اللغة المطلوبة";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        messaggio = "您必須選擇所需的語言";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        messaggio = "Du skal vælge det krævede sprog";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        messaggio = "Trebuie să selectați limba dorită";
                    }
                    else
                    {
                        messaggio = "You must select the required language";
                    }
                }
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                // The validation chain stops at the first failure, so each tap reports a single
                // problem even when several fields are wrong.
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                // This idle look, white background with grey border and text, is the same one
                // InviaCompleted restores after a reply.
                lblInvia.TextColor = Color.FromHex("5f5f5f");
                return;
            }
            // Verifica che sia stata fatta la selezione della lingua di traduzione se il servizio è traduci
            else if (tipoServizio.Equals("Traduci per me") && piLinguaTraduzione.SelectedIndex == -1)
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                // Reached only in translation mode when the original language is set but the
                // translation language is not, since the previous branch already handled a missing
                // original language.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi selezionare la lingua di traduzione";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes seleccionar el idioma de traducción";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez sélectionner la langue de traduction";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve selecionar o idioma da tradução";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны выбрать язык перевода";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die sprache der Übersetzung auswählen";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك اختيار لغة الترجمة";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須選擇翻譯語言";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal vælge oversættelsessprog";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să alegeți o limbă de traducere";
                }
                else
                {
                    messaggio = "You must select the language of translation";
                }
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");
                return;
            }
            else if (tipoServizio.Equals("Traduci per me") && piLinguaRichiesta.SelectedItem.ToString().Equals(piLinguaTraduzione.SelectedItem.ToString()))
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                // Reached only in translation mode after both pickers passed the -1 checks above,
                // so neither SelectedItem is null in the comparison. Since both pickers hold
                // identical items, equal text means the user picked the same entry twice.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "La lingua originale deve essere diversa dalla lingua di traduzione";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "El idioma original debe ser diferente del idioma de traducción";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "La langue d'origine doit être différente de la langue de traduction";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "O idioma original deve ser diferente do idioma de tradução";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Исходный язык должен отличаться от языка перевода";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Die originalsprache muss sich von der sprache der Übersetzung unterscheiden";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب أن تكون اللغة الأصلية مختلفة عن لغة الترجمة";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "原始語言必須與翻譯語言不同";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Originalsproget skal afvige fra oversættelsessproget";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Limba originală trebuie să fie diferită de limba de traducere";
                }
                else
                {
                    messaggio = "The original language must be different from the language of translation";
                }
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");
                return;
            }
            // Verifica che ci sia un numero di telefono valorizzato se la tipologia di servizio è diversa da quella di Traduci
            else if (!tipoServizio.Equals("Traduci per me") && string.IsNullOrEmpty(telefono))
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                // Reached for services other than "Traduci per me" when the entry is null or
                // empty. In translation mode the phone frame is hidden and none of the phone
                // checks run.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire il numero di telefono";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar el número de teléfono";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer le numéro de téléphone";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve digitar o número de telefone";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести номер телефона";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen die telefonnummer eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال رقم الهاتف";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入電話號碼";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste telefonnummeret";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți numărul de telefon";
                }
                else
                {
                    messaggio = "You must enter the phone number";
                }
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");
                return;
            }
            // Verifica che ci sia un numero di telefono corretto se la tipologia di servizio è diversa da quella di Traduci
            else if (!tipoServizio.Equals("Traduci per me") && !string.IsNullOrEmpty(telefono) && !Utils.isDigits(telefono))
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                // Reached when the entry has text that Utils.isDigits rejects. The empty case was
                // handled by the branch above, so this call never passes null or "" to
                // Utils.isDigits.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Il numero di telefono deve contenere solo cifre";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "El número de teléfono debe contener solo dígitos";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Le numéro de téléphone ne doit contenir que des chiffres";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "O número de telefone deve conter apenas números";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Номер телефона должен содержать только цифры";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Die telefonnummer darf nur ziffern enthalten";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب أن يحتوي رقم الهاتف على أرقام فقط";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "電話號碼必須僅包含數字";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Telefonnummeret må kun indeholde cifre";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Numărul de telefon poate conține doar cifre";
                }
                else
                {
                    messaggio = "The phone number must contain only digits";
                }
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");
                return;
            }
            // Verifica che il numero di telefono sia un cellulare se la tipologia di servizio è diversa da quella di Traduci
            else if (!tipoServizio.Equals("Traduci per me") && !string.IsNullOrEmpty(telefono) && !telefono.StartsWith("3"))
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                // Only numbers whose first character is "3" pass. For example "3471234567" passes,
                // while "0612345678" stops here with the mobile-number message. The check sees the
                // raw entry text, so a leading space also stops here.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Devi inserire un numero di cellulare";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Debes ingresar un número de teléfono móvil";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous devez entrer un numéro de portable";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você deve inserir um número de celular";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы должны ввести номер мобильного телефона";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie müssen eine handynummer eingeben";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "يجب عليك إدخال رقم الهاتف المحمول";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您必須輸入手機號碼";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du skal indtaste et mobilnummer";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Trebuie să introduceți un număr de telefon";
                }
                else
                {
                    messaggio = "You must enter a mobile number";
                }
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");
                return;
            }
            // Verifico i permessi PhonePermission
            else if (statusPermissionPhone != PermissionStatus.Granted)
            {
                // The explanation dialog appears only when the platform reports that a rationale
                // should be shown. Otherwise the system prompt is requested directly.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Phone))
                {
                    // Permissions are handled one per tap, in the order phone, location, storage,
                    // microphone. With location and microphone both denied, the first tap asks for
                    // location, the second for microphone, and only the third reaches the
                    // connectivity check.
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi Telefono", "Parla per me ha bisogno di accedere allo stato delle chiamate telefoniche", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos telefónicos", "Habla por mi necesita acceder al estado de las llamadas telefónicas", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations de téléphone", "Parlez pour moi a besoin d'accéder à l'état des appels téléphoniques", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões de telefone", "Falar para mim precisa acessar o status de chamadas telefônicas", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Телефонные права", "Rовори за меня необходимо получить доступ к статусу телефонных звонков", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("Telefonberechtigungen", "Sprich für mich muss auf den status von telefonanrufen zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("أذونات الهاتف", "التحدث معي يحتاج إلى الوصول إلى حالة المكالمات الهاتفية", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("手機權限", "與我交談需要訪問電話的狀態", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("Telefon tilladelser", "Tal for mig skal have adgang til telefonopkaldets tilstand", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Permisiunile telefonice", "Vorbeste pentru mine are nevoie pentru a accesa starea apelurilor telefonice", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Phone Permissions", "Speak for me needs to access the status of phone calls", "OK");
                    }
                }

                // The updated status is stored but not read again in this call. The next tap
                // checks all permissions from scratch.
                statusPermissionPhone = await CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();

                // Riporta il colore del Frame all'originale
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                // After the request the button keeps the highlight background but gets a white
                // border. No later branch of the chain runs, so the tap ends here without a send.
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            // Verifico i permessi LocationPermission
            else if (statusPermissionLocation != PermissionStatus.Granted)
            {
                // Same pattern as the phone branch: the explanation dialog only when the platform
                // asks for one, then the system request.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Location))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi GPS", "Parla per me ha bisogno di accedere alla tua posizione", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos de GPS", "Habla por mi necesita acceder a su posición", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations GPS", "Parlez pour moi a besoin d'accéder à votre position", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões de GPS", "Falar para mim precisa acessar sua posição", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Разрешение GPS", "Rовори за меня ему нужно получить доступ к вашей должности", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("GPS Berechtigungen", "Sprich für mich muss auf deine position zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("يسمح نظام تحديد المواقع", "التحدث نيابة عني يحتاج للوصول إلى موقفك", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("GPS權限", "與我交談需要訪問您的位置", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("GPS-tilladelser", "Tal for mig skal få adgang til din placering", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Permisiunile GPS", "Vorbeste pentru mine trebuie să vă acceseze poziția", "OK");
                    }
                    else
                    {
                        await DisplayAlert("GPS Permissions", "Speak for me needs to access your position", "OK");
                    }
                }

                statusPermissionLocation = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            // Verifico i permessi StoragePermission
            else if (statusPermissionStorage != PermissionStatus.Granted)
            {
                // Same pattern again, for storage. It is reached only when phone and location are
                // already granted.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Storage))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi Lettura documenti", "Parla per me ha bisogno di accedere ai tuoi documenti", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos Lectura de documentos", "Habla por mi necesita acceder a sus documentos", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations Lecture de documents", "Parlez pour moi a besoin d'accéder à vos documents", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões Lendo documentos", "Falar para mim precisa acessar seus documentos", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Разрешения Чтение документов", "Rовори за меня должен получить доступ к вашим документам", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("Berechtigungen Dokumente lesen", "Sprich für mich muss auf Ihre dokumente zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("أذونات قراءة الوثائق", "التحدث نيابة عني يحتاج إلى الوصول إلى المستندات الخاصة بك", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("允許閱讀文件", "與我交談需要訪問您的文檔", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("Tillader læsning af dokumenter", "Tal for mig har brug for adgang til dine dokumenter", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Citirea documentelor Permisiuni", "Vorbeste pentru mine trebuie să vă acceseze documentele", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Reading documents Permissions", "Speak for me needs to access your documents", "OK");
                    }
                }

                statusPermissionStorage = await CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            // Verifico i permessi MicrophonePermission
            else if (statusPermissionMicrophone != PermissionStatus.Granted)
            {
                // Last permission in the chain. It is reached only when phone, location and
                // storage are all granted.
                if (await CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(Permission.Microphone))
                {
                    if (linguaDevice.Equals("it"))
                    {
                        await DisplayAlert("Permessi Microfono", "Parla per me ha bisogno di accedere al microfono", "OK");
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        await DisplayAlert("Permisos Micrófono", "Habla por mi necesita acceder al micrófono", "OK");
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        await DisplayAlert("Autorisations Microphone", "Parlez pour moi a besoin d'accéder au microphone", "OK");
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        await DisplayAlert("Permissões de microfone", "Falar para mim precisa acessar o microfone", "OK");
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        await DisplayAlert("Разрешение микрофона", "Rовори за меня ему нужно получить доступ к микрофону", "OK");
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        await DisplayAlert("Mikrofonberechtigungen", "Sprich für mich muss auf das Mikrofon zugreifen", "OK");
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        await DisplayAlert("أذونات الميكروفون", "الكلام بالنسبة لي يحتاج إلى الوصول إلى الميكروفون", "OK");
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        await DisplayAlert("麥克風權限", "和我說話需要訪問麥克風", "行");
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        await DisplayAlert("Mikrofontilladelser", "Tal med mig skal få adgang til mikrofonen", "OK");
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        await DisplayAlert("Permisiunile microfonului", "Vorbeste pentru mine trebuie să acceseze microfonul", "OK");
                    }
                    else
                    {
                        await DisplayAlert("Microphone Permissions", "Speak for me needs to access the microphone", "OK");
                    }
                }

                statusPermissionMicrophone = await CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.FromHex("ff7514");
                frameInvia.BorderColor = Color.White;
                lblInvia.TextColor = Color.White;
            }
            // Verifica che si sia connessi ad internet
            else if (!CrossConnectivity.Current.IsConnected)
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                // This checks only that the device reports a network connection. Whether the
                // server answers is tested separately by the test.php probe after the position has
                // been read.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Non sei connesso a internet";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "No estás conectado a internet";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Vous n'êtes pas connecté à internet";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Você não está conectado à internet";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Вы не подключены к Интернету";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Sie sind nicht mit dem internet verbunden";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "أنت غير متصل بالإنترنت";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "您沒有連接到互聯網";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Du er ikke tilsluttet internettet";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Nu sunteți conectat la internet";
                }
                else
                {
                    messaggio = "You are not connected to the internet";
                }
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");
                return;
            }
            // Verifica che il GPS sia doisponibile e attivo
            else if (!CrossGeolocator.Current.IsGeolocationAvailable || !CrossGeolocator.Current.IsGeolocationEnabled)
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                // Both flags must be true. Missing location hardware and a switched-off location
                // service produce the same message and the same log call.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Il GPS non è disponibile o non è attivato";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "El GPS no está disponible o no está activado";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Le GPS n'est pas disponible ou n'est pas activé";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "GPS não está disponível ou não está ativado";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "GPS недоступен или не активирован";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "GPS ist nicht verfügbar oder nicht aktiviert";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "نظام تحديد المواقع غير متاح أو غير نشط";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "GPS無法使用或未激活";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "GPS er ikke tilgængelig eller er ikke aktiveret";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "GPS-ul nu este disponibil sau nu este activat";
                }
                else
                {
                    messaggio = "GPS is not available or is not activated";
                }
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Riporta il colore del frame all'originale
                frameInvia.BackgroundColor = Color.White;
                frameInvia.BorderColor = Color.FromHex("5f5f5f");
                lblInvia.TextColor = Color.FromHex("5f5f5f");

                // Log GPS non attivo
                LogGPSNonAttivo();

                // LogGPSNonAttivo is called without await, so Invia ends here whether or not the
                // log post has been sent.
                return;
            }
            else
            {
                // The try covers the position fix, the probe and the setup of the upload. An
                // exception from any of these steps reaches the catch below and is shown and
                // reported as a GPS error with the exception message.
                try
                {
                    // Recupero delle coordinate GPS
                    Position position = await CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(Utils.timeoutGPS));
                    // The fix waits at most Utils.timeoutGPS seconds. Any exception from
                    // requesting the fix or from reading it ends in the catch block.
                    string latitudine = position.Latitude.ToString();
                    string longitudine = position.Longitude.ToString();

                    // The coordinates come from double.ToString, so this branch acts only as a
                    // guard. The user sees the same GPS error as in the catch block.
                    if (string.IsNullOrEmpty(latitudine) || string.IsNullOrEmpty(longitudine))
                    {
                        // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                        CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                        if (linguaDevice.Equals("it"))
                        {
                            messaggio = "Errore del GPS. Riprova";
                        }
                        else if (linguaDevice.Equals("es"))
                        {
                            messaggio = "Error de GPS. Inténtalo de nuevo";
                        }
                        else if (linguaDevice.Equals("fr"))
                        {
                            messaggio = "Erreur GPS. Réessayer";
                        }
                        else if (linguaDevice.Equals("pt"))
                        {
                            messaggio = "Erro de GPS. Tentar novamente";
                        }
                        else if (linguaDevice.Equals("ru"))
                        {
                            messaggio = "Ошибка GPS. Пожалуйста, попробуйте еще раз";
                        }
                        else if (linguaDevice.Equals("de"))
                        {
                            messaggio = "GPS-Fehler bitte versuchen Sie es erneut";
                        }
                        else if (linguaDevice.Equals("ar"))
                        {
                            messaggio = "خطأ GPS. يرجى المحاولة مرة أخرى";
                        }
                        else if (linguaDevice.Equals("zh"))
                        {
                            messaggio = "GPS錯誤。請再試一次";
                        }
                        else if (linguaDevice.Equals("da"))
                        {
                            messaggio = "GPS-fejl. Prøv igen";
                        }
                        else if (linguaDevice.Equals("ro"))
                        {
                            messaggio = "Eroare GPS. Încearcă din nou";
                        }
                        else
                        {
                            messaggio = "GPS error. Try again";
                        }
                        CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                        await Navigation.PushPopupAsync(new MessaggiPopupPage());

                        // Riporta il colore del frame all'originale
                        frameInvia.BackgroundColor = Color.White;
                        frameInvia.BorderColor = Color.FromHex("5f5f5f");
                        lblInvia.TextColor = Color.FromHex("5f5f5f");

                        // Mando la notifica in caso di errore del GPS
                        string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
                        // Both values default to "" when nothing has been saved, so the report
                        // still goes out, with empty fields.
                        string numeroCarta = CrossSettings.Current.GetValueOrDefault("numeroCarta", "");
                        // For an Italian device this gives "IT - " followed by the culture's
                        // display name, such as "IT - italiano (Italia)".
                        string idLinguaDevice = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                        // Utils.InviaErrore receives HTML-formatted text, where <br> separates
                        // lines and <b> marks the field names. It is called without await, and
                        // Invia returns right after.
                        Utils.InviaErrore("Un utente ha riscontrato un errore del GPS" + "<br><br>" +
                            "<b>ID:</b> " + idUtente + "<br>" +
                            "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                            "<b>Lingua Device:</b> " + idLinguaDevice + "<br>" +
                            "<b>Schermata:</b> RichiestaServizioPage/Invia" + "<br>" +
                            "<b>Errore:</b> Errore del GPS");

                        return;
                    }
                    else
                    {
                        // This is a synchronous reachability probe against test.php. The request
                        // is sent only when it returns "OK"; any other value is shown as a
                        // connection error and reported along with that status text.
                        string serverStatus = Utils.GetHttpStatusCode("test.php");
                        if (serverStatus.Equals("OK"))
                        {
                            //Setto che l'activityIndicator è in esecuzione
                            activityIndicator.IsRunning = true;

                            // Double.ToString follows the current culture, so on Italian or German
                            // devices 45.4642 prints as "45,4642". Replacing commas forces the dot
                            // form, "45.4642", before the value is saved and posted.
                            latitudine = latitudine.Replace(",", ".");
                            // Example: on an Italian device longitude 9.19 prints as "9,19" and
                            // becomes "9.19" here. Values that already use a dot pass through
                            // unchanged.
                            longitudine = longitudine.Replace(",", ".");

                            // Both language pickers were checked for a selection earlier in Invia.
                            // What gets saved and posted is the localized display name as shown in
                            // the picker, not a language code.
                            string linguaRichiesta = piLinguaRichiesta.SelectedItem.ToString();

                            // Both start as "" so that an unselected picker is saved and posted as
                            // an empty value rather than as null.
                            string linguaTraduzione = "";
                            string linguaSettoriale = "";
                            // The translation language is sent only when one was picked. For
                            // services other than "Traduci per me" the hidden picker is usually
                            // unselected, so the value posted is "".
                            if (piLinguaTraduzione.SelectedIndex > -1)
                            {
                                linguaTraduzione = piLinguaTraduzione.SelectedItem.ToString();
                            }
                            // Index 0 is the XAML's "--" entry. Picking it posts "--" and, for the
                            // cost value below, counts the same as picking no sector.
                            if (piLinguaSettoriale.SelectedIndex > -1)
                            {
                                linguaSettoriale = piLinguaSettoriale.SelectedItem.ToString();
                            }

                            string genereInterprete = "";
                            // With nothing picked genereInterprete stays "" and is posted empty,
                            // which differs from choosing "--" at index 0.
                            if (piGenereInterprete.SelectedIndex > -1)
                            {
                                // The code posts a fixed code chosen by index, not the localized
                                // label. Index 1 is "M" whether the picker shows "Masculino",
                                // "Männlich" or "الذكر". This relies on every sesso list keeping
                                // the order "--", male, female.
                                if (piGenereInterprete.SelectedIndex == 0)
                                {
                                    genereInterprete = "--";
                                }
                                else if (piGenereInterprete.SelectedIndex == 1)
                                {
                                    genereInterprete = "M";
                                } 
                                else
                                {
                                    genereInterprete = "F";
                                }
                            }

                            // Elimina gli eventuali spazi dal telefono
                            if (!string.IsNullOrEmpty(telefono))
                            {
                                // This also removes inner spaces, so "333 123 4567" is posted as
                                // "3331234567". It runs after the digit and prefix checks above,
                                // which saw the untrimmed text.
                                telefono = telefono.Trim().Replace(" ", "");
                            }

                            //Salva le richieste
                            CrossSettings.Current.AddOrUpdateValue<string>("linguaRichiesta", linguaRichiesta);
                            // These values are stored before the upload starts, so they are in
                            // settings by the time InviaCompleted runs or any later page reads
                            // them.
                            CrossSettings.Current.AddOrUpdateValue<string>("linguaSettoriale", linguaSettoriale);
                            // Tariffa al minuto delle condizioni di servizio (0.83 €, 0.95 € con un settore), letta dai timer del credito
                            CrossSettings.Current.AddOrUpdateValue<string>("costoServizio", linguaSettoriale.Equals("") || linguaSettoriale.Equals("--") ? "0.83" : "0.95");
                            CrossSettings.Current.AddOrUpdateValue<string>("genereInterprete", genereInterprete);
                            CrossSettings.Current.AddOrUpdateValue<string>("tipoServizio", tipoServizio);
                            // Outside translation mode this is the number with its spaces removed.
                            // In translation mode it is whatever the hidden entry holds, since the
                            // phone checks and the space removal are skipped.
                            CrossSettings.Current.AddOrUpdateValue<string>("telefonoServizi", telefono);
                            CrossSettings.Current.AddOrUpdateValue<string>("richiestaRegistrazione", richiestaRegistrazione);
                            CrossSettings.Current.AddOrUpdateValue<string>("latitudine", latitudine);
                            CrossSettings.Current.AddOrUpdateValue<string>("longitudine", longitudine);
                            // Returns "" when no card number has been saved; the request is still
                            // built and posted with that empty value.
                            string numeroCarta = CrossSettings.Current.GetValueOrDefault("numeroCarta", "");

                            // Ottieni il giorno e l'ora correnti
                            // DateTime.Now already has Kind Local, so ToLocalTime returns the same
                            // instant unchanged.
                            DateTime dayTimeInLocal = DateTime.Now.ToLocalTime();
                            // DayOfWeek.ToString always gives the English enum name, such as
                            // "Monday", whatever the device language.
                            string currentDay = dayTimeInLocal.DayOfWeek.ToString();
                            // The parts are not zero-padded, so 09:05:07 is sent as "9:5:7".
                            string currentTime = dayTimeInLocal.Hour + ":" + dayTimeInLocal.Minute + ":" + dayTimeInLocal.Second;

                            //Invio la richiesta al server
                            string action = "richiestaServizio";
                            // Returns "" when no user id has been saved; the post still goes out
                            // with that empty value.
                            string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");

                            //Url dello script PHP che davò la risposta
                            Uri uri = new Uri(Utils.url + "richiesta_servizio.php");

                            //Per comunicare coi valori del POST
                            NameValueCollection nvc = new NameValueCollection();
                            // The action field tells the shared script which operation to run;
                            // LogGPSNonAttivo posts to the same script with "logGPSNonAttivo".
                            // UploadValuesAsync sends the whole collection as an
                            // application/x-www-form-urlencoded POST body.
                            nvc["action"] = action;
                            nvc["idUtente"] = idUtente;
                            nvc["numeroCarta"] = numeroCarta;
                            nvc["telefonoUtente"] = telefono;
                            nvc["linguaRichiesta"] = linguaRichiesta;
                            nvc["linguaTraduzione"] = linguaTraduzione;
                            nvc["linguaSettoriale"] = linguaSettoriale;
                            // The string is "si" only if the recording toggle was switched on; in
                            // translation mode the toggle is hidden, so the value stays "no".
                            nvc["richiestaRegistrazione"] = richiestaRegistrazione;
                            nvc["tipoServizio"] = tipoServizio;
                            nvc["genereInterprete"] = genereInterprete;
                            nvc["latitudine"] = latitudine;
                            nvc["longitudine"] = longitudine;
                            nvc["currentDay"] = currentDay;
                            nvc["currentTime"] = currentTime;
                            // The bare code, such as "it", is sent next to the culture's display
                            // name, so the server gets both a fixed key and readable text.
                            nvc["linguaDevice"] = linguaDevice;
                            nvc["nomeLinguaDevice"] = CultureInfo.CurrentCulture.DisplayName;

                            // This is the display name of the local time zone, which is localized
                            // text. It is not an IANA or Windows zone id.
                            nvc["timeZone"] = TimeZoneInfo.Local.DisplayName;

                            // The upload starts before the completion handler is attached.
                            // WebClient raises UploadValuesCompleted only after the request
                            // finishes, so this ordering still delivers the result to
                            // InviaCompleted. The flag makes sure the handler is attached only
                            // once per page instance. Without it, every extra tap on INVIA would
                            // add another subscription, and each response would be handled several
                            // times.
                            webClient.UploadValuesAsync(uri, "POST", nvc);

                            if (collegaInviaCompleted)
                            {
                                // After this subscription, every UploadValuesAsync on this same
                                // webClient ends in InviaCompleted. That includes the one made by
                                // LogGPSNonAttivo.
                                webClient.UploadValuesCompleted += new UploadValuesCompletedEventHandler(InviaCompleted);
                                collegaInviaCompleted = false;
                            }
                        }
                        else
                        {
                            // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                            CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                            // Reached when the probe returns anything other than "OK". Nothing is
                            // posted, the loading indicator was not started, and the button goes
                            // back to its idle look below.
                            if (linguaDevice.Equals("it"))
                            {
                                messaggio = "Errore di connessione. Riprova più tardi";
                            }
                            else if (linguaDevice.Equals("es"))
                            {
                                messaggio = "Error de conexión. Inténtalo de nuevo más tarde";
                            }
                            else if (linguaDevice.Equals("fr"))
                            {
                                messaggio = "Erreur de connexion. Réessayez plus tard";
                            }
                            else if (linguaDevice.Equals("pt"))
                            {
                                messaggio = "Erro de conexão. Tente novamente mais tarde";
                            }
                            else if (linguaDevice.Equals("ru"))
                            {
                                messaggio = "Ошибка подключения. Повторите попытку позже";
                            }
                            else if (linguaDevice.Equals("de"))
                            {
                                messaggio = "Verbindungsfehler versuchen sie es später noch einmal";
                            }
                            else if (linguaDevice.Equals("ar"))
                            {
                                messaggio = "خطأ اتصال. حاول مرة أخرى في وقت لاحق";
                            }
                            else if (linguaDevice.Equals("zh"))
                            {
                                messaggio = "連接錯誤。 請稍後再試";
                            }
                            else if (linguaDevice.Equals("da"))
                            {
                                messaggio = "Forbindelsesfejl. Prøv senere";
                            }
                            else if (linguaDevice.Equals("ro"))
                            {
                                messaggio = "Eroare de conexiune. Încercați mai târziu";
                            }
                            else
                            {
                                messaggio = "Connection error. Try later";
                            }
                            CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                            await Navigation.PushPopupAsync(new MessaggiPopupPage());

                            // Riporta il colore del frame all'originale
                            frameInvia.BackgroundColor = Color.White;
                            frameInvia.BorderColor = Color.FromHex("5f5f5f");
                            lblInvia.TextColor = Color.FromHex("5f5f5f");

                            // Mando la notifica in caso di errore del server
                            string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
                            string numeroCarta = CrossSettings.Current.GetValueOrDefault("numeroCarta", "");
                            // The report ends with the probe's own status text, so whatever
                            // Utils.GetHttpStatusCode returned in place of "OK" is what gets sent.
                            string idLinguaDevice = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                            Utils.InviaErrore("Un utente ha riscontrato un errore di connessione" + "<br><br>" +
                                "<b>ID:</b> " + idUtente + "<br>" +
                                "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                                "<b>Lingua Device:</b> " + idLinguaDevice + "<br>" +
                                "<b>Schermata:</b> RichiestaServizioPage/Invia" + "<br>" +
                                "<b>Errore:</b> " + serverStatus);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                    CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                    // Whatever the exception type, the user sees the same generic GPS message. The
                    // exception is used only for its Message, in the report below.
                    if (linguaDevice.Equals("it"))
                    {
                        messaggio = "Errore del GPS. Riprova";
                    }
                    else if (linguaDevice.Equals("es"))
                    {
                        messaggio = "Error de GPS. Inténtalo de nuevo";
                    }
                    else if (linguaDevice.Equals("fr"))
                    {
                        messaggio = "Erreur GPS. Réessayer";
                    }
                    else if (linguaDevice.Equals("pt"))
                    {
                        messaggio = "Erro de GPS. Tentar novamente";
                    }
                    else if (linguaDevice.Equals("ru"))
                    {
                        messaggio = "Ошибка GPS. Пожалуйста, попробуйте еще раз";
                    }
                    else if (linguaDevice.Equals("de"))
                    {
                        messaggio = "GPS-Fehler bitte versuchen Sie es erneut";
                    }
                    else if (linguaDevice.Equals("ar"))
                    {
                        messaggio = "خطأ GPS. يرجى المحاولة مرة أخرى";
                    }
                    else if (linguaDevice.Equals("zh"))
                    {
                        messaggio = "GPS錯誤。請再試一次";
                    }
                    else if (linguaDevice.Equals("da"))
                    {
                        messaggio = "GPS-fejl. Prøv igen";
                    }
                    else if (linguaDevice.Equals("ro"))
                    {
                        messaggio = "Eroare GPS. Încearcă din nou";
                    }
                    else
                    {
                        messaggio = "GPS error. Try again";
                    }
                    CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                    await Navigation.PushPopupAsync(new MessaggiPopupPage());

                    // Riporta il colore del frame all'originale
                    frameInvia.BackgroundColor = Color.White;
                    frameInvia.BorderColor = Color.FromHex("5f5f5f");
                    lblInvia.TextColor = Color.FromHex("5f5f5f");

                    // Mando la notifica in caso di errore del GPS
                    string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
                    string numeroCarta = CrossSettings.Current.GetValueOrDefault("numeroCarta", "");
                    string idLinguaDevice = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                    Utils.InviaErrore("Un utente ha riscontrato un errore del GPS" + "<br><br>" +
                        "<b>ID:</b> " + idUtente + "<br>" +
                        "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                        "<b>Lingua Device:</b> " + idLinguaDevice + "<br>" +
                        "<b>Schermata:</b> RichiestaServizioPage/Invia" + "<br>" +
                        "<b>Errore:</b> " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Handles the end of any upload on webClient, including a GPS log post once the handler
        /// has been attached. A transport failure turns the reply into "error: " plus the failure
        /// message, because e.Result is read only when e.Error is null; otherwise the bytes are
        /// decoded as UTF-8. The branches then test the reply in order and the first match wins.
        /// After any branch the loading indicator stops and the send button returns to its idle
        /// look.
        /// </summary>
        async void InviaCompleted(object sender, UploadValuesCompletedEventArgs e)
        {
            //Estrai dai dati la risposta del server
            string response = e.Error == null ? Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;

            // Controlla che non ci siano stati errori dal server
            if (response.Contains("error"))
            {
                // The test is a substring match, so a transport failure, prefixed with "error: "
                // above, and any server reply that contains "error" anywhere both take this
                // branch.
                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Errore del server. Ci scusiamo per il disagio, il server sarà ripristinato al più presto";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Error del servidor. Pedimos disculpas por las molestias, el servidor será restaurado tan pronto como sea posible";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Erreur du serveur. Nous nous excusons pour la gêne occasionnée, le serveur sera restauré dans les meilleurs délais";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Erro do servidor. Pedimos desculpas pelo inconveniente, o servidor será restaurado o mais rapidamente possível";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Ошибка сервера. Приносим извинения за неудобства, сервер будет восстановлен как можно скорее";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Serverfehler. Wir entschuldigen uns für die unannehmlichkeiten, der server wird so schnell wie möglich wiederhergestellt";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "خطأ في الخادم. نعتذر عن الإزعاج ، سيتم استعادة الخادم في أقرب وقت ممكن";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "服務器錯誤。 對於給您帶來的不便，我們深表歉意，服務器將盡快恢復";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Server Fejl. Vi beklager ulejligheden, serveren gendannes snart";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Eroare de server. Ne cerem scuze pentru neplăceri, serverul va fi restaurat cât mai curând posibil";
                }
                else
                {
                    messaggio = "Server error. We apologize for the inconvenience, the server will be restored as soon as possible";
                }
                // In this branch the message is prepared before isMessage is set, but both
                // settings are written before the popup is pushed, which is the only order that
                // matters to the popup.
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Mando la notifica in caso di errore del server
                string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
                string idLinguaDevice = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                // The report carries the raw reply or the transport failure text. Unlike the
                // reports in Invia it includes no card number.
                Utils.InviaErrore("Un utente ha riscontrato un errore" + "<br><br>" +
                    "<b>ID:</b> " + idUtente + "<br>" +
                    "<b>Lingua Device:</b> " + idLinguaDevice + "<br>" +
                    "<b>Schermata:</b> RichiestaServizioPage/Invia" + "<br>" +
                    "<b>Errore:</b>" + response);
            }
            else if (response.Equals("Credito insufficiente"))
            {
                // Exact match only. A reply with a trailing period would miss here and be caught
                // by the period rule below, which would show it without the period. No popup is
                // pushed; the text goes only to lblMessaggi.
                if (linguaDevice.Equals("it"))
                {
                    lblMessaggi.Text = "Non hai credito sufficiente";
                }
                else if (linguaDevice.Equals("es"))
                {
                    lblMessaggi.Text = "No tienes suficiente crédito";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    lblMessaggi.Text = "Vous n'avez pas assez de crédit";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    lblMessaggi.Text = "Você não tem crédito suficiente";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    lblMessaggi.Text = "У вас недостаточно кредитов";
                }
                else if (linguaDevice.Equals("de"))
                {
                    lblMessaggi.Text = "Sie haben nicht genug kredit";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    lblMessaggi.Text = "ليس لديك رصيد كافٍ";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    lblMessaggi.Text = "你沒有足夠的信用";
                }
                else if (linguaDevice.Equals("da"))
                {
                    lblMessaggi.Text = "Du har ikke nok kredit";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    lblMessaggi.Text = "Nu aveți suficient credit";
                }
                else
                {
                    lblMessaggi.Text = "You do not have enough credit";
                }
            }
            else if (response.Contains(".") && !response.Contains("+"))
            {
                // Example: a reply "ab.c" is shown as "abc" in lblMessaggi. A reply that contains
                // "+" skips this branch even when it also contains a period. No popup is pushed
                // here.
                response = response.Replace(".", "");
                lblMessaggi.Text = response;
            }
            else if (tipoServizio.Equals("Parla per me") || tipoServizio.Equals("Parla con me"))
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                // Reached for "Parla per me" and "Parla con me" when the reply contains no
                // "error", is not the credit text, and does not match the period rule. Both the
                // label and a popup are updated.
                if (linguaDevice.Equals("it"))
                {
                    lblMessaggi.Text = "L'interprete è stato contattato";
                }
                else if (linguaDevice.Equals("es"))
                {
                    lblMessaggi.Text = "El intérprete ha sido contactado";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    lblMessaggi.Text = "L'interprète a été contacté";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    lblMessaggi.Text = "O intérprete foi contatado";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    lblMessaggi.Text = "С переводчиком были связаны";
                }
                else if (linguaDevice.Equals("de"))
                {
                    lblMessaggi.Text = "Der dolmetscher wurde kontaktiert";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    lblMessaggi.Text = "تم الاتصال بالمترجم";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    lblMessaggi.Text = "聯繫了口譯員";
                }
                else if (linguaDevice.Equals("da"))
                {
                    lblMessaggi.Text = "Tolken er blevet kontaktet";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    lblMessaggi.Text = "Interpretul a fost contactat";
                }
                else
                {
                    lblMessaggi.Text = "The interpreter has been contacted";
                }
                // Here the popup text is the server reply, not the localized messaggio that the
                // other branches use.
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", response);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
            }
            else
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                lblMessaggi.Text = "";
                // Default branch for "Traduci per me" and any other service type not handled
                // above. Here the label is cleared and the reply is shown only through popups.
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", response);
                // Push order sets the stacking: SelectFilePopupPage goes first, so the message
                // popup holding the reply sits above it and is seen first.
                await Navigation.PushPopupAsync(new SelectFilePopupPage());
                await Navigation.PushPopupAsync(new MessaggiPopupPage());
            }

            // Nascondo il loading
            activityIndicator.IsRunning = false;

            //Riporta il colore del frame all'originale
            frameInvia.BackgroundColor = Color.White;
            // These lines run after every branch above. For a GPS log reply, where Invia never
            // started the indicator, setting it to false changes nothing visible.
            frameInvia.BorderColor = Color.FromHex("5f5f5f");
            lblInvia.TextColor = Color.FromHex("5f5f5f");
        }

        /// <summary>
        /// This posts a "logGPSNonAttivo" action to the same script used for service requests. When
        /// the probe fails, it shows the connection popup and reports the failure the same way as
        /// Invia does.
        /// </summary>
        private async void LogGPSNonAttivo()
        {
            // Returns "" when no card number has been saved; that empty value is posted or
            // reported as it is.
            string numeroCarta = CrossSettings.Current.GetValueOrDefault("numeroCarta", "");

            // The probe runs synchronously before anything is posted. If it fails, the user whose
            // GPS is off sees two popups in a row: the GPS message already pushed by Invia, then
            // the connection message below.
            string serverStatus = Utils.GetHttpStatusCode("test.php");
            if (serverStatus.Equals("OK"))
            {
                //Invio la richiesta al server
                string action = "logGPSNonAttivo";

                //Url dello script PHP che davò la risposta
                Uri uri = new Uri(Utils.url + "richiesta_servizio.php");

                //Per comunicare coi valori del POST
                NameValueCollection nvc = new NameValueCollection();
                // The log carries fewer fields than a service request: no user id, no coordinates
                // and no request details. Until Invia has attached InviaCompleted, nothing on this
                // page reads the reply to this post.
                nvc["action"] = action;
                nvc["numeroCarta"] = numeroCarta;
                nvc["linguaDevice"] = linguaDevice;
                nvc["nomeLinguaDevice"] = CultureInfo.CurrentCulture.DisplayName;

                //Scrive i dati del post
                webClient.UploadValuesAsync(uri, "POST", nvc);
            }
            else
            {
                // Salva un ulteriore parametro per gestire il messaggio nelle altre pagine
                CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", true);

                if (linguaDevice.Equals("it"))
                {
                    messaggio = "Errore di connessione. Riprova più tardi";
                }
                else if (linguaDevice.Equals("es"))
                {
                    messaggio = "Error de conexión. Inténtalo de nuevo más tarde";
                }
                else if (linguaDevice.Equals("fr"))
                {
                    messaggio = "Erreur de connexion. Réessayez plus tard";
                }
                else if (linguaDevice.Equals("pt"))
                {
                    messaggio = "Erro de conexão. Tente novamente mais tarde";
                }
                else if (linguaDevice.Equals("ru"))
                {
                    messaggio = "Ошибка подключения. Повторите попытку позже";
                }
                else if (linguaDevice.Equals("de"))
                {
                    messaggio = "Verbindungsfehler versuchen sie es später noch einmal";
                }
                else if (linguaDevice.Equals("ar"))
                {
                    messaggio = "خطأ اتصال. حاول مرة أخرى في وقت لاحق";
                }
                else if (linguaDevice.Equals("zh"))
                {
                    messaggio = "連接錯誤。 請稍後再試";
                }
                else if (linguaDevice.Equals("da"))
                {
                    messaggio = "Forbindelsesfejl. Prøv senere";
                }
                else if (linguaDevice.Equals("ro"))
                {
                    messaggio = "Eroare de conexiune. Încercați mai târziu";
                }
                else
                {
                    messaggio = "Connection error. Try later";
                }
                CrossSettings.Current.AddOrUpdateValue<string>("messaggio", messaggio);
                await Navigation.PushPopupAsync(new MessaggiPopupPage());

                // Mando la notifica in caso di errore del server
                string idUtente = CrossSettings.Current.GetValueOrDefault("idUtente", "");
                string idLinguaDevice = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                // The report names LogGPSNonAttivo as the screen, so it can be told apart from the
                // connection failures reported by Invia.
                Utils.InviaErrore("Un utente ha riscontrato un errore di connessione" + "<br><br>" +
                    "<b>ID:</b> " + idUtente + "<br>" +
                    "<b>Numero Carta:</b> " + numeroCarta + "<br>" +
                    "<b>Lingua Device:</b> " + idLinguaDevice + "<br>" +
                    "<b>Schermata:</b> RichiestaServizioPage/LogGPSNonAttivo" + "<br>" +
                    "<b>Errore:</b> " + serverStatus);
            }
        }

        // Registrazione
        void Registrazione(object sender, EventArgs e)
        {
            // The registrazione flag and richiestaRegistrazione change together. The server
            // receives the strings "si" or "no", not a boolean.
            if (registrazione)
            {
                // Reached when recording was on: the icon goes back to the inactive image and the
                // posted value goes back to "no".
                imgRegistrazione.Source = "registrazione_non_attiva.png";
                richiestaRegistrazione = "no";
            }
            else
            {
                imgRegistrazione.Source = "registrazione_attiva.png";
                richiestaRegistrazione = "si";
            }
            // Trace: on the first tap registrazione is false, so the else branch shows the active
            // icon and sets "si", then the flag becomes true. A second tap restores "no" and
            // false.
            registrazione = !registrazione;
        }

        /// <summary>
        /// Turns the shared popup into a web view showing urlBanner by hiding its message, e-mail,
        /// recovery, button and privacy elements, then pushes it. The settings key "isMessage" is
        /// set to false here and the "messaggio" key is left untouched.
        /// </summary>
        async void OpenLinkBanner(object sender, EventArgs e)
        {
            // With isMessage set to false and the message label hidden, the popup acts as an
            // in-app browser for urlBanner. Only the Italian banner is ever visible to tap.
            CrossSettings.Current.AddOrUpdateValue<bool>("isMessage", false);
            messaggiPopupPage.GetLblMessaggio.IsVisible = false;
            // Assigning a string uses WebViewSource's implicit conversion into a URL source. With
            // urlBanner null, outside the Italian branch, no address is set.
            messaggiPopupPage.GetWvPaypal.Source = urlBanner;
            messaggiPopupPage.GetWvPaypal.IsVisible = true;
            // The close label is widened to 340 to match the web view layout used for the banner.
            messaggiPopupPage.GetLblClosePopup.WidthRequest = 340;
            messaggiPopupPage.GetEnEmail.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaCarta.IsVisible = false;
            messaggiPopupPage.GetSlRecuperaPassword.IsVisible = false;
            messaggiPopupPage.GetBtnInvia.IsVisible = false;
            // The privacy web view is hidden here, but OnSizeChanged keeps setting its height on
            // phones, so it already has a fitting size whenever it is shown again.
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.IsVisible = false;
            messaggiPopupPage.GetBtnAccetto.IsVisible = false;
            // The same instance is pushed each time the banner is tapped, so the Source and
            // visibility settings above are applied again on every open.
            await Navigation.PushPopupAsync(messaggiPopupPage);
        }
    }
}
