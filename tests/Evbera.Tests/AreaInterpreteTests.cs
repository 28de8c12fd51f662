/*
 * Tests the interpreter's reserved area and its profile edit screen. Iscritto, Accedi and
 * ApriAccesso come from AccountInterpreteTests, and Area opens the area directly from saved
 * settings without logging in. Server state is prepared with Posta calls to the server's own pages
 * before the phone shows anything. Documento writes a file and puts its path in EVBERA_FILE, which
 * the later Seleziona taps use. Tests compare label texts and picker selections with the records
 * in Archivio and use Guasta to make single pages fail.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xunit;
using static Evbera.Tests.AccountInterpreteTests;
using static Evbera.Tests.Telefono;

namespace Evbera.Tests
{
    public class AreaInterpreteTests
    {
        /// <summary>The phone of an interpreter who logged in earlier, showing the area.</summary>
        static AreaRiservataInterpretePage Area(string id, string email)
        {
            // These settings describe a logged-in interpreter whose documents are already sent, so
            // the area opens without the login flow; waiting for lblNome means the profile has
            // loaded.
            Avvia(("accettaPrivacy", "yes"), ("idInterprete", id), ("email", email), ("documentazioneInviata", "yes"), ("interprete", "yes"), ("utente", "no"));
            var area = Mostra<AreaRiservataInterpretePage>();
            Attendi(() => Testo(area, "lblNome") == "Maria");
            return area;
        }

        /// <summary>The file the user will pick.</summary>
        static void Documento(string nome, string testo)
        {
            // A new GUID folder for each call keeps the chosen file name exact without clashing
            // with earlier files of the same name.
            var percorso = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), nome);
            Directory.CreateDirectory(Path.GetDirectoryName(percorso));
            System.IO.File.WriteAllText(percorso, testo);
            // The path travels in a process-wide environment variable, so it stays in force for
            // every later Seleziona tap until Documento is called again.
            Environment.SetEnvironmentVariable("EVBERA_FILE", percorso);
        }

        static Button Bottone(Page pagina, string testo) => Trova<Button>(pagina, b => b.Text == testo);

        /// <summary>A user's "Traduci per me" request with its document, accepted by the interpreter, through the server.</summary>
        static void TraduzioneAccettata(string idInterprete)
        {
            // iscrizione_utente.php answers with id and card separated by '|', so utente[0] is the
            // id and utente[1] the card.
            var utente = Posta("iscrizione_utente.php", ("email", NuovaEmail()), ("password", "utente1"), ("linguaMadre", "Italiano")).Split('|');
            // The payment page is called with GET and then confirmed in Archivio, so the top-up
            // counts as paid before the service request.
            using (var http = new HttpClient()) http.GetAsync(Telefono.Server.Url + "paypal.php?numeroCarta=" + utente[1] + "&amount=10").Wait();
            Archivio.ConfermaPagamento(utente[1]);
            Posta("richiesta_servizio.php", ("action", "richiestaServizio"), ("idUtente", utente[0]), ("numeroCarta", utente[1]),
                ("tipoServizio", "Traduci per me"), ("linguaRichiesta", "Italiano"), ("linguaTraduzione", "Inglese"));
            // The document is posted base64-encoded; check_nuova_traduzione must then report it to
            // this interpreter, who accepts it, leaving a service the area can deliver to.
            Posta("traduzione_documento.php", ("numeroCarta", utente[1]), ("documento", Convert.ToBase64String(Encoding.UTF8.GetBytes("Gentile signore"))), ("nomeDocumento", "lettera.txt"));
            Assert.Equal("Nuova traduzione", Posta("check_nuova_traduzione.php", ("idInterprete", idInterprete)));
            Assert.Equal("OK", Posta("richiesta_utente.php", ("action", "interpreteAccettaTraduzione"), ("idInterprete", idInterprete)));
        }

        [Fact]
        public void LAreaDopoLAccessoMostraIlProfiloEIlPromemoria()
        {
            var email = NuovaEmail();
            // Unlike Area, this goes through the real login, which brings the reminder about
            // documents.
            Iscritto(email);
            Accedi(ApriAccesso(), email);
            Attendi(() => Schermata is AreaRiservataInterpretePage);
            var area = Schermata;

            Assert.Equal("Ricordati di inviare la documentazione richiesta", AttendiMessaggio());
            // Each list of labels is compared in order with its expected texts; the date shows as
            // day/month/year and the phone with its prefix.
            Assert.Equal(new[] { "Maria", "Rossi", "Italia", "01/02/1980", "F", "+393331234567", email, "IT60X0542811101000000123456" },
                new[] { "lblNome", "lblCognome", "lblNazione", "lblDataNascita", "lblSesso", "lblTelefono", "lblEmail", "lblIban" }.Select(n => Testo(area, n)));
            Assert.Equal(new[] { "Italiano", "Inglese", "legale", "Traduttore", "da Lunedì a Venerdì", "da 09:00 a 18:00" },
                new[] { "lblLinguaMadre", "lblLinguaInterpretata", "lblLinguaSettoriale", "lblSpecializzazione", "lblGG", "lblHH" }.Select(n => Testo(area, n)));
            // A new interpreter shows zero amounts with the euro sign and two decimals, and zero
            // counters.
            Assert.Equal(new[] { "€ 0.00", "€ 0.00", "€ 0.00", "0", "0", "0" },
                new[] { "lblAccreditoTotale", "lblCreditoMaturato", "lblCreditoAccantonato", "lblChiamate", "lblRisposte", "lblConferenze" }.Select(n => Testo(area, n)));
            Assert.Empty(Loop.Errors);
        }

        static ModificaInterpretePage Modifica(AreaRiservataInterpretePage area)
        {
            // The Modifica label sits two levels inside the tappable view, hence Parent.Parent.
            Tocca((View)Trova<Label>(area, l => l.Text == "Modifica").Parent.Parent);
            var m = (ModificaInterpretePage)Schermata;
            // Waiting until enNome is filled means the profile has loaded before a test edits any
            // field.
            Attendi(() => Vista<Entry>(m, "enNome").Text == "Maria");
            return m;
        }

        [Fact]
        public void LInterpreteModificaIlProfiloELaSpecializzazioneResta()
        {
            var email = NuovaEmail();
            var id = Iscritto(email);
            var m = Modifica(Area(id, email));
            // The pickers must already show the stored values, so sending after changing one field
            // keeps all the others.
            Assert.Equal(new object[] { "Traduttore", "+39", "Venerdì", "18:00", "Inglese" },
                new[] { "piSpecializzazione", "piPrefisso", "piGG2", "piHH2", "piLinguaInterpretata" }.Select(n => Loop.Invoke(() => Vista<Picker>(m, n).SelectedItem)));

            Scrivi(m, "enResidenza", "Torino");
            Invia(m);

            Assert.Equal("Le modifiche sono avvenute con successo", Messaggio());
            var i = Archivio.Interpreti.Single(x => x.Id.ToString() == id);
            // Only the residence changed; Specializzazione stays 2 and date, fiscal code, email
            // and prefix are unchanged.
            Assert.Equal(("Torino", 2, "1980-02-01", "RSSMRA80A41H501X", email, "+39"), (i.Residenza, i.Specializzazione, i.DataNascita, i.CodiceFiscale, i.Email, i.Prefisso));
            // The back image is found by its file name; back in the area, the residence label
            // shows the new value.
            Tocca(Trova<Image>(m, x => x.Source is FileImageSource f && f.File == "back.png"));
            Attendi(() => Schermata is AreaRiservataInterpretePage a && Testo(a, "lblResidenza") == "Torino");
            Assert.Equal("Traduttore", Testo(Schermata, "lblSpecializzazione"));
        }

        [Fact]
        public void SenzaReteLAreaELaModificaDannoLErroreDelServer()
        {
            var email = NuovaEmail();
            var m = Modifica(Area(Iscritto(email), email));
            // Each failing page gives the same server error: changing nation uses get_lingua.php,
            // and sending uses modifica_interprete.php.
            Guasta("get_lingua.php");
            Scegli(m, "piNazione", "Francia");
            Assert.Equal(ErroreDelServer, Messaggio());
            Guasta("modifica_interprete.php");
            Invia(m);
            Assert.Equal(ErroreDelServer, Messaggio());
            Loop.AdvanceTime(TimeSpan.Zero);
            Assert.Null(Popup);

            // With get_interprete.php failing, opening either screen shows the server error.
            Guasta("get_interprete.php");
            Mostra<AreaRiservataInterpretePage>();
            Assert.Equal(ErroreDelServer, Messaggio());
            Mostra<ModificaInterpretePage>();
            Assert.Equal(ErroreDelServer, Messaggio());
        }

        [Fact]
        public void LaModificaFermaUnCampoNonValido()
        {
            var email = NuovaEmail();
            var id = Iscritto(email);
            var m = Modifica(Area(id, email));

            // An IBAN with changed check digits is refused with its message, and the stored IBAN
            // is left as it was.
            Scrivi(m, "enIban", "IT00X0542811101000000123456");
            Invia(m);

            Assert.Equal("L'iban non è valido", Messaggio());
            Assert.Equal("IT60X0542811101000000123456", Archivio.Interpreti.Single(x => x.Id.ToString() == id).Iban);
        }

        [Fact]
        public void LInterpreteInviaIlDocumentoTradotto()
        {
            var email = NuovaEmail();
            var id = Iscritto(email);
            TraduzioneAccettata(id);
            var area = Area(id, email);
            Documento("translated.txt", "Dear Sir");

            // Seleziona, tapped with permissions, takes the file from Documento and shows its
            // name; Invia uploads it, and the service then holds the name, content and state
            // consegnata.
            ToccaConPermessi(Bottone(area, "Seleziona"));
            Assert.Equal("translated.txt", Testo(area, "lblMessaggio"));
            Tocca(Bottone(area, "Invia"));

            Attendi(() => Testo(area, "lblMessaggio") == "Il documento tradotto è stato inviato correttamente");
            var s = Archivio.Servizi.Single(x => x.IdInterprete.ToString() == id);
            Assert.Equal(("translated.txt", "Dear Sir", "consegnata"), (s.NomeDocumentoTradotto, Encoding.UTF8.GetString(s.DocumentoTradotto), s.Stato));
        }

        [Fact]
        public void SenzaTraduzioneAccettataOConUnTipoNonPermessoNullaParte()
        {
            var email = NuovaEmail();
            var id = Iscritto(email);
            var area = Area(id, email);

            // A .jpg is refused at selection, while a .pdf passes selection but, with no accepted
            // translation, Invia has nothing to send.
            Documento("foto.jpg", "jpg");
            ToccaConPermessi(Bottone(area, "Seleziona"));
            Assert.Equal("Tipo di documento non permesso", Testo(area, "lblMessaggio"));

            Documento("translated.pdf", "pdf");
            ToccaConPermessi(Bottone(area, "Seleziona"));
            Tocca(Bottone(area, "Invia"));
            Attendi(() => Testo(area, "lblMessaggio") == "Non c'è nessun documento tradotto da inviare");

            // With richiesta_utente.php failing, the send reports the server error and the
            // activity indicator ends up stopped.
            Guasta("richiesta_utente.php");
            ToccaConPermessi(Bottone(area, "Seleziona"));
            Tocca(Bottone(area, "Invia"));
            Attendi(() => Testo(area, "lblMessaggio") == ErroreDelServer);
            Assert.False(Loop.Invoke(() => Vista<ActivityIndicator>(area, "activityIndicator").IsRunning));
        }
    }
}
