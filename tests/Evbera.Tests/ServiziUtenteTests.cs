/*
 * Exercises the customer's side of the app: each test registers a user through the server, tops up
 * and confirms the card, writes the settings a login would store, then drives the recharge and
 * service-request pages. Richiesta and RichiediTraduzione chain these steps so a test starts on
 * the request page or on the document popup. Assertions check both what the screen shows and the
 * server records in Archivio. Failures are injected per endpoint with Guasta, and the file and GPS
 * pickers are steered through environment variables.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Stato = Evbera.Server.Stato;
using Plugin.Permissions;
using Xamarin.Forms;
using Xunit;
using static Evbera.Tests.Telefono;

namespace Evbera.Tests
{
    public class ServiziUtenteTests
    {
        /// <summary>Un utente iscritto dal server, con la carta ricaricata e pagata; il telefono ha le impostazioni che il login scrive e i permessi già dati.</summary>
        static (string chiave, object valore)[] Utente(string credito, string creditoSulTelefono = null)
        {
            // The registration reply is split on '|': field 0 is used as the user id and field 1
            // as the card number.
            var dati = Posta("iscrizione_utente.php", ("email", Guid.NewGuid() + "@prova.it"), ("password", "segreta"), ("nickname", "Mario"),
                ("prefisso", "+39"), ("telefono", "3331234567"), ("linguaMadre", "Italiano")).Split('|');
            // The top-up is recorded and then confirmed, so the server-side credit equals credito.
            Posta("paypal.php", ("numeroCarta", dati[1]), ("amount", credito));
            Archivio.ConfermaPagamento(dati[1]);
            CrossPermissions.Current.RequestPermissionAsync<PhonePermission>();
            CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
            CrossPermissions.Current.RequestPermissionAsync<StoragePermission>();
            CrossPermissions.Current.RequestPermissionAsync<MicrophonePermission>();
            // creditoSulTelefono lets the credit stored on the phone differ from the server's,
            // which the tests use to show the server's value prevails.
            return new (string, object)[] { ("accettaPrivacy", "yes"), ("idUtente", dati[0]), ("numeroCarta", dati[1]),
                ("creditoCarta", creditoSulTelefono ?? credito), ("prefisso", "+39"), ("telefono", "3331234567"),
                ("nickname", "Mario"), ("utente", "yes"), ("loginType", "utente") };
        }

        /// <summary>
        /// The default credit of 5.00 is above the minimum a request needs.
        /// </summary>
        static RichiestaServizioPage Richiesta(string servizio, string credito = "5.00", string creditoSulTelefono = null)
        {
            Avvia(Utente(credito, creditoSulTelefono));
            var pagina = Mostra<RicaricaRichiediServizioPage>();
            Tocca(pagina, "frameRichiediServizio");
            Tocca(Schermata, servizio);
            // IsType both checks the page type and returns it cast.
            return Assert.IsType<RichiestaServizioPage>(Schermata);
        }

        [Fact]
        public void LaRicaricaApreIlPagamentoEAllaChiusuraMostraIlCreditoPagato()
        {
            Avvia(Utente("0.00"));
            string carta = Impostazione("numeroCarta");
            Tocca(Mostra<RicaricaRichiediServizioPage>(), "frameRicaricaCarta");
            var pagina = Assert.IsType<CaricaCartaPage>(Schermata);

            // An empty amount is rejected with a message before anything is sent.
            Tocca(pagina, "frameInvia");
            Assert.Equal("Devi inserire l'importo da aggiungere alla Carta", Messaggio());

            Scrivi(pagina, "enAggiungiCredito", "7");
            Tocca(pagina, "frameInvia");
            Attendi(() => Popup is MessaggiPopupPage p && p.GetWvPaypal.IsVisible);
            var web = Loop.Invoke(() => ((UrlWebViewSource)((MessaggiPopupPage)Popup).GetWvPaypal.Source).Url);
            // Only the start of the URL is compared, so any further query parameters after
            // amount=7 are allowed.
            Assert.StartsWith(Telefono.Server.Url + "paypal.php?numeroCarta=" + carta + "&amount=7&", web);
            // The top-up stays unpaid until ConfermaPagamento is called.
            Attendi(() => Archivio.Ricariche.Any(r => r.NumeroCarta == carta && r.Importo == 7 && !r.Pagata));

            Archivio.ConfermaPagamento(carta);
            Tocca(((MessaggiPopupPage)Popup).GetImgClosePopup);
            // Closing the popup is followed by a one-second advance so the credit refresh it
            // triggers can run.
            Loop.AdvanceTime(TimeSpan.FromSeconds(1));
            // The credit is shown with two decimals and a euro sign: 7 becomes "7.00€".
            Attendi(() => Testo(pagina, "lblCreditoAttuale") == "7.00€");
            Assert.Equal("7.00", Impostazione("creditoCarta"));
        }

        [Fact]
        public void ChiudendoIlPagamentoSenzaPagareIlCreditoNonCambia()
        {
            // The phone starts at 5.00 while the server holds 3.00, so seeing 3.00 after closing
            // proves the label was read from the server.
            Avvia(Utente("3.00", "5.00"));
            string carta = Impostazione("numeroCarta");
            var pagina = Mostra<CaricaCartaPage>();
            Scrivi(pagina, "enAggiungiCredito", "50");
            Tocca(pagina, "frameInvia");
            Attendi(() => Archivio.Ricariche.Any(r => r.NumeroCarta == carta && r.Importo == 50));

            Tocca(((MessaggiPopupPage)Popup).GetImgClosePopup);
            Loop.AdvanceTime(TimeSpan.FromSeconds(1));
            Attendi(() => Testo(pagina, "lblCreditoAttuale") == "3.00€");
            Assert.False(Archivio.Ricariche.Single(r => r.NumeroCarta == carta && r.Importo == 50).Pagata);

            // The second attempt closes the popup while aggiorna_credito.php fails, so the refresh
            // reports the server error.
            Guasta("aggiorna_credito.php");
            Tocca(pagina, "frameInvia");
            Attendi(() => Popup is MessaggiPopupPage p && p.GetWvPaypal.IsVisible);
            Tocca(((MessaggiPopupPage)Popup).GetImgClosePopup);
            Loop.AdvanceTime(TimeSpan.FromSeconds(1));
            Assert.Equal(ErroreDelServer, AttendiMessaggio());
        }

        [Fact]
        public void LaRichiestaDiChiamataContattaGliInterpretiDellaLingua()
        {
            // An interpreter for Bislama is registered first, so the request has someone to
            // contact.
            Posta("iscrizione_interprete.php", ("email", Guid.NewGuid() + "@prova.it"), ("password", "segreta"),
                ("linguaMadre", "Italiano"), ("linguaInterpretata", "Bislama"));
            var interprete = Archivio.Interpreti.Last();
            var pagina = Richiesta("frameEvbeRa");

            // Sending without a language is refused before the phone number is checked.
            Tocca(pagina, "frameInvia");
            Assert.Equal("Devi selezionare la lingua richiesta", Messaggio());
            Scegli(pagina, "piLinguaRichiesta", "Bislama");
            // The dash is not a digit, so the number is refused.
            Scrivi(pagina, "enTelefono", "333-1234");
            Tocca(pagina, "frameInvia");
            Assert.Equal("Il numero di telefono deve contenere solo cifre", Messaggio());

            Scrivi(pagina, "enTelefono", "3339876543");
            Tocca(pagina, "frameInvia");
            // The confirmation names a fixed number from which the call will come.
            Assert.Equal("Riceverai a breve una chiamata dal numero +390000000000.", AttendiMessaggio());
            Assert.Equal("L'interprete è stato contattato", Testo(pagina, "lblMessaggi"));
            // The request is also saved to the phone's settings.
            Assert.Equal(("Bislama", "Parla per me", "3339876543"), (Impostazione("linguaRichiesta"), Impostazione("tipoServizio"), Impostazione("telefonoServizi")));
            var servizio = Archivio.Servizi.Last(s => s.IdUtente.ToString() == Impostazione("idUtente"));
            Assert.Equal(("Parla per me", "Bislama", "3339876543"), (servizio.TipoServizio, servizio.LinguaRichiesta, servizio.TelefonoUtente));
            // The offer goes to the interpreter registered above.
            Assert.Contains(Archivio.Offerte, o => o.Codice == servizio.Codice && o.IdInterprete == interprete.Id);
        }

        [Fact]
        public void SenzaInterpretiDellaLinguaSiVedeLaRigaDiStatoDelServer()
        {
            var pagina = Richiesta("frameParlaConMe");
            // No interpreter is registered for Vonese, so the server's status line is shown on the
            // page instead of a popup.
            Scegli(pagina, "piLinguaRichiesta", "Vonese");
            Tocca(pagina, "frameInvia");

            Attendi(() => Testo(pagina, "lblMessaggi") == "Nessun interprete disponibile");
            Assert.Null(Popup);
        }

        [Fact]
        public void ConIlGpsSpentoSiSegnalaIlGpsNonAttivoInveceDellaRichiesta()
        {
            var pagina = Richiesta("frameEvbeRa");
            string carta = Impostazione("numeroCarta");
            // GPS is switched off after the page opened, so it is checked when sending, not when
            // opening.
            Environment.SetEnvironmentVariable("EVBERA_GPS", "off");
            Scegli(pagina, "piLinguaRichiesta", "Inglese");
            Tocca(pagina, "frameInvia");

            Assert.Equal("Il GPS non è disponibile o non è attivato", AttendiMessaggio());
            // The server receives a report carrying the card number, and no service is created.
            Attendi(() => Archivio.Segnalazioni.Contains("GPS non attivo: " + carta));
            Assert.DoesNotContain(Archivio.Servizi, s => s.IdUtente.ToString() == Impostazione("idUtente"));
        }

        [Fact]
        public void UnErroreDelServerDopoIlBannerSiMostraComeMessaggio()
        {
            var pagina = Richiesta("frameEvbeRa");
            // The banner opens the payment popup, which is closed before the request continues.
            Tocca(pagina, "imgBanner");
            Attendi(() => Popup is MessaggiPopupPage p && p.GetWvPaypal.IsVisible);
            Tocca(((MessaggiPopupPage)Popup).GetImgClosePopup);
            // The stored user and card are replaced on the loop's thread with values that match no
            // registered user.
            Loop.Invoke(() =>
            {
                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("idUtente", "0");
                Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("numeroCarta", "NESSUNA");
            });
            Scegli(pagina, "piLinguaRichiesta", "Inglese");
            Tocca(pagina, "frameInvia");

            // The first failure is shown through Messaggio, the second, with
            // richiesta_servizio.php failing, through AttendiMessaggio.
            Assert.Equal(ErroreDelServer, Messaggio());
            Guasta("richiesta_servizio.php");
            Tocca(pagina, "frameInvia");
            Assert.Equal(ErroreDelServer, AttendiMessaggio());
        }

        [Fact]
        public void ConCreditoSotto2LaRichiestaVieneRifiutata()
        {
            Avvia(Utente("1.50"));
            // With 1.50 the request page never opens and the user stays on the recharge page.
            Tocca(Mostra<RicaricaRichiediServizioPage>(), "frameRichiediServizio");
            Assert.Equal("Non hai credito sufficiente", Messaggio());
            Assert.IsType<RicaricaRichiediServizioPage>(Schermata);

            // Here the phone shows 5.00 but the server holds 1.00: the page opens, and the server
            // refuses on sending, so no service is stored.
            var pagina = Richiesta("frameEvbeRa", "1.00", "5.00");
            Scegli(pagina, "piLinguaRichiesta", "Inglese");
            Tocca(pagina, "frameInvia");
            Attendi(() => Testo(pagina, "lblMessaggi") == "Non hai credito sufficiente");
            Assert.DoesNotContain(Archivio.Servizi, s => s.IdUtente.ToString() == Impostazione("idUtente"));
        }

        /// <summary>Una richiesta "Traduci per me" fatta dall'utente; torna la finestra del documento che si apre dopo la risposta.</summary>
        static SelectFilePopupPage RichiediTraduzione()
        {
            var pagina = Richiesta("frameTraduciPerMe");
            // For a translation the first language label reads as the original language.
            Assert.Equal("Lingua originale", Testo(pagina, "lblLinguaRichiesta"));
            Scegli(pagina, "piLinguaRichiesta", "Inglese");
            Scegli(pagina, "piLinguaTraduzione", "Italiano");
            Tocca(pagina, "frameInvia");
            Assert.Equal("Richiesta di traduzione registrata: invia il documento da tradurre", Messaggio());
            return Assert.IsType<SelectFilePopupPage>(Popup);
        }

        static string Documento(SelectFilePopupPage popup, string nome, byte[] contenuto)
        {
            // Each document gets its own directory, so the file keeps the exact name under test.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), nome);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, contenuto);
            Environment.SetEnvironmentVariable("EVBERA_FILE", file);
            Tocca(popup, "btnSeleziona");
            Tocca(popup, "btnInvia");
            // The label is read at once, so only messages set synchronously by the send are
            // returned; later ones need Attendi.
            return Testo(popup, "lblMessaggio");
        }

        [Fact]
        public void LaTraduzioneRegistraLaRichiestaEPoiRiceveIlDocumento()
        {
            var popup = RichiediTraduzione();
            var servizio = Archivio.Servizi.Last(s => s.IdUtente.ToString() == Impostazione("idUtente"));
            Assert.Equal(("Traduci per me", "Inglese", "Italiano", Stato.Richiesta), (servizio.TipoServizio, servizio.LinguaRichiesta, servizio.LinguaTraduzione, servizio.Stato));

            // The bytes are arbitrary; the test checks they arrive unchanged.
            var contenuto = new byte[] { 37, 80, 68, 70, 1, 2, 3 };
            Guasta("traduzione_documento.php");
            // The first send fails, and the popup shows the server error in its label.
            Documento(popup, "contratto.pdf", contenuto);
            Attendi(() => Testo(popup, "lblMessaggio") == ErroreDelServer);
            Ripara();
            // Picked again, then a second pick cancelled: the document picked is the one sent.
            Tocca(popup, "btnSeleziona");
            Environment.SetEnvironmentVariable("EVBERA_FILE", null);
            Tocca(popup, "btnSeleziona");
            Tocca(popup, "btnInvia");
            Attendi(() => Testo(popup, "lblMessaggio") == "Il documento da tradurre è stato inviato correttamente");
            // The record is read again to see the state after the upload.
            servizio = Archivio.Servizi.Single(s => s.Codice == servizio.Codice);
            Assert.Equal(("contratto.pdf", Stato.DocumentoCaricato), (servizio.NomeDocumento, servizio.Stato));
            Assert.Equal(contenuto, servizio.Documento);
        }

        [Fact]
        public void UnDocumentoDiAltroTipoOVuotoNonVieneAccettato()
        {
            var popup = RichiediTraduzione();
            // The .jpg name is refused at once, before any upload.
            Assert.Equal("Tipo di documento non permesso", Documento(popup, "foto.jpg", new byte[] { 1 }));

            // An empty .txt passes the type check, and the document error appears only later.
            Documento(popup, "vuoto.txt", new byte[0]);
            Attendi(() => Testo(popup, "lblMessaggio") == "Errore del documento");
            // Neither attempt stored a document for this user.
            Assert.DoesNotContain(Archivio.Servizi, s => s.IdUtente.ToString() == Impostazione("idUtente") && s.Documento != null);
        }
    }
}
