// Stand-in for the app's PHP server: a few countries' main languages, written as the client's own
// per-device-language lists write them (the IscrizioneInterpretePage and ModificaInterpretePage constructors).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evbera.Server
{
    static class Lingue
    {
        // Each row: Italian, English, French, Spanish, German, Portuguese, Russian, Chinese, Danish, Romanian, Arabic;
        // then Italy, United States, United Kingdom, France, Spain, Mexico, Germany, Austria, Portugal, Brazil,
        // Russia, China, Denmark, Romania, Egypt, Saudi Arabia.
        static readonly int[] linguaDelPaese = { 0, 1, 1, 2, 3, 3, 4, 4, 5, 5, 6, 7, 8, 9, 10, 10 };

        static readonly Dictionary<string, (string[] Lingue, string[] Paesi)> righe = new Dictionary<string, string>
        {
            ["it"] = "Italiano,Inglese,Francese,Spagnolo,Tedesco,Portoghese,Russo,Cinese,Danese,Rumeno,Arabo;Italia|Stati Uniti America|Gran Bretagna|Francia|Spagna|Messico|Germania|Austria|Portogallo|Brasile|Russia|Cina|Danimarca|Romania|Egitto|Arabia Saudita",
            ["en"] = "Italian,English,French,Spanish,German,Portuguese,Russian,Chinese,Danish,Romanian,Arabic;Italy|United States|United Kingdom|France|Spain|Mexico|Germany|Austria|Portugal|Brazil|Russia|China|Denmark|Romania|Egypt|Saudi Arabia",
            ["es"] = "Italiano,Inglés,Francés,Español,Alemán,Portugués,Ruso,Chino,Danés,Rumano,Árabe;Italia|Estados Unidos América|Gran Bretaña|Francia|España|México|Alemania|Austria|Portugal|Brasil|Rusia|China|Dinamarca|Rumania|Egipto|Arabia Saudita",
            ["fr"] = "Italien,Anglais,Français,Espagnol,Allemand,Portugais,Russe,Chinois,Danois,Roumain,Arabe;Italie|États-Unis d'Amérique|La grande-bretagne|France|Espagne|Mexique|Allemagne|Autriche|Portugal|Brésil|Russie|Chine|Danemark|Roumanie|Egypte|Arabie Saoudite",
            ["pt"] = "Italiano,Inglês,Francês,Espanhol,Alemão,Português,Russo,Chinês,Dinamarquês,Romeno,Árabe;Itália|Estados Unidos da América|Grã-Bretanha|França|Espanha|México|Alemanha|Áustria|Portugal|Brasil|Rússia|China|Dinamarca|Romênia|Egito|Arábia Saudita",
            ["de"] = "Italienisch,Englisch,Französisch,Spanisch,Deutsch,Portugiesisch,Russisch,Chinesisch,Dänisch,Rumänisch,Arabisch;Italien|Vereinigte Staaten von Amerika|Großbritannien|Frankreich|Spanien|Mexiko|Deutschland|Österreich|Portugal|Brasilien|Russland|China|Dänemark|Rumänien|Ägypten|Saudi-Arabien",
            ["ru"] = "итальянский,английский,французский,испанский,немецкий,португальский,русский,китайский,датский,румынский,арабский;Италия|Соединенные Штаты Америки|Великобритания|Франция|Испания|Мексика|Германия|Австрия|Португалия|Бразилия|Россия|Китай|Дания|Румыния|Египет|Саудовская Аравия",
            ["zh"] = "意大利,英語,法國,西班牙語,德國,葡萄牙,俄,中國,丹麥,羅馬尼亞,阿拉伯語;意大利|美利堅合眾國|英國|法國|西班牙|墨西哥|德國|奧地利|葡萄牙|巴西|俄羅斯|中國|丹麥|羅馬尼亞|埃及|沙特阿拉伯",
            ["da"] = "Italiensk,Engelsk,Fransk,Spansk,Tysk,Portugisisk,Russisk,Kinesisk,Dansk,Rumænsk,Arabisk;Italien|Amerikas Forenede Stater|Storbritannien|Frankrig|Spanien|Mexico|Tyskland|Østrig|Portugal|Brasilien|Rusland|Porcelæn|Danmark|Rumænien|Egypten|Saudi-Arabien",
            ["ro"] = "Italiană,Engleză,Franceză,Spaniolă,Germană,Portugheză,Rusă,Chineză,Daneză,Românesc,Arab;Italia|Statele Unite ale Americii|Marea Britanie|Franța|Spania|Mexic|Germania|Austria|Portugalia|Brazilia|Rusia|China|Danemarca|România|Egipt|Arabia Saudită",
            ["ar"] = "الإيطالي,الإنجليزية,اللغة الفرنسية,الأسبانية,ألماني,البرتغالية,الروسية,الصينية,دانماركي,الرومانية,عربية;إيطاليا|الولايات المتحدة الأمريكية|بريطانيا العظمى|فرنسا|إسبانيا|المكسيك|ألمانيا|النمسا|البرتغال|البرازيل|روسيا|الصين|الدنمارك|رومانيا|مصر|المملكة العربية السعودية",
        }.ToDictionary(r => r.Key, r => (r.Value.Split(';')[0].Split(','), r.Value.Split(';')[1].Split('|')));

        // The user-side lists write Arabic as العربية, the interpreter-side ones as عربية.
        static readonly Dictionary<string, int> chiavi = righe.Values
            .SelectMany(r => r.Lingue.Select((nome, i) => (nome, i)))
            .Append(("العربية", 10))
            .DistinctBy(x => x.Item1)
            .ToDictionary(x => x.Item1, x => x.Item2);

        public static string DelPaese(string linguaDevice, string nazione)
        {
            var riga = righe.TryGetValue(linguaDevice ?? "", out var r) ? r : righe["en"];
            int i = Array.IndexOf(riga.Paesi, nazione);
            return i < 0 ? "" : riga.Lingue[linguaDelPaese[i]];
        }

        // Two names of one language, even when written for different device languages.
        public static bool Stessa(string a, string b) => a != "" && Chiave(a) == Chiave(b);

        public static bool Conosce(Interprete i, string lingua) => i.Lingue.Any(l => Stessa(l, lingua));

        static string Chiave(string nome) => chiavi.TryGetValue(nome.Trim(), out var k) ? "#" + k : nome.Trim().ToLowerInvariant();
    }
}
