/*
 * Drives the user's sign-up, login and credential-recovery screens end to end with the Telefono
 * helpers. Each test starts the app with Avvia, moves between screens by tapping named views and
 * fills entries. It then checks the text on screen, the records in Archivio and the values read
 * back with Impostazione. ApriIscrizione and ApriAccesso reach their page with the privacy already
 * accepted, and Compila fills the form. Iscrivi chains these into a finished sign-up and returns a
 * card number that the login tests reuse. Guasta makes one named server page fail, while stopping
 * Telefono.Server makes the whole server unreachable.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xunit;
using static Evbera.Tests.Telefono;

namespace Evbera.Tests
{
    public class AccountUtenteTests
    {
        /// <summary>From the start to the user's sign-up page, the privacy already accepted.</summary>
        static IscrizioneUtentePage ApriIscrizione()
        {
            // Passing accettaPrivacy as yes skips the privacy popup that a first launch shows, so
            // the two taps land directly on the sign-up frames.
            Avvia(("accettaPrivacy", "yes"));
            Tocca(Schermata, "frameIscriviti");
            Tocca(Schermata, "frameIscrivitiUtente");
            // Assert.IsType both checks the screen and returns it typed, so callers get the page
            // without a cast.
            return Assert.IsType<IscrizioneUtentePage>(Schermata);
        }

        /// <summary>
        /// Fills every field the form validates with accepted values, and only email and phone
        /// vary, so one test can make just the phone invalid (for example "333 123").
        /// </summary>
        static void Compila(IscrizioneUtentePage pagina, string email, string telefono = "3331234567")
        {
            Scrivi(pagina, "enCodiceFiscale", "RSSMRA80A01H501U");
            Scrivi(pagina, "enNickname", "Mario");
            Scrivi(pagina, "enEmail", email);
            Scrivi(pagina, "enPassword", "segreta");
            Scrivi(pagina, "enTelefono", telefono);
            // The date, the two pickers and the contract check are set as properties inside
            // Loop.Invoke rather than through Scrivi; SelectedIndex 0 picks the first item of each
            // list.
            Loop.Invoke(() =>
            {
                Vista<DatePicker>(pagina, "dpDataNascita").Date = new DateTime(1980, 1, 1);
                Vista<Picker>(pagina, "piSesso").SelectedIndex = 0;
                Vista<Picker>(pagina, "piLinguaMadre").SelectedIndex = 0;
                Vista<Obnoro.CCheck.CCheck>(pagina, "checkAccettoContratto").Checked = true;
            });
            // Advancing Loop by zero lets work queued by these setters run before the caller taps
            // send.
            Loop.AdvanceTime(TimeSpan.Zero);
        }

        static string Invia(IscrizioneUtentePage pagina)
        {
            // The send tap goes through ToccaConPermessi, and the result is the popup text that
            // AttendiMessaggio waits for.
            ToccaConPermessi(Vista<View>(pagina, "frameInvia"));
            return AttendiMessaggio();
        }

        /// <summary>
        /// Dismisses the current popup through its close image; tests call it after reading a
        /// message and before the next step.
        /// </summary>
        static void Chiudi() => Tocca(Popup, "imgClosePopup");

        /// <summary>A user signed up through the page; returns the card number shown.</summary>
        static string Iscrivi(string email)
        {
            var pagina = ApriIscrizione();
            Compila(pagina, email);
            // Asserting success here means no test built on Iscrivi goes on with a card that was
            // never registered.
            Assert.Equal("L'iscrizione è avvenuta con successo", Invia(pagina));
            Chiudi();
            // The card is read from the page after the popup closes; the sign-up test shows it
            // equals the stored NumeroCarta.
            return Testo(pagina, "lblCarta");
        }

        static AccediUtentePage ApriAccesso()
        {
            Avvia(("accettaPrivacy", "yes"));
            Tocca(Schermata, "frameAccedi");
            Tocca(Schermata, "frameAccediUtente");
            return Assert.IsType<AccediUtentePage>(Schermata);
        }

        /// <summary>
        /// Returns null when login opens the top-up page and the popup message otherwise, so
        /// callers assert Null for success and the exact text for each failure.
        /// </summary>
        static string Accedi(AccediUtentePage pagina, string carta, string password)
        {
            Scrivi(pagina, "enNumeroCarta", carta);
            Scrivi(pagina, "enPassword", password);
            ToccaConPermessi(Vista<View>(pagina, "frameInvia"));
            // Waits for either outcome, because success navigates while failure only raises a
            // popup; waiting for success alone would fail every negative case.
            Attendi(() => Schermata is RicaricaRichiediServizioPage || Popup is MessaggiPopupPage);
            return Schermata is RicaricaRichiediServizioPage ? null : AttendiMessaggio();
        }

        [Fact]
        public void AlPrimoAvvioLaPrivacyVaAccettataPrimaDiAccedereODIscriversi()
        {
            // With no settings the privacy is not accepted yet: a popup shows at launch, and each
            // entry frame raises the accept popup instead of navigating.
            Avvia();
            var pagina = Assert.IsType<AccediIscrivitiPage>(Schermata);
            Attendi(() => Popup is MessaggiPopupPage);
            Chiudi();
            Tocca(pagina, "frameIscriviti");
            Attendi(() => Popup is MessaggiPopupPage popup && popup.GetBtnAccetto.IsVisible);
            // Closing rather than accepting leaves the app on the same screen.
            Chiudi();
            Assert.IsType<AccediIscrivitiPage>(Schermata);

            Tocca(pagina, "frameAccedi");
            Attendi(() => Popup is MessaggiPopupPage popup && popup.GetBtnAccetto.IsVisible);
            // Accepting stores yes and closes the popup; only then does tapping Accedi open
            // AccediPage.
            Tocca(Popup.FindByName<Button>("btnAccetto"));
            Assert.Equal("yes", Impostazione("accettaPrivacy"));
            Assert.Null(Popup);

            Tocca(pagina, "frameAccedi");
            Assert.IsType<AccediPage>(Schermata);
            // BackLastPage returns from each sub-page to AccediIscrivitiPage.
            Tocca(Schermata, "BackLastPage");
            Tocca(Schermata, "frameIscriviti");
            Assert.IsType<IscrivitiPage>(Schermata);
            Tocca(Schermata, "BackLastPage");
            Assert.IsType<AccediIscrivitiPage>(Schermata);
        }

        [Fact]
        public void IscrizioneUtenteMostraLaCartaESalvaLUtente()
        {
            // A fresh email keeps Single matching exactly the user created here.
            var email = NuovaEmail();
            var pagina = ApriIscrizione();
            Compila(pagina, email);

            Assert.Equal("L'iscrizione è avvenuta con successo", Invia(pagina));

            var utente = Archivio.Utenti.Single(u => u.Email == email);
            // A new user gets an 8-character card and zero credit, and its id and card are also
            // kept in settings.
            Assert.Equal(8, utente.NumeroCarta.Length);
            Assert.Equal(0m, utente.Credito);
            Assert.True(Loop.Invoke(() => Vista<View>(pagina, "frameCarta").IsVisible));
            Assert.Equal(utente.NumeroCarta, Testo(pagina, "lblCarta"));
            Assert.Equal(utente.Id.ToString(), Impostazione("idUtente"));
            Assert.Equal(utente.NumeroCarta, Impostazione("numeroCarta"));
            Assert.Equal("yes", Impostazione("utente"));

            // Sending the same form again after closing is refused as a duplicate.
            Chiudi();
            Tocca(pagina, "frameInvia");
            Assert.Equal("Quest'utente è già iscritto", AttendiMessaggio());
        }

        [Fact]
        public void IscrizioneUtenteUnCampoMancanteONonValidoDaIlSuoMessaggio()
        {
            var pagina = ApriIscrizione();
            // An empty nickname and a phone with spaces together show that the nickname is checked
            // first; once it is filled, the digits-only check on the phone comes next.
            Compila(pagina, NuovaEmail(), telefono: "333 123");
            Scrivi(pagina, "enNickname", "");
            Tocca(pagina, "frameInvia");
            Assert.Equal("Devi inserire il nickname", Messaggio());

            Scrivi(pagina, "enNickname", "Mario");
            Tocca(pagina, "frameInvia");
            Assert.Equal("Il numero di telefono deve contenere solo cifre", Messaggio());

            // After the terms popup, an empty phone still gets its message.
            Tocca(pagina, "lblAccettoClausole");
            // The terms label opens a popup with the conditions web view, which must be closed
            // before the form can be used.
            Attendi(() => Popup is MessaggiPopupPage popup && popup.GetWvPrivacyCondizioniServizio.IsVisible);
            Chiudi();
            Scrivi(pagina, "enTelefono", "");
            Tocca(pagina, "frameInvia");
            Assert.Equal("Devi inserire il numero di telefono", Messaggio());

            Scrivi(pagina, "enTelefono", "3331234567");
            // With iscrizione_utente.php failing, the send shows the generic server error, utente
            // stays empty and the send frame keeps the colour ff7514.
            Guasta("iscrizione_utente.php");
            Assert.Equal(ErroreDelServer, Invia(pagina));
            Assert.Equal("", Impostazione("utente"));
            Assert.Equal(Color.FromHex("ff7514"), Loop.Invoke(() => Vista<Frame>(pagina, "frameInvia").BackgroundColor));
        }

        [Fact]
        public void AccessoUtenteConLaCartaDellIscrizioneApreLaRicarica()
        {
            var email = NuovaEmail();
            var carta = Iscrivi(email);
            var pagina = ApriAccesso();

            // The lowercased card still logs in, and the stored numeroCarta is the card as issued.
            Assert.Null(Accedi(pagina, carta.ToLower(), "segreta"));

            var utente = Archivio.Utenti.Single(u => u.Email == email);
            Assert.Equal(utente.Id.ToString(), Impostazione("idUtente"));
            // Credit is kept as a two-decimal string, 0.00 for a new user; nickname and phone come
            // from Compila's values.
            Assert.Equal("0.00", Impostazione("creditoCarta"));
            Assert.Equal(carta, Impostazione("numeroCarta"));
            Assert.Equal("Mario", Impostazione("nickname"));
            Assert.Equal("3331234567", Impostazione("telefono"));
            Assert.Equal("yes", Impostazione("utente"));
        }

        [Fact]
        public void AccessoUtenteSenzaCartaOConPasswordErrataDaIlSuoMessaggio()
        {
            var carta = Iscrivi(NuovaEmail());
            var pagina = ApriAccesso();

            // An empty card is rejected before the password is checked, and a wrong password gets
            // one message covering both fields.
            Assert.Equal("Devi inserire il numero carta", Accedi(pagina, "", "segreta"));
            Chiudi();
            Assert.Equal("Numero Carta e/o password errati", Accedi(pagina, carta, "sbagliata"));
        }

        [Fact]
        public void RecuperoCredenzialiUnaNuovaPasswordValeAlProssimoAccesso()
        {
            var email = NuovaEmail();
            var carta = Iscrivi(email);
            var pagina = ApriAccesso();

            // Recovery stays inside one popup: MostraEntryPassword reveals the new-password entry,
            // and each send reports in its lblMessaggio.
            Tocca(pagina, "RecuperaCredenzialiPopup");
            Attendi(() => Popup is MessaggiPopupPage popup && popup.GetEnEmail.IsVisible);
            var popup = (MessaggiPopupPage)Popup;
            Tocca(popup, "MostraEntryPassword");
            Loop.Invoke(() =>
            {
                popup.GetEnEmail.Text = "nessuno@example.org";
                popup.FindByName<Entry>("enNuovaPassword").Text = "nuova";
            });
            Tocca(popup.GetBtnInvia);
            // An unknown email is refused, then a failing page gives the server error, and Ripara
            // lets the third send go through.
            Attendi(() => popup.GetLblMessaggio.Text == "Utente non presente in archivio");
            Loop.Invoke(() => popup.GetEnEmail.Text = email);
            Guasta("recupera_credenziali.php");
            Tocca(popup.GetBtnInvia);
            Attendi(() => popup.GetLblMessaggio.Text == ErroreDelServer);
            Ripara();

            Loop.Invoke(() => popup.GetEnEmail.Text = email);
            Tocca(popup.GetBtnInvia);
            // The new password is stored before the popup closes, so the next login succeeds with
            // it.
            Attendi(() => Archivio.Utenti.Single(u => u.Email == email).Password == "nuova");
            Chiudi();

            Assert.Null(Accedi(pagina, carta, "nuova"));
        }

        [Fact]
        public void SOSEBannerApronoIlLoroPopup()
        {
            var pagina = ApriAccesso();
            // Without idUtente the SOS tap opens nothing; once idUtente is set, it shows the
            // not-yet-available message.
            Tocca(pagina, "SOS");
            Assert.Null(Popup);

            Loop.Invoke(() => Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("idUtente", "1"));
            Tocca(pagina, "SOS");
            Assert.Equal("Questa funzionalità verrà aggiunta in un prossimo aggiornamento", Messaggio());

            // The banner opens the popup's GetWvPaypal web view, and its source is a URL web view
            // source.
            Tocca(pagina, "imgBanner");
            Attendi(() => Popup is MessaggiPopupPage popup && popup.GetWvPaypal.IsVisible);
            Assert.Equal("https://servizi-interpreti.example/lavora-con-noi/interprete-on-line/",
                Loop.Invoke(() => ((UrlWebViewSource)((MessaggiPopupPage)Popup).GetWvPaypal.Source).Url));
        }

        [Fact]
        public void AccessoUtenteConIlServerSpentoDaErroreDiConnessione()
        {
            var pagina = ApriAccesso();
            // The stop sits before try so that finally restarts the server even when the assertion
            // fails, and the later steps still have a server.
            Telefono.Server.Stop();
            try
            {
                Assert.Equal("Errore di connessione. Riprova più tardi", Accedi(pagina, "ABCD1234", "segreta"));
                Chiudi();
            }
            finally
            {
                Telefono.Server.Start();
            }
            // The probe answers, then the network drops the login.
            Guasta("login.php");
            // With only login.php failing, the message is the generic server error, not the
            // connection one.
            Assert.Equal(ErroreDelServer, Accedi(pagina, "ABCD1234", "segreta"));
            // Advancing again and checking Loop.Errors shows that neither failure left an
            // unhandled error in the loop.
            Loop.AdvanceTime(TimeSpan.Zero);
            Assert.Empty(Loop.Errors);
        }
    }
}
