/*
 * Exercises the interpreter's side of the app end to end against the server whose records are read
 * through Archivio. Each test creates users and interpreters by posting to the PHP endpoints,
 * starts the app, and moves the message loop's clock forward so the periodic checks run. The
 * translation tests follow one job from the request to the offer screen, acceptance and delivery
 * of the translated file, checking both the screen and the stored service. Endpoints are made to
 * fail with Guasta until Ripara, so only requests made in between see the error. Other tests cover
 * the hourly location upload and a push notification.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Evbera.Droid;
using Stato = Evbera.Server.Stato;
using Firebase.Messaging;
using Plugin.Permissions;
using Xamarin.Forms;
using Xunit;
using static Evbera.Tests.Banco;
using static Evbera.Tests.Telefono;

namespace Evbera.Tests
{
    public class ServiziInterpreteTests
    {
        /// <summary>A user's translation job whose document may already have been sent.</summary>
        static (string Id, string Carta) ChiediTraduzione(string da, string a, bool documento)
        {
            // The request and, optionally, the document are posted straight to the server, so the
            // interpreter's app only ever sees them through its own checks; passing false leaves
            // the job without a document.
            var utente = NuovoUtente();
            Posta("richiesta_servizio.php", ("action", "richiestaServizio"), ("idUtente", utente.Id), ("numeroCarta", utente.Carta),
                ("tipoServizio", "Traduci per me"), ("linguaRichiesta", da), ("linguaTraduzione", a), ("linguaDevice", "it"));
            if (documento) InviaDocumento(utente);
            return utente;
        }

        /// <summary>
        /// The upload names only the card number, not the service, and carries three arbitrary
        /// bytes encoded as base64 under a .txt name.
        /// </summary>
        static void InviaDocumento((string Id, string Carta) utente) =>
            Posta("traduzione_documento.php", ("numeroCarta", utente.Carta), ("documento", Convert.ToBase64String(new byte[] { 1, 2, 3 })), ("nomeDocumento", "lettera.txt"));

        [Fact]
        public void UnaTraduzioneNuovaSuonaSiApreSiAccettaESiConsegna()
        {
            // The interpreter and the job use the same language pair, which is what lets this
            // interpreter be offered the job.
            var interprete = NuovoInterprete("Danese", "Rumeno");
            var utente = ChiediTraduzione("Danese", "Rumeno", true);
            Avvia(InterpreteConnesso(interprete));
            // Kept so the test can later prove the offer opened a new activity instead of reusing
            // this one.
            var avvio = AndroidHost.Activity;
            // A check that the network drops changes nothing; the next one finds the translation.
            Guasta("check_nuova_traduzione.php");
            // Each ten-second advance lets one round of the periodic check run, as the later test
            // shows by counting requests.
            Loop.AdvanceTime(TimeSpan.FromSeconds(10));
            Attendi(() => Caduti("check_nuova_traduzione.php") > 0);
            Ripara();

            Loop.AdvanceTime(TimeSpan.FromSeconds(10));

            // Matching the original language proves the page shows this job, not just any
            // translation page.
            Attendi(() => Schermata is TraduzioneDocumentoUtentePage pagina && Testo(pagina, "lblLinguaOriginale") == "Danese");
            Assert.Equal("Rumeno", Testo(Schermata, "lblLinguaTraduzione"));
            // Single fails if the ringtone played more than once, so exactly one sound accompanies
            // the offer.
            Assert.Equal(Resource.Raw.ringtone02, Loop.Invoke(() => AndroidHost.Played.Single()).ResourceId);
            Assert.NotSame(avvio, AndroidHost.Activity);
            Assert.Empty(Loop.Errors);

            // The first accept goes out while richiesta_utente.php fails, and the retry shows the
            // page stays usable after a server error.
            Guasta("richiesta_utente.php");
            Tocca(Schermata, "frameAccetta");
            Assert.Equal(ErroreDelServer, Messaggio());
            Ripara();
            Tocca(Schermata, "frameAccetta");
            Assert.Equal("Ti è stata inviata un'email con il documento da tradurre", AttendiMessaggio());
            // IdInterprete is converted to a string because the interpreter's Id is kept as a
            // string.
            Assert.Equal((Stato.Accettata, interprete.Id), (UltimoServizio(utente.Id).Stato, UltimoServizio(utente.Id).IdInterprete.ToString()));

            // A fresh name per run keeps parallel or repeated runs from sharing the file, and the
            // picker returns the path set in EVBERA_FILE.
            string tradotto = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(tradotto, "Kære ven");
            Environment.SetEnvironmentVariable("EVBERA_FILE", tradotto);
            var area = Mostra<AreaRiservataInterpretePage>();
            // The buttons are found as siblings of lblMessaggio: the first selects the file and
            // the second sends it.
            var pulsanti = Loop.Invoke(() => ((StackLayout)Vista<Label>(area, "lblMessaggio").Parent).Children.OfType<Button>().ToList());
            // The first tap on Seleziona may only ask for the storage permission.
            for (int i = 0; i < 2 && Testo(area, "lblMessaggio") != Path.GetFileName(tradotto); i++) Tocca(pulsanti[0]);
            Tocca(pulsanti[1]);

            Attendi(() => Testo(area, "lblMessaggio") == "Il documento tradotto è stato inviato correttamente");
            Assert.Equal(Stato.Consegnata, UltimoServizio(utente.Id).Stato);
            Assert.Equal(File.ReadAllBytes(tradotto), UltimoServizio(utente.Id).DocumentoTradotto);
        }

        [Fact]
        public void LaTraduzioneVieneOffertaSoloADocumentoArrivatoEUnaVoltaSola()
        {
            var interprete = NuovoInterprete("Russo", "Cinese");
            var utente = ChiediTraduzione("Russo", "Cinese", false);
            Avvia(InterpreteConnesso(interprete));
            // The count is recomputed on each call, so it reflects offers made up to that moment
            // for the user's latest service.
            Func<int> offerte = () => Archivio.Offerte.Count(o => o.Codice == UltimoServizio(utente.Id).Codice);

            // The count of checks is taken first, so the wait below needs a new round, not an
            // earlier one.
            int controlli = Richieste("check_nuova_traduzione.php");
            Loop.AdvanceTime(TimeSpan.FromSeconds(10));
            Attendi(() => Richieste("check_nuova_traduzione.php") > controlli);
            // No offer is made while the document is missing.
            Assert.Equal(0, offerte());

            InviaDocumento(utente);
            // With get_richiesta_servizio.php failing, the offer page still opens but shows the
            // server error.
            Guasta("get_richiesta_servizio.php");
            Loop.AdvanceTime(TimeSpan.FromSeconds(10));
            Attendi(() => Schermata is TraduzioneDocumentoUtentePage);
            Assert.Equal(ErroreDelServer, Messaggio());
            Ripara();

            controlli = Richieste("check_nuova_traduzione.php");
            Loop.AdvanceTime(TimeSpan.FromSeconds(10));
            Attendi(() => Richieste("check_nuova_traduzione.php") > controlli);
            // After another round exactly one offer exists and one sound played, so the failed
            // load did not cause a second offer.
            Assert.Equal(1, offerte());
            Assert.Single(Loop.Invoke(() => AndroidHost.Played.ToList()));
        }

        [Fact]
        public void SeUnCollegaHaGiaPresoLaTraduzioneLInterpreteLoLegge()
        {
            var collega = NuovoInterprete("Portoghese", "Arabo");
            var interprete = NuovoInterprete("Portoghese", "Arabo");
            var utente = ChiediTraduzione("Portoghese", "Arabo", true);
            Avvia(InterpreteConnesso(interprete));
            Loop.AdvanceTime(TimeSpan.FromSeconds(10));
            Attendi(() => Schermata is TraduzioneDocumentoUtentePage pagina && Testo(pagina, "lblLinguaOriginale") == "Portoghese");

            // The colleague checks and accepts by posting directly, so the job is taken before
            // this interpreter taps.
            Posta("check_nuova_traduzione.php", ("idInterprete", collega.Id));
            Posta("richiesta_utente.php", ("action", "interpreteAccettaTraduzione"), ("idInterprete", collega.Id));
            Tocca(Schermata, "frameAccetta");

            // The outcome is read from the stored messaggio setting rather than from a popup.
            Attendi(() => Impostazione("messaggio") == "Un tuo collega interprete ha già accettato di tradurre il documento");
            Assert.Equal(collega.Id, UltimoServizio(utente.Id).IdInterprete.ToString());
        }

        [Fact]
        public void LaPosizioneDellInterpreteVaAlServerOgniOra()
        {
            var interprete = NuovoInterprete("Tedesco", "Inglese");
            // Location was allowed when the interpreter registered.
            CrossPermissions.Current.RequestPermissionAsync<LocationPermission>().Wait();
            Avvia(InterpreteConnesso(interprete));
            Guasta("aggiorna_posizione_interprete.php");

            // At 59 minutes no upload has run, so the stored latitude is still empty.
            Loop.AdvanceTime(TimeSpan.FromMinutes(59));
            Assert.Equal("", Impostazione("latitudine"));
            Loop.AdvanceTime(TimeSpan.FromMinutes(1));
            // The network drops the first upload: it is reported, and the next hour's goes through.
            Attendi(() => Archivio.Errori.Any(e => e.Contains("UpdateLocationService/UpdateLocation<br><b>Errore:</b>error")));
            Ripara();
            Loop.AdvanceTime(TimeSpan.FromHours(1));

            // The settings hold the coordinates only after the upload that went through.
            Assert.Equal(("45.4642", "9.19"), (Impostazione("latitudine"), Impostazione("longitudine")));
            Attendi(() => Archivio.Interpreti.Single(i => i.Id.ToString() == interprete.Id).Latitudine == "45.4642");
            Assert.Equal("9.19", Archivio.Interpreti.Single(i => i.Id.ToString() == interprete.Id).Longitudine);
        }

        [Fact]
        public void UnMessaggioPushMostraUnaNotificaCheApreLApp()
        {
            // No settings are passed, so nobody is logged in and the reopened app lands on the
            // sign-in page.
            Avvia();

            AndroidHost.DeliverMessage(new RemoteMessage("evbera", new RemoteMessage.Notification("Avviso", "Nuove tariffe dal primo del mese")));
            // A zero advance runs work already queued on the loop without moving time.
            Loop.AdvanceTime(TimeSpan.Zero);

            var notifica = Loop.Invoke(() => AndroidHost.NotificationManager.Shown.Values.Single());
            Assert.Equal(("Avviso", "Nuove tariffe dal primo del mese"), (notifica.Title, notifica.Text));
            var avvio = AndroidHost.Activity;
            Loop.Invoke(() => notifica.ContentIntent.Send());
            Attendi(() => AndroidHost.Activity is MainActivity attivita && attivita != avvio && Schermata is AccediIscrivitiPage);
        }
    }
}
