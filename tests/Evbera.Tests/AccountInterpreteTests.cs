/*
 * Drives the app's interpreter sign-up, login and password-recovery pages through the Telefono
 * helpers, against the server that Telefono.Server runs. Each test checks what the app shows
 * (Messaggio, AttendiMessaggio, popup labels), what it stores (Impostazione) and what the server's
 * Archivio holds. Iscritto posts a sign-up straight to the server, and ApriIscrizione fills the
 * form field by field. Guasta on a page makes the app report ErroreDelServer until Ripara is
 * called. SenzaReteLaNazioneDaIlSuoMessaggio stops the shared server and restarts it in a finally
 * block, so later tests still find it running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Android.App;
using Plugin.Permissions;
using Xamarin.Forms;
using Xunit;
using static Evbera.Tests.Telefono;

namespace Evbera.Tests
{
    public class AccountInterpreteTests
    {
        /// <summary>An interpreter already signed up (Inglese, specialisation "Traduttore"): the id.</summary>
        public static string Iscritto(string email, string password = "segreta1") => Posta("iscrizione_interprete.php",
            ("codiceFiscale", "RSSMRA80A41H501X"), ("nome", "Maria"), ("cognome", "Rossi"), ("nazione", "Italia"),
            ("dataNascita", "01/02/1980"), ("nomeLinguaDevice", "Italian (Italy)"), ("sesso", "F"), ("prefisso", "+39"),
            ("telefono", "3331234567"), ("email", email), ("password", password), ("indirizzo", "Via Roma 1"),
            ("residenza", "Milano"), ("iban", "IT60X0542811101000000123456"), ("disponibilitaGG1", "Lunedì"),
            ("disponibilitaGG2", "Venerdì"), ("disponibilitaHH1", "09:00"), ("disponibilitaHH2", "18:00"),
            ("linguaMadre", "Italiano"), ("specializzazione", "2"), ("linguaInterpretata", "Inglese"),
            ("linguaSettoriale", "legale")).Split('|')[0];

        /// <summary>
        /// Every form here submits through its frameInvia view, tapped with permissions granted.
        /// </summary>
        public static void Invia(object pagina) => ToccaConPermessi(Vista<View>(pagina, "frameInvia"));

        /// <summary>
        /// Starts the app with the privacy choice already accepted, so the first screen leads
        /// straight to the login choices.
        /// </summary>
        public static AccediInterpretePage ApriAccesso()
        {
            Avvia(("accettaPrivacy", "yes"));
            Tocca(Schermata, "frameAccedi");
            Tocca(Schermata, "frameAccediInterprete");
            return (AccediInterpretePage)Schermata;
        }

        public static void Accedi(AccediInterpretePage pagina, string email, string password = "segreta1")
        {
            Scrivi(pagina, "enEmail", email);
            Scrivi(pagina, "enPassword", password);
            Invia(pagina);
        }

        /// <summary>
        /// Fills every required field with valid values and picks a single interpreted language, so
        /// a test that calls Invia at once gets a successful sign-up. The other tests break one
        /// field at a time.
        /// </summary>
        static IscrizioneInterpretePage ApriIscrizione(string email, string password = "segreta1", string iban = "IT60X0542811101000000123456")
        {
            Avvia(("accettaPrivacy", "yes"));
            Tocca(Schermata, "frameIscriviti");
            Tocca(Schermata, "frameIscrivitiInterprete");
            var p = (IscrizioneInterpretePage)Schermata;
            Scrivi(p, "enCodiceFiscale", "rssmra80a41h501x");
            Scrivi(p, "enNome", "Maria");
            Scrivi(p, "enCognome", "Rossi");
            Scegli(p, "piNazione", "Italia");
            // Choosing the nation fills in the mother language later, through get_lingua.php.
            // Waiting here keeps that late reply from landing on top of the fields set below.
            Attendi(() => Vista<Picker>(p, "piLinguaMadre").SelectedItem as string == "Italiano");
            // The date is set through Loop.Invoke, so the change happens on the app's loop and not
            // on the test thread.
            Loop.Invoke(() => Vista<DatePicker>(p, "dpDataNascita").Date = new DateTime(1980, 2, 1));
            Scegli(p, "piSesso", "F");
            Scegli(p, "piPrefisso", "+39");
            Scrivi(p, "enTelefono", "3331234567");
            Scrivi(p, "enEmail", email);
            Scrivi(p, "enPassword", password);
            Scrivi(p, "enIndirizzo", "Via Roma 1");
            Scrivi(p, "enResidenza", "Milano");
            Scrivi(p, "enIban", iban);
            Scegli(p, "piGG1", "Lunedì");
            Scegli(p, "piGG2", "Venerdì");
            Scegli(p, "piHH1", "09:00");
            Scegli(p, "piHH2", "18:00");
            Scegli(p, "piSpecializzazione", "Traduttore");
            Scegli(p, "piLinguaInterpretata", "Inglese");
            return p;
        }

        [Fact]
        public void UnInterpreteSiIscriveDallaPaginaIscriviti()
        {
            var email = NuovaEmail();
            var p = ApriIscrizione(email);
            Tocca(p, "imgAggiungi");
            // Tapping imgAggiungi once must show the second language slot before a language can be
            // picked in it.
            Assert.True(Loop.Invoke(() => Vista<Frame>(p, "frameLinguaInterpretata2").IsVisible));
            Scegli(p, "piLinguaInterpretata2", "Francese");

            Invia(p);

            Assert.Equal("L'iscrizione è avvenuta con successo", AttendiMessaggio());
            var i = Archivio.Interpreti.Single(x => x.Email == email);
            Assert.Equal(i.Id.ToString(), Impostazione("idInterprete"));
            Assert.Equal("+393331234567", Impostazione("telefonoInterprete"));
            Assert.Equal(email, Impostazione("email"));
            // The fiscal code typed in lower case is expected in upper case, and the picked 1
            // February 1980 as "1980-02-01".
            Assert.Equal(("RSSMRA80A41H501X", "1980-02-01", "Italiano", 2), (i.CodiceFiscale, i.DataNascita, i.LinguaMadre, i.Specializzazione));
            // The server always keeps five slots, with an empty string for each unused one.
            Assert.Equal(new[] { "Inglese", "Francese", "", "", "" }, i.LingueInterpretate);
            // After sign-up the app must have started both background services, found by type name
            // in AndroidHost.Services.
            Attendi(() => AndroidHost.Services.Keys.Any(t => t.Name == "TraduzioneDocumentoUtentePageService")
                && AndroidHost.Services.Keys.Any(t => t.Name == "UpdateLocationService"));
            Assert.Empty(Loop.Errors);
        }

        [Fact]
        public void LIscrizioneFermaICampiMancantiONonValidiELeLingueRipetute()
        {
            var email = NuovaEmail();
            // Three faults are set up at once: the name is cleared below, the password has eleven
            // letters, and the IBAN's last digit differs from the default. Each Invia reports only
            // the first fault still left, in this order.
            var p = ApriIscrizione(email, password: "undicilettere", iban: "IT60X0542811101000000123457");
            Scrivi(p, "enNome", "");
            Invia(p);
            Assert.Equal("Devi inserire il nome", Messaggio());
            Scrivi(p, "enNome", "Maria");
            Invia(p);
            Assert.Equal("La password deve contenere al massimo 10 caratteri", Messaggio());
            Scrivi(p, "enPassword", "segreta1");
            Invia(p);
            Assert.Equal("L'iban non è valido", Messaggio());
            // The valid IBAN written in groups with spaces must pass, because the next Invia
            // reaches the language check.
            Scrivi(p, "enIban", "IT60 X054 2811 1010 0000 0123 456");

            var altre = new[] { "Francese", "Tedesco", "Spagnolo", "Inglese" };
            // Fills slots 2 to 5. The last one repeats Inglese, the language set by
            // ApriIscrizione, so only the duplicate check can stop the sign-up.
            for (int n = 2; n <= 5; n++)
            {
                Tocca(p, "imgAggiungi");
                Scegli(p, "piLinguaInterpretata" + n, altre[n - 2]);
            }
            Assert.True(Loop.Invoke(() => Vista<Frame>(p, "frameLinguaInterpretata5").IsVisible));
            Invia(p);
            Assert.Equal("Devi scegliere lingue interpretate differenti", Messaggio());
            // A rejected form must leave no record on the server.
            Assert.DoesNotContain(Archivio.Interpreti, x => x.Email == email);
        }

        [Fact]
        public void SenzaReteLaNazioneDaIlSuoMessaggio()
        {
            Avvia(("accettaPrivacy", "yes"));
            Tocca(Schermata, "frameIscriviti");
            Tocca(Schermata, "frameIscrivitiInterprete");
            var p = (IscrizioneInterpretePage)Schermata;

            // The first failure is a reply from a server that is up. The second, below, is no
            // reply at all, and the two give different messages.
            Guasta("get_lingua.php");
            Scegli(p, "piNazione", "Italia");
            Assert.Equal(ErroreDelServer, Messaggio());
            // The server is down before an email is typed: the report goes with an empty one.
            Telefono.Server.Stop();
            try
            {
                Scegli(p, "piNazione", "Francia");
                Assert.Equal("Errore di connessione. Riprova più tardi", Messaggio());
            }
            finally
            {
                // Restarts the server even when an assertion fails, because the other tests share
                // it.
                Telefono.Server.Start();
            }
            // Advances the loop by zero time before checking Loop.Errors, so work already due has
            // run by then.
            Loop.AdvanceTime(TimeSpan.Zero);
            Assert.Empty(Loop.Errors);
        }

        [Fact]
        public void LaStessaEmailNonSiIscriveDueVolte()
        {
            var email = NuovaEmail();
            // The first sign-up goes straight to the server, so only the second one goes through
            // the UI.
            Iscritto(email);
            var p = ApriIscrizione(email);
            // A server failure on the first try must not stop the same form from being sent again
            // after Ripara.
            Guasta("iscrizione_interprete.php");
            Invia(p);
            Assert.Equal(ErroreDelServer, Messaggio());
            Ripara();

            Invia(p);

            Assert.Equal("Quest'interprete è già iscritto", AttendiMessaggio());
            Assert.Single(Archivio.Interpreti, x => x.Email == email);
            // A refused sign-up must store no interpreter id on the phone.
            Assert.Equal("", Impostazione("idInterprete"));
        }

        [Fact]
        public void UnInterpreteAccedeEApreLaSuaArea()
        {
            var email = NuovaEmail();
            var id = Iscritto(email);
            var p = ApriAccesso();

            Accedi(p, email);

            Attendi(() => Schermata is AreaRiservataInterpretePage);
            Assert.Equal((id, "Maria", "Rossi", email), (Impostazione("idInterprete"), Impostazione("nome"), Impostazione("cognome"), Impostazione("email")));
            // Without SegnaDocumentazioneRicevuta, the stored documentazioneInviata is "no".
            // Compare with the "yes" expected in the next test.
            Assert.Equal(("no", "no", "+393331234567"), (Impostazione("documentazioneInviata"), Impostazione("utente"), Impostazione("telefonoInterprete")));
            Attendi(() => AndroidHost.Services.Keys.Any(t => t.Name == "TraduzioneDocumentoUtentePageService")
                && AndroidHost.Services.Keys.Any(t => t.Name == "UpdateLocationService"));
            Assert.Empty(Loop.Errors);
        }

        [Fact]
        public void LAccessoRifiutaEmailNonValidaECredenzialiErrate()
        {
            var email = NuovaEmail();
            // Marks the documents as received, so the final login must store documentazioneInviata
            // as "yes".
            Archivio.SegnaDocumentazioneRicevuta(int.Parse(Iscritto(email)));
            var p = ApriAccesso();

            // A malformed email is refused by the app before any call. Wrong credentials are
            // refused by the server's reply.
            Accedi(p, "non-una-email");
            Assert.Equal("L'indirizzo email non è valido", Messaggio());
            Accedi(p, email, "sbagliata");
            Assert.Equal("Email e/o password errati", Messaggio());
            Assert.Equal("", Impostazione("idInterprete"));
            Guasta("login.php");
            Accedi(p, email);
            Assert.Equal(ErroreDelServer, Messaggio());
            // After the failed call, the send frame must show background colour ff7514.
            Assert.Equal(Color.FromHex("ff7514"), Loop.Invoke(() => Vista<Frame>(p, "frameInvia").BackgroundColor));
            Ripara();

            Accedi(p, email);
            Attendi(() => Schermata is AreaRiservataInterpretePage);
            Assert.Equal("yes", Impostazione("documentazioneInviata"));
        }

        /// <summary>
        /// Opens the recovery popup from its label and waits for lblMessaggio to be filled. It
        /// reads that text before closing the popup and returns it.
        /// </summary>
        static string Recupera(AccediInterpretePage p, string email, string nuovaPassword)
        {
            Tocca(Trova<Label>(p, l => l.Text == "Hai perso la password?"));
            Attendi(() => Popup is MessaggiPopupPage);
            var popup = Popup;
            Scrivi(popup, "enEmail", email);
            Scrivi(popup, "enNuovaPassword", nuovaPassword);
            Tocca(popup, "btnInvia");
            Attendi(() => !string.IsNullOrEmpty(Testo(popup, "lblMessaggio")));
            var testo = Testo(popup, "lblMessaggio");
            Tocca(popup, "imgClosePopup");
            return testo;
        }

        [Fact]
        public void UnInterpreteRecuperaLaPasswordEAccedeConQuellaNuova()
        {
            var email = NuovaEmail();
            Iscritto(email);
            var p = ApriAccesso();

            // An email that was never signed up gets the server's not-found message shown as it
            // is.
            Assert.Equal("Interprete non presente in archivio", Recupera(p, NuovaEmail(), "nuova1"));
            Guasta("recupera_credenziali.php");
            Assert.Equal(ErroreDelServer, Recupera(p, email, "nuova1"));
            Ripara();
            Assert.Equal("La nuova password è stata impostata", Recupera(p, email, "nuova1"));

            // The old password is no longer needed: logging in with the new one must reach the
            // reserved area.
            Accedi(p, email, "nuova1");
            Attendi(() => Schermata is AreaRiservataInterpretePage);
        }

    }
}
