/*
 * Builds a sign-up form page whose captions, sex options and mother-tongue list follow the
 * device's two-letter language code. The constructor picks one language branch, which sets label
 * texts and fills two comma-separated strings; those strings are then split to fill the two
 * pickers. On phones the page also listens for size changes and resizes the web views of one popup
 * instance, which the constructor creates before anything else can use it. A back handler hides
 * the keyboard and replaces the application's root page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;
using System.Net.NetworkInformation;
using Rg.Plugins.Popup.Extensions;

namespace Evbera
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IscrizioneUtentePage : ContentPage
	{
        string messaggio;
        /// <summary>
        /// Two-letter code of the current culture, read once in the constructor; changing the
        /// device language while this page exists does not relabel it.
        /// </summary>
        string linguaDevice;
        /// <summary>
        /// Comma-separated sex options for the picker, in the chosen language; every branch assigns
        /// it before the split that follows the branches.
        /// </summary>
        string sesso;
        /// <summary>
        /// Comma-separated mother-tongue names for the picker; in each branch the device's own
        /// language comes first, so it becomes picker item 0.
        /// </summary>
        string lingue;
        /// <summary>
        /// Assigned only in the Italian branch; on any other device language it stays null.
        /// </summary>
        string urlBanner;
        /// <summary>
        /// One popup instance per page, created in the constructor and kept, so heights set by
        /// OnSizeChanged stay on that same instance.
        /// </summary>
        MessaggiPopupPage messaggiPopupPage;

        /// <summary>
        /// Localizes the page, fills both pickers and, on phones, hooks resizing; the steps run in
        /// this order because the pickers are filled from strings set by the language branch.
        /// </summary>
        public IscrizioneUtentePage()
        {
            // Creates the XAML-declared controls; every lbl*, pi* and banner reference below would
            // be null without it.
            InitializeComponent();

            // Created before the SizeChanged subscription, so OnSizeChanged never sees a null
            // popup.
            messaggiPopupPage = new MessaggiPopupPage();
            

            // For example, an Italian culture gives "it" and Spanish gives "es"; the invariant
            // culture reports "iv", which matches no branch and falls to the English default.
            linguaDevice = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            
            // Equals is an exact ordinal comparison, so only the lowercase code matches; every
            // code without its own branch gets English.
            if (linguaDevice.Equals("it"))
            {
                // Only the Italian branch shows the banner and sets no label text, so labels keep
                // the text the XAML declares.
                imgBanner.Source = "pub.png";
                urlBanner = "https://banner-partner.example/lavora-con-noi/interprete-on-line/";
                slBanner.IsVisible = true;

                // sesso
                sesso = "M,F";

                // lingue
                lingue = "Italiano,Afrikaans,Albanese,Amharico,Arabo,Armeno,Azero,Basco,Bengalese,Bielorusso,Birmano,Bislama,Bosniaco,Bulgaro,Camoriano,Catalano,Ceco,Cinese,Coreano,Creolo,Croato,Curdo,Danese,Dzongkha,Ebraico,Estone,Faroese,Farsi,Figiano,Finlandese,Francese,Georgiano,Giapponese,Greco,Groenlandese,Haitiano,Hindi,Indonesiano,Inglese,Irlandese,Islandese,Kazako,Khmer,Kirundi,Lao,Lettone,Lingara,Lituano,Macedone,Malagascio,Malese,Maltese,Mongolo,Montenegrino,Nepalese,Norvegese,Olandese,Pasthu,Polacco,Portoghese,Rumeno,Russo,Samoan,Serbo,Sestwana,Singalese,Slovacco,Sloveno,Somalo,Spagnolo,Svedese,Swahili,Tagalog,Tagiko,Tedesco,Thailandese,Tigrino,Turco,Ucraino,Ungherese,Urdu,Uzbeko,Vietnamita,Vonese";
            }
            else if (linguaDevice.Equals("es")) // Spagna
            {
                //Titoli
                lblAppName.Text = "Habla por mi";
                // Spanish captions; lblEmail is not assigned here, so it keeps its XAML text.
                lblIscrivitiUtente.Text = "Registrarse como Usuario";
                lblCodiceFiscale.Text = "Código impositivo";
                lblNickname.Text = "Apodo";
                lblPassword.Text = "Contraseña";
                lblTelefono.Text = "Teléfono";
                lblDataNascita.Text = "Nacido el";
                lblSesso.Text = "Sexo";
                lblLinguaMadre.Text = "Lengua materna";
                lblCartaText.Text = "Tu Tarjeta";
                lblAccettoClausole.Text = "Acepto los términos del contrato";
                lblInvia.Text = "ENVIA";

                // sesso
                sesso = "Masculino,Hembra";

                // lingue
                lingue = "Español,Africaans,Albanés,Alemán,Amárico,Árabe,Armenio,Azerbaiyán,Basco,Bengalí,Bielorruso,Birmano,Bislama,Bosnio,Búlgaro,Camoriano,Catalano,Checo,Chino,Coreano,Criollo,Croata,Danés,Dzongkha,Eslovaco,Esloveno,Estonia,Faroese,Farsi,Finlandés,Fiyiano,Francés,Georgiano,Griego,Groenlandia,Haitiano,Hindi,Holandés,Húngaro,Indonesio,Inglés,Irlandés,Islandés,Italiano,Japonés,Judío,Kazaja,Khmer,Kirundi,Kurdo,Lao,Letón,Lingara,Lituano,Macedonia,Malagascio,Malasio,Maltés,Mongol,Montenegrino,Nepalés,Noruego,Pasthu,Polaco,Portugués,Rumano,Ruso,Samoano,Serbio,Sestwana,Sinhalese,Somalí,Suajili,Sueco,Tagalog,Tailandés,Tayiko,Tigriño,Turco,Ucranio,Urdu,Uzbeko,Vietnamita,Vonese";
            }
            else if (linguaDevice.Equals("fr")) // Francia
            {
                //Titoli
                lblAppName.Text = "Parle pour moi";
                // French captions; as in the Spanish branch, lblEmail is left as declared in XAML.
                lblIscrivitiUtente.Text = "S'inscrire en tant qu'Utilisateur";
                lblCodiceFiscale.Text = "Code sécurité sociale";
                lblNickname.Text = "Surnom";
                lblPassword.Text = "Mot de passe";
                lblTelefono.Text = "Téléphone";
                lblDataNascita.Text = "Né(e) le";
                lblSesso.Text = "Sexe";
                lblLinguaMadre.Text = "Langue maternelle";
                lblCartaText.Text = "Votre Carte";
                lblAccettoClausole.Text = "J'accepte les conditions du contrat";
                lblInvia.Text = "ENVOI";

                // sesso
                sesso = "M,F";

                // lingue
                lingue = "Français,Afrikaans,Albanais,Allemand,Amharique,Anglais,Arabe,Arménien,Azerbaïdjanais,Basco,Bengali,Bichlamar,Biélorusse,Birman,Bosnie,Bulgare,Camoriano,Catalano,Chinois,Cinghalais,Coréen,Créole,Croate,Danois,Dzongkha,Espagnol,Estonien,Féroïen,Fidjien,Finnois,Géorgien,Grec,Groenlandais,Haïtien,Hindi,Hongrois,Indonésien,Irlandais,Islandais,Italien,Japonais,Juif,Kazakh,Khmère,Kirundi,Kurde,Lao,Letton,Lingara,Lituanien,Macédoine,Malagascio,Malaisie,Maltais,Mongol,Monténégrin,Néerlandais,Népalais,Norvégien,Ourdou,Ouzbek,Pasthu,Persan,Polonais,Portugais,Roumain,Russe,Samoan,Serbe,Sestwana,Slovaque,Slovène,Somali,Suédois,Swahili,Tadjik,Tagalog,Tchèque,Thaï,Tigrinya,Turc,Ukrainien,Vietnamien,Vonese";
            }
            else if (linguaDevice.Equals("pt")) // Portogallo
            {
                //Titoli
                lblAppName.Text = "Falar para mim";
                // Portuguese captions; lblEmail keeps its XAML text.
                lblIscrivitiUtente.Text = "Registre-se como um Usuário";
                lblCodiceFiscale.Text = "Código fiscal";
                lblNickname.Text = "Apelido";
                lblPassword.Text = "Senha";
                lblTelefono.Text = "Telefone";
                lblDataNascita.Text = "Nascido em";
                lblSesso.Text = "Sexo";
                lblLinguaMadre.Text = "LÍngua materna";
                lblCartaText.Text = "Seu cartão";
                lblAccettoClausole.Text = "Aceito as cláusulas contratuales";
                lblInvia.Text = "ENVIA";

                // sesso
                sesso = "M,F";

                // lingue
                lingue = "Português,Afrikaans,Albanês,Alemão,Amárico,Árabe,Armênio,Azerbaijano,Basco,Bengali,Bielorrusso,Birmanês,Bislama,Bosnian,Búlgaro,Camoriano,Catalano,Chinês,Cingalês,Coreano,Crioulo,Croata,Curdo,Dinamarquês,Dzongkha,Eslovaco,Esloveno,Espanhol,Estoniano,Faroese,Farsi,Fiji,Finlandês,Francês,Georgiano,Grego,Groenlandês,Haitiano,Hindi,Holandês,Húngaro,Indonésio,Inglês,Irlandês,Islandês,Italiano,Japonês,Judaico,Kazakh,Khmer,Kirundi,Lao,Letão,Lingara,Lituano,Macedônio,Malagascio,Malaysian,Maltês,Mongol,Montenegrino,Nepalês,Norueguês,Pasthu,Polonês,Romeno,Russo,Samoano,Sérvio,Sestwana,Somali,Sueco,Swahili,Tagalog,Tajik,Tcheco,Thai,Tigrinya,Turco,Ucraniano,Urdu,Uzbek,Vietnamita,Vonese";
            }
            else if (linguaDevice.Equals("ru")) // Russia
            {
                //Titoli
                lblAppName.Text = "Говори за меня";
                // Russian captions; this branch also sets lblEmail, and its sex options are words
                // rather than the letters M and F.
                lblIscrivitiUtente.Text = "Зарегистрируйтесь как пользователь";
                lblCodiceFiscale.Text = "налоговый номер";
                lblNickname.Text = "прозвище";
                lblEmail.Text = "электронная почта";
                lblPassword.Text = "пароль";
                lblTelefono.Text = "телефон";
                lblDataNascita.Text = "Родился на";
                lblSesso.Text = "секс";
                lblLinguaMadre.Text = "Родной язык";
                lblCartaText.Text = "Ваша Кредитная карта";
                lblAccettoClausole.Text = "Я принимаю условия контракта";
                lblInvia.Text = "выслать";

                // sesso
                sesso = "Мужской,Женский";

                // lingue
                lingue = "русский,Camoriano,Dzongkha,Fijian,Lingara,Malagascio,Ndebele,Pasthu,Sestwana,Vonese,азербайджанец,албанский,амхарский,английский,арабский,армянин,африкаанс,Баско,Белорусский,бенгальский,бирманский,Бислама,болгарский,боснийский,венгерский,вьетнамский,гаитянский,гренландский,греческий,грузинский,датский,индонезийский,ирландский,исландский,испанский,итальянский,иудейский,казах,Каталано,кирунди,китайский,корейский,креольский,курдский,кхмерский,лао,латышский,литовский,македонский,малазийский,мальтийский,монгольский,немецкий,непалец,нидерландский,норвежский,полировать,португальский,румынский,Самоанский,сербский,сингалец,словацкий,словенский,суахили,тагальского,таджикский,тайский,тигринья,турецкий,узбек,украинский,урду,Фарерская,фарси,финский,французский,хинди,хорватский,черногорец,чешский,шведский,эстонский,японский";

            }
            else if (linguaDevice.Equals("de")) // Germania
            {
                //Titoli
                lblAppName.Text = "Sprich für mich";
                // German captions; lblEmail is not assigned, and the sex options are full words.
                lblIscrivitiUtente.Text = "Registrieren sie sich als Benutzer";
                lblCodiceFiscale.Text = "Steuerkennzeichen";
                lblNickname.Text = "Spitzname";
                lblPassword.Text = "Passwort";
                lblTelefono.Text = "Telefon";
                lblDataNascita.Text = "Geboren der";
                lblSesso.Text = "Sex";
                lblLinguaMadre.Text = "Muttersprache";
                lblCartaText.Text = "Deine Karte";
                lblAccettoClausole.Text = "Ich akzeptiere Vertragsbedingungen";
                lblInvia.Text = "SENDEN";

                // sesso
                sesso = "Männlich,Weiblich";

                // lingue
                lingue = "Deutsch,Afrikaans,Albanisch,Amharisch,Arabisch,Armenisch,Azerbaijani,Basco,Bengali,Birmanisch,Bislama,Bosnisch,Bulgarisch,Camoriano,Catalano,Chinesisch,Dzongkha,Dänisch,Englisch,Estnisch,Farsi,Fidschianischen,Finnisch,Französisch,Färöisch,Georgisch,Griechisch,Grönländisch,Haitianer,Hindi,Holländisch,Indonesier,Irisch,Isländisch,Italienisch,Japanisch,Jüdisch,Kasachisch,Khmer,Kirundi,Koreanisch,Kreole,Kroatisch,Kurdisch,Lao,Lettisch,Lingara,Litauisch,Malagascio,Malaysisch,Maltesisch,Mazedonisch,Mongolisch,Montenegros,Ndebele,Nepalese,Norwegisch,Pasthu,Polnisch,Portugiesisch,Rumänisch,Russisch,Samoaner,Schwedisch,Serbisch,Sestwana,Singhalesen,Slowakisch,Slowenisch,Spanisch,Swahili,Tagalog,Tajik,Thailändisch,Tigrinya,Tschechisch,Türkisch,Ukrainisch,Ungarisch,Urdu,Usbekisch,Vietnamesisch,Vonese,Weißrusse";
            }
            else if (linguaDevice.Equals("ar")) // Arabia Saudita
            {
                //Titoli
                lblAppName.Text = "تكلم معي";
                // Arabic captions including lblEmail; the sex picker gets two Arabic words.
                lblIscrivitiUtente.Text = "سجل كمستخدم";
                lblCodiceFiscale.Text = "الكود المالي";
                lblNickname.Text = "كنية";
                lblEmail.Text = "البريد الإلكتروني";
                lblPassword.Text = "كلمة المرور";
                lblTelefono.Text = "هاتف";
                lblDataNascita.Text = "ولد في";
                lblSesso.Text = "جنس";
                lblLinguaMadre.Text = "اللغة الأم";
                lblCartaText.Text = "بطاقتك";
                lblAccettoClausole.Text = "أوافق على شروط العقد";
                lblInvia.Text = "إرسال";

                // sesso
                sesso = "الذكر,أنثى";

                // lingue
                lingue = "العربية,الأفريكانية,الألبانية,الأمهرية,الأرميني,أذربيجان,باسكو,بنغالي,البيلاروسية,البورمية,البيسلامية,البوسنية,البلغارية,Camoriano,كاتالانو,تشيكي,الصينية,الكورية,الكريول,الكرواتية,كردي,دانماركي,الزونخاية,يهودية,الإستونية,جزر فارو,الفارسية,الفيجية,اللغة الفنلندية,اللغة الفرنسية,الجورجية,اليابانية,اللغة اليونانية,غرينلاند,هايتي,الهندية,الأندونيسية,الإنجليزية,الأيرلندية,أيسلندي,الإيطالي,الكازاخية,الخمير,كيروندي,لاو,اللاتفية,Lingara,اللتوانية,المقدونية,Malagascio,الماليزية,المالطية,المنغولية,الجبل الأسود,النيبالية,النرويجية,هولندي,Pasthu,البولندية,البرتغالية,الرومانية,الروسية,ساموا,صربي,Sestwana,السنهالية,السلوفاكية,سلوفيني,نديبيلي,الأسبانية,اللغة السويدية,السواحلية,التاغالوغية,الطاجيكية,ألماني,التايلاندية,التيغرينية,اللغة التركية,الأوكراني,الهنغارية,الأردية,الأوزبكي,الفيتنامية,Vonese";

            }
            else if (linguaDevice.Equals("zh")) // Cina
            {
                //Titoli
                lblAppName.Text = "替我说话";
                // Chinese captions including lblEmail; the sex picker gets two Chinese words.
                lblIscrivitiUtente.Text = "註冊為用戶";
                lblCodiceFiscale.Text = "税号";
                lblNickname.Text = "綽號";
                lblEmail.Text = "邮箱";
                lblPassword.Text = "密码";
                lblTelefono.Text = "电话";
                lblDataNascita.Text = "生於";
                lblSesso.Text = "性别";
                lblLinguaMadre.Text = "母语";
                lblCartaText.Text = "你的卡";
                lblAccettoClausole.Text = "接受合同条款";
                lblInvia.Text = "发送";

                // sesso
                sesso = "男性,女性";

                // lingue
                lingue = "中國,南非荷蘭語,阿爾巴尼亞人,阿姆哈拉語,阿拉伯語,亞美尼亞,阿塞拜疆,巴斯科,孟加拉,白俄羅斯,比斯拉馬語,緬甸語,波斯尼亞,保加利亞語,Camoriano,卡塔拉諾,捷克,朝鮮的,克羅地亞,克里奧爾語,庫爾德人,丹麥,不丹文,猶太,愛沙尼亞語,法羅群島,波斯語,斐濟,芬蘭,法國,格魯吉亞,日本,希臘語,格陵蘭,海地,印地文,印度尼西亞,英語,愛爾蘭的,冰島,意大利,哈薩克人,高棉,基隆迪,老撾,拉脫維亞,Lingara,立陶宛,馬其頓,Malagascio,馬來西亞,馬耳他語,蒙,黑山,尼泊爾,挪威,荷蘭人,Pasthu,波蘭語,葡萄牙,羅馬尼亞,俄,薩摩亞,塞爾維亞,Sestwana,僧伽羅語,斯洛伐克,斯洛文尼亞,恩德貝勒,西班牙語,瑞典,斯瓦希裡,塔吉克,他加祿語,德國,泰國,提格雷語,土耳其,烏克蘭,匈牙利,烏爾都語,烏茲別克,越南,Vonese";

            }
            else if (linguaDevice.Equals("da")) // Danimarca
            {
                //Titoli
                lblAppName.Text = "Tal for mig";
                // Danish captions; lblNickname and lblEmail are not assigned here and keep their
                // XAML text.
                lblIscrivitiUtente.Text = "Tilmeld dig som bruger";
                lblCodiceFiscale.Text = "Personnummer";
                lblPassword.Text = "Adgangskode";
                lblTelefono.Text = "Telefon";
                lblDataNascita.Text = "Født den";
                lblSesso.Text = "Køn";
                lblLinguaMadre.Text = "Modersmål";
                lblCartaText.Text = "Dit kort";
                lblAccettoClausole.Text = "Jeg accepterer kontraktvilkår";
                lblInvia.Text = "INDSEND";

                // sesso
                sesso = "Mandlige,Kvindelige";

                // lingue
                lingue = "Dansk,Afrikaans,Albansk,Amharisk,Arabisk,Armensk,Aserbajdsjansk,Basco,Bengalsk,Hviderussisk,Bislama,Burmesisk,Bosnisk,Bulgarsk,Camoriano,Catalano,Tjekkisk,Kinesisk,Korean,Kroatisk,Creole,Kurdisk,Dzongkha,Jødisk,Estisk,Færøsk,Farsi,Fiji,Finsk,Fransk,Georgisk,Japansk,Græsk,Grønlandsk,Haitis,Hindi,Indonesisk,Engelsk,Irsk,Islandsk,Italiensk,Kasakhisk,Khmer,Kirundi,Lao,Lettisk,Lingara,Litauisk,Makedonsk,Malagascio,Malaysiske,Maltesisk,Mongolsk,Montenegrinske,Nepalesiske,Norsk,Hollandsk,Pasthu,Polsk,Portugisisk,Rumænsk,Russisk,Samoan,Serbisk,Sestwana,Sinhalesisk,Slovakisk,Slovensk,Ndebele,Spansk,Svensk,Swahili,Tajik,Tagalog,Tysk,Thai,Tigrinya,Tyrkisk,Ukrainsk,Ungarsk,Urdu,Usbekisk,Vietnamesisk";

            }
            else if (linguaDevice.Equals("ro")) // Romania
            {
                //Titoli
                lblAppName.Text = "Vorbește pentru mine";
                // Romanian captions; like the Danish branch, it leaves lblNickname and lblEmail
                // unassigned.
                lblIscrivitiUtente.Text = "Înregistrează-te ca utilizator";
                lblCodiceFiscale.Text = "Codul fiscal";
                lblPassword.Text = "Parolă";
                lblTelefono.Text = "Telefon";
                lblDataNascita.Text = "Nascut la";
                lblSesso.Text = "Sex";
                lblLinguaMadre.Text = "Limba maternă";
                lblCartaText.Text = "Cardul tău";
                lblAccettoClausole.Text = "Accept clauze contractuale";
                lblInvia.Text = "TRIMITE";

                // sesso
                sesso = "M,F";

                // lingue
                lingue = "Românesc,Afrikaans,Albaneză,Amharică,Arab,Armean,Azeră,Basco,Bengali,Belarus,Bislama,Birmanez,Bosniac,Bulgară,Camoriano,Catalano,Cehă,Chineză,Coreeană,Croat,Creol,Kurdă,Daneză,Dzongkha,Evreiesc,Eston,Faroese,Farsi,Fijiană,Finlandeză,Franceză,Georgian,Japoneză,Greacă,Groenlandeză,Haiti,Hindi,Indoneziană,Engleză,Irlandez,Islandeză,Italiană,Kazahă,Khmeră,Kirundi,Lao,Letonă,Lingara,Lituaniană,Macedonean,Malagascio,Malaezia,Maltez,Mongol,Muntenegru,Nepaleze,Norvegiană,Olandeză,Pasthu,Polonez,Portugheză,Rusă,Samoan,Sârbă,Sestwana,Sinhaleză,Slovacă,Sloven,Ndebele,Spaniolă,Suedeză,Swahili,Tadjică,Tagalogă,Germană,Tailandez,Tigrinya,Turcă,Ucraineană,Maghiar,Urdu,Uzbecă,Vietnameză";

            }
            else // Tutto il resto per default inglese 
            {
                //Titoli
                lblAppName.Text = "Speak for me";
                // English default for any unmatched code; lblNickname, lblEmail and lblPassword
                // are not assigned and keep their XAML text.
                lblIscrivitiUtente.Text = "Sign up as an User";
                lblCodiceFiscale.Text = "Fiscal Code";
                lblTelefono.Text = "Phone number";
                lblDataNascita.Text = "Born on";
                lblSesso.Text = "Sex";
                lblLinguaMadre.Text = "Mother tongue";
                lblCartaText.Text = "Your Card";
                lblAccettoClausole.Text = "I accept contract terms";
                lblInvia.Text = "SEND";

                // sesso
                sesso = "M,F";

                // lingue
                lingue = "English,Afrikaans,Albanian,Amharic,Arabic,Armenian,Azerbaijani,Basque,Belarusian,Bengali,Bislama,Bosnian,Bulgarian,Burmese,Camoriano,Catalan,Chinese,Creole,Croatian,Czech,Danish,Dutch,Dzongkha,Estonian,Faroese,Farsi,Fijian,Finnish,French,Georgian,German,Greek,Greenlandic,Haitian,Hindi,Hungarian,Icelandic,Indonesian,Irish,Italian,Japanese,Jewish,Kazakh,Khmer,Kirundi,Korean,Kurdish,Lao,Latvian,Lingara,Lithuanian,Macedonian,Malagascio,Malaysian,Maltese,Mongolian,Montenegrin,Nepalese,Norwegian,Pasthu,Polish,Portuguese,Romanian,Russian,Samoan,Serbian,Sestwana,Sinhalese,Slovak,Slovenian,Somali,Spanish,Swahili,Swedish,Tagalog,Tajik,Thai,Tigrinya,Turkish,Ukrainian,Urdu,Uzbek,Vietnamese,Vonese";
            }

            // Popolo la picker di sesso
            string[] arraysesso = sesso.Split(',');
            // Split on commas gives one entry per option, e.g. "M,F" yields two items, "M" at
            // index 0 and "F" at index 1; the picker's selected text is therefore the localized
            // word, not a fixed code.
            for (int i = 0; i < arraysesso.Length; i++)
            {
                // Add appends after any items the XAML may declare; running this again on the same
                // page would duplicate entries, so it belongs only in the constructor.
                piSesso.Items.Add(arraysesso[i]);
            }

            // Popolo la picker di lingue
            string[] arrayLingue = lingue.Split(',');
            // Entries are split on every comma, so a language name cannot itself contain a comma;
            // the strings have no trailing comma, so no empty item appears.
            for (int i = 0; i < arrayLingue.Length; i++)
            {
                // Items appear in string order, not sorted by the picker; the Russian list, for
                // example, puts several Latin-script names before the Cyrillic ones.
                piLinguaMadre.Items.Add(arrayLingue[i]);
            }

            // Only phones subscribe; on other idioms the popup web views keep whatever
            // HeightRequest they already have.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                // SizeChanged fires when the page first gets real dimensions and again on
                // rotation, so the heights are set before the user can open the popup.
                this.SizeChanged += OnSizeChanged;
            }

        }

        //se viene ruotato lo schermo
        void OnSizeChanged(object sender, EventArgs e)
        {
            // Portrait when Height is strictly greater than Width: a 400x800 page uses the
            // portrait value, 800x400 the landscape one, and a square page also gets the landscape
            // value.
            int heightRequest = this.Height > this.Width ? Utils.heightRequestPopupPortrait : Utils.heightRequestPopupLandscape; //impostiamo l'heightRequest del popup in base al fatto che sia portrait o meno, questi 2 metodi devono essere settati a mano in base al device su cui si lavora
            // Both web views of the shared popup receive the same height so they stay consistent
            // after rotation.
            messaggiPopupPage.GetWvPrivacyCondizioniServizio.HeightRequest = heightRequest;
            // Uses the instance created in the constructor, so the popup must be the one stored in
            // messaggiPopupPage for the height to take effect.
            messaggiPopupPage.GetWvPaypal.HeightRequest = heightRequest;
        }

        /// <summary>
        /// Event handler (wired from the XAML) that leaves this page for IscrivitiPage.
        /// </summary>
        private void BackLastPage(object sender, EventArgs e)
        {
            // Each platform must register an INativeHelper implementation with DependencyService;
            // the keyboard is hidden first so it does not stay open over the new page.
            DependencyService.Get<INativeHelper>().NascondiTastiera();
            // Replacing MainPage swaps the whole root rather than pushing or popping, so any
            // navigation stack is discarded and a fresh IscrivitiPage is built on every call.
            Application.Current.MainPage = new IscrivitiPage();
        }
    }
}
