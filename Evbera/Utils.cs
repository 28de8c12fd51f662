using System;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Numerics;
using System.Text.RegularExpressions;

namespace Evbera
{
    /// <summary>
    /// Indirizzo del server, controlli dei campi e segnalazione degli errori, comuni a tutte le pagine
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Indirizzo del server, terminato da "/": la variabile d'ambiente EVBERA_URL, altrimenti questa macchina
        /// </summary>
        public static string url = Environment.GetEnvironmentVariable("EVBERA_URL") ?? "http://localhost:8080/";

        /// <summary>
        /// Numero da cui il servizio chiama utenti e interpreti
        /// </summary>
        public static string phoneNumberTwilio = "+390000000000";

        /// <summary>
        /// Secondi di attesa della posizione GPS
        /// </summary>
        public static int timeoutGPS = 10;

        public static int heightRequestPopupPortrait = 400;
        public static int heightRequestPopupLandscape = 200;

        /// <summary>
        /// Ritorna lo stato della risposta del server a una pagina ("OK" se raggiungibile); non solleva eccezioni
        /// </summary>
        public static string GetHttpStatusCode(string page)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url + page);
                request.Timeout = 5000;
                using (var response = (HttpWebResponse)request.GetResponse())
                    return response.StatusCode.ToString();
            }
            catch (WebException ex)
            {
                return ex.Response is HttpWebResponse response ? response.StatusCode.ToString() : ex.Status.ToString();
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Invia al server la segnalazione di un errore, senza attenderne la risposta; non solleva eccezioni
        /// </summary>
        public static void InviaErrore(string errore)
        {
            try
            {
                new WebClient().UploadValuesAsync(new Uri(url + "invia_errore.php"), "POST", new NameValueCollection { { "errore", errore } });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Data di oggi nella forma del DatePicker (separatore "/")
        /// </summary>
        public static string GetCurrentDate()
        {
            return DateTime.Today.ToString().Split(' ')[0].Replace('.', '/').Replace('-', '/');
        }

        /// <summary>
        /// Data e ora attuali in una forma fissa per la lingua data ("en" o "it")
        /// </summary>
        public static string GetCurrentDateTime(string lingua)
        {
            return DateTime.Now.ToString(lingua.Equals("it") ? "dd/MM/yyyy HH:mm:ss" : "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static bool isDigits(string s)
        {
            return s.Length > 0 && s.All(c => c >= '0' && c <= '9');
        }

        public static bool isValidEmail(string s)
        {
            return Regex.IsMatch(s.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
        }

        public static bool isValidFiscalCode(string s)
        {
            return Regex.IsMatch(s.Trim().ToUpper(), "^[A-Z]{6}[0-9LMNPQRSTUV]{2}[ABCDEHLMPRST][0-9LMNPQRSTUV]{2}[A-Z][0-9LMNPQRSTUV]{3}[A-Z]$");
        }

        /// <summary>
        /// Controllo ISO 13616: paese, cifre di controllo e resto 1 nella divisione per 97
        /// </summary>
        public static bool isValidIban(string s)
        {
            string iban = s.Replace(" ", "").ToUpper();
            if (!Regex.IsMatch(iban, "^[A-Z]{2}[0-9]{2}[A-Z0-9]{11,30}$"))
                return false;
            string cifre = string.Concat((iban.Substring(4) + iban.Substring(0, 4)).Select(c => char.IsDigit(c) ? c.ToString() : (c - 'A' + 10).ToString()));
            return BigInteger.Parse(cifre) % 97 == 1;
        }

        public static bool arrayContainsDuplicates(string[] valori)
        {
            return valori.Distinct().Count() < valori.Length;
        }
    }
}
