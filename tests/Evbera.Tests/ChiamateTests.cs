/*
 * Tests the call flows on the user's and the interpreter's phones. Banco prepares server state by
 * posting to the pages the app itself uses: a paid user, an interpreter of a language and a call
 * request in English. UtenteDopoLaRichiesta and InterpreteConnesso give the settings that Avvia
 * starts each phone with. Squilla broadcasts a phone-state change and advances the loop 300 ms, so
 * RINGING, OFFHOOK and IDLE drive the app's call handling step by step. Tests then check screens,
 * dialogs, sounds played, settings and the services and interpreters stored in Archivio, using
 * Guasta to fail single pages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Telephony;
using Android.Views;
using Evbera.Droid;
using Servizio = Evbera.Server.Servizio;
using Stato = Evbera.Server.Stato;
using Xunit;
using static Evbera.Tests.Banco;
using static Evbera.Tests.Telefono;

namespace Evbera.Tests
{
    /// <summary>What the other screens and the other phones send first, through the server's own endpoints.</summary>
    static class Banco
    {
        /// <summary>A registered user whose top-up has been paid: id and card number.</summary>
        public static (string Id, string Carta) NuovoUtente(string ricarica = "10")
        {
            // The sign-up answer is split on '|' into id and card, and a GUID email makes each
            // user new.
            var u = Posta("iscrizione_utente.php", ("email", Guid.NewGuid().ToString("N") + "@prova.it"), ("password", "segreta"), ("nickname", "Nick"),
                ("linguaMadre", "Italiano"), ("prefisso", "+39"), ("telefono", "3331234567")).Split('|');
            // The top-up is posted and then confirmed in Archivio; the default of 10 gives the
            // credit that the tests start phones with as 10.00.
            Posta("paypal.php", ("numeroCarta", u[1]), ("amount", ricarica));
            Archivio.ConfermaPagamento(u[1]);
            return (u[0], u[1]);
        }

        public static (string Id, string Email) NuovoInterprete(string linguaMadre, string lingua)
        {
            string email = Guid.NewGuid().ToString("N") + "@prova.it";
            var i = Posta("iscrizione_interprete.php", ("email", email), ("password", "segreta"), ("linguaMadre", linguaMadre),
                ("linguaInterpretata", lingua), ("prefisso", "+39"), ("telefono", "3330000000"));
            // Only the id before the first '|' is kept, and the email is returned for
            // InterpreteConnesso.
            return (i.Split('|')[0], email);
        }

        /// <summary>The user's call request in English, as the request screen posts it, with an interpreter of English registered.</summary>
        public static void RichiediChiamata((string Id, string Carta) utente, string registrazione)
        {
            // The interpreter of English is registered before the request is posted, and the
            // user's mother tongue is Italian.
            NuovoInterprete("Italiano", "Inglese");
            // The registrazione value (si or no) is posted as richiestaRegistrazione; tests pass
            // the same value to UtenteDopoLaRichiesta so that server and phone agree.
            Posta("richiesta_servizio.php", ("action", "richiestaServizio"), ("idUtente", utente.Id), ("numeroCarta", utente.Carta), ("tipoServizio", "Parla per me"),
                ("linguaRichiesta", "Inglese"), ("linguaSettoriale", "--"), ("genereInterprete", "--"), ("richiestaRegistrazione", registrazione), ("linguaDevice", "it"));
        }

        /// <summary>The settings of a user's phone after login and the call request.</summary>
        public static (string, object)[] UtenteDopoLaRichiesta((string Id, string Carta) utente, string credito, string registrazione) => new (string, object)[]
        {
            ("utente", "yes"), ("idUtente", utente.Id), ("numeroCarta", utente.Carta), ("creditoCarta", credito), ("nickname", "Nick"), ("prefisso", "+39"),
            ("telefono", "3331234567"), ("linguaRichiesta", "Inglese"), ("linguaSettoriale", "--"), ("genereInterprete", "--"), ("tipoServizio", "Parla per me"),
            ("richiestaRegistrazione", registrazione), ("costoServizio", "0.83"),
        };

        /// <summary>
        /// An interpreter's phone: utente is no, plus the id and email from NuovoInterprete.
        /// </summary>
        public static (string, object)[] InterpreteConnesso((string Id, string Email) interprete) =>
            new (string, object)[] { ("utente", "no"), ("idInterprete", interprete.Id), ("email", interprete.Email) };

        /// <summary>
        /// Returns the last matching service in Archivio.Servizi, so a user with several requests
        /// gets the latest one added.
        /// </summary>
        public static Servizio UltimoServizio(string idUtente) => Archivio.Servizi.Last(s => s.IdUtente.ToString() == idUtente);

        /// <summary>
        /// Counts the server's logged requests to one page; tests read it before and after a call
        /// to see whether the app used that page.
        /// </summary>
        public static int Richieste(string pagina) => Telefono.Server.Registro.Count(r => r.Pagina == pagina);

        /// <summary>A change of the phone's call state, as the system broadcasts it.</summary>
        public static void Squilla(string stato, string numero = null)
        {
            // Without a number, the broadcast carries the number from Utils; another number is
            // ignored by the app, as UnaChiamataDaUnAltroNumeroNonToccaLApp shows.
            AndroidHost.SendBroadcast(new Intent(TelephonyManager.ActionPhoneStateChanged).PutExtra("state", stato).PutExtra("incoming_number", numero ?? Utils.phoneNumberTwilio));
            // The 300 ms advance lets the receiver handle each state before the next one is sent.
            Loop.AdvanceTime(TimeSpan.FromMilliseconds(300));
        }
    }

    public class ChiamateTests
    {
        [Fact]
        public void LaChiamataDelServizioMostraLaRichiestaPoiIlRiepilogoEInviaLaRegistrazione()
        {
            var utente = NuovoUtente();
            RichiediChiamata(utente, "si");
            // Credit 10.00 and recording si match the request just posted.
            Avvia(UtenteDopoLaRichiesta(utente, "10.00", "si"));
            var avvio = AndroidHost.Activity;

            Squilla("RINGING");
            Assert.IsType<ServizioRichiestoPage>(Schermata);
            // RINGING brings up the request screen in a new activity.
            Assert.NotSame(avvio, AndroidHost.Activity);
            Assert.Equal("Inglese", Testo(Schermata, "lblLinguaRichiesta"));
            Assert.Equal("+393331234567", Testo(Schermata, "lblTelefono"));

            Squilla("OFFHOOK");
            // OFFHOOK starts the recorder, so it now has an audio file path.
            Assert.NotNull(MainActivity.recorder.GetAudioFilePath());
            // Five minutes of call by the wall clock, which the loop's clock does not move.
            Loop.Invoke(() => Plugin.Settings.CrossSettings.Current.AddOrUpdateValue("inizioCollegamento",
                DateTime.Now.AddMinutes(-5).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
            Squilla("IDLE");

            Attendi(() => Schermata is FineChiamataPage);
            // The start was set five minutes back, so the duration is 300 to 301 s, and the cost
            // is seconds × 0.83 / 60 rounded to cents: 300 s gives 4.15, leaving 5.85.
            double secondi = TimeSpan.Parse(Impostazione("durataChiamata")).TotalSeconds;
            Assert.InRange(secondi, 300, 301);
            decimal costo = Math.Round((decimal)secondi * 0.83m / 60, 2, MidpointRounding.AwayFromZero), credito = 10 - costo;
            Assert.Equal("€ " + costo.ToString("0.00", CultureInfo.InvariantCulture), Testo(Schermata, "lblCostoChiamata"));
            Assert.Equal("€ " + credito.ToString("0.00", CultureInfo.InvariantCulture), Testo(Schermata, "lblCreditoRimasto"));
            Assert.Equal(credito, Archivio.Utenti.Single(u => u.Id.ToString() == utente.Id).Credito);
            // The service is closed first and the recording arrives later, hence the wait on
            // Audio.
            Assert.Equal(Stato.Chiusa, UltimoServizio(utente.Id).Stato);
            Attendi(() => UltimoServizio(utente.Id).Audio != null);
        }

        [Fact]
        public void UnaChiamataDaUnAltroNumeroNonToccaLApp()
        {
            // This user and card exist only in the settings, and every call comes from another
            // number.
            Avvia(UtenteDopoLaRichiesta(("1", "CARTA"), "1.00", "si"));
            var schermata = Schermata;

            foreach (var stato in new[] { "RINGING", "OFFHOOK", "IDLE" })
                Squilla(stato, "+393471112233");
            // Another 30 s gives any credit timer time to fire, yet no sound plays, nothing
            // records and neither the number nor the start time is stored.
            Loop.AdvanceTime(TimeSpan.FromSeconds(30));

            Assert.Same(schermata, Schermata);
            Assert.Empty(Loop.Invoke(() => AndroidHost.Played.ToList()));
            Assert.Null(MainActivity.recorder.GetAudioFilePath());
            Assert.Equal("", Impostazione("numTelefono"));
            Assert.Equal("", Impostazione("inizioCollegamento"));
        }

        [Fact]
        public void SeIlServerSbagliaAFineChiamataLUtenteLoVedeELErroreVieneSegnalato()
        {
            // Id 0 and card NESSUNA match no user: the end of the call gives a server-error dialog
            // and a logged error under IncomingCallReceiverService/FineChiamata, and the screen
            // stays on the request.
            Avvia(UtenteDopoLaRichiesta(("0", "NESSUNA"), "10.00", "no"));

            Squilla("RINGING");
            Squilla("OFFHOOK");
            Squilla("IDLE");

            Attendi(() => Loop.Invoke(() => AndroidHost.Dialogs.Count) == 1);
            Assert.StartsWith("Errore del server.", Loop.Invoke(() => AndroidHost.Dialogs[0].Message));
            Attendi(() => Archivio.Errori.Any(e => e.Contains("IncomingCallReceiverService/FineChiamata")));
            Assert.IsType<ServizioRichiestoPage>(Schermata);

            // The network drops the end of the next call: the same message.
            Guasta("fine_chiamata_utente.php");
            Squilla("RINGING");
            Squilla("OFFHOOK");
            Squilla("IDLE");
            Attendi(() => Loop.Invoke(() => AndroidHost.Dialogs.Count) == 2);
            Assert.StartsWith("Errore del server.", Loop.Invoke(() => AndroidHost.Dialogs[1].Message));
            Assert.Empty(Loop.Errors);
        }

        [Fact]
        public void SenzaReteLaRegistrazioneNonInviataSiSegnala()
        {
            var utente = NuovoUtente();
            RichiediChiamata(utente, "si");
            Avvia(UtenteDopoLaRichiesta(utente, "10.00", "si"));
            // Only the upload fails: the end screen still shows, a dialog reports the failure and
            // the service keeps no audio.
            Guasta("upload_registrazione.php");

            Squilla("RINGING");
            Squilla("OFFHOOK");
            Squilla("IDLE");

            Attendi(() => Schermata is FineChiamataPage);
            Attendi(() => Loop.Invoke(() => AndroidHost.Dialogs.Count) == 1);
            Assert.StartsWith("Errore del server.", Loop.Invoke(() => AndroidHost.Dialogs[0].Message));
            Assert.Null(UltimoServizio(utente.Id).Audio);
            Assert.Empty(Loop.Errors);
        }

        [Fact]
        public void SenzaReteLInterpreteVedeLErroreDelServer()
        {
            var interprete = NuovoInterprete("Italiano", "Inglese");
            RichiediChiamata(NuovoUtente(), "no");
            Avvia(InterpreteConnesso(interprete));
            // Both pages fail: on RINGING the request screen shows the server error, on OFFHOOK a
            // dialog appears and no service code is saved.
            Guasta("get_richiesta_servizio.php");
            Guasta("richiesta_utente.php");

            Squilla("RINGING");
            Attendi(() => Schermata is RichiestaUtentePage);
            Assert.Equal(ErroreDelServer, AttendiMessaggio());
            Squilla("OFFHOOK");
            Attendi(() => Loop.Invoke(() => AndroidHost.Dialogs.Count) == 1);
            Assert.StartsWith("Errore del server.", Loop.Invoke(() => AndroidHost.Dialogs[0].Message));
            Assert.Equal("", Impostazione("codiceServizio"));
            Assert.Empty(Loop.Errors);
        }

        [Fact]
        public void LInterpreteVedeLaRichiestaRispondeEChiudeLaChiamata()
        {
            var interprete = NuovoInterprete("Italiano", "Inglese");
            var utente = NuovoUtente();
            RichiediChiamata(utente, "si");
            Avvia(InterpreteConnesso(interprete));

            Squilla("RINGING");
            // The interpreter sees the wanted language, the user's mother tongue and whether a
            // recording is asked for.
            Attendi(() => Schermata is RichiestaUtentePage pagina && Testo(pagina, "lblVuole") == "Inglese");
            Assert.Equal("Italiano", Testo(Schermata, "lblParla"));
            Assert.Equal("Chiede la registrazione", Testo(Schermata, "lblChiedeRegistrazione"));

            Squilla("OFFHOOK");
            // OFFHOOK makes this interpreter answer: the service turns InCorso with this
            // interpreter, and its code is saved in codiceServizio.
            Attendi(() => UltimoServizio(utente.Id).Stato == Stato.InCorso);
            Assert.Equal(interprete.Id, UltimoServizio(utente.Id).IdInterprete.ToString());
            Attendi(() => Impostazione("codiceServizio") == UltimoServizio(utente.Id).Codice);

            Squilla("IDLE");
            // IDLE records the interpreter's end of the call and raises Conferenze to 1.
            Attendi(() => UltimoServizio(utente.Id).FineInterprete != null);
            Assert.Equal(1, Archivio.Interpreti.Single(i => i.Id.ToString() == interprete.Id).Conferenze);
        }

        [Fact]
        public void SeUnCollegaHaGiaRispostoLInterpreteLoLegge()
        {
            var collega = NuovoInterprete("Italiano", "Inglese");
            var interprete = NuovoInterprete("Italiano", "Inglese");
            var utente = NuovoUtente();
            RichiediChiamata(utente, "no");
            // A colleague answers through the server before this phone rings, so OFFHOOK brings
            // the already-accepted dialog and the service keeps the colleague.
            Posta("richiesta_utente.php", ("action", "interpreteRisponde"), ("idInterprete", collega.Id));
            Avvia(InterpreteConnesso(interprete));

            Squilla("RINGING");
            Squilla("OFFHOOK");

            Attendi(() => Loop.Invoke(() => AndroidHost.Dialogs.Count) == 1);
            Assert.Equal("Un tuo collega interprete ha già accettato di interpretare", Loop.Invoke(() => AndroidHost.Dialogs[0].Message));
            Assert.Equal("", Impostazione("codiceServizio"));
            Assert.Equal(collega.Id, UltimoServizio(utente.Id).IdInterprete.ToString());
        }

        [Fact]
        public void IlCreditoCheFiniscePrimaAvvisaPoiChiudeLaChiamata()
        {
            NuovoInterprete("Italiano", "Inglese");
            // A user with 2.50 credit requests through the real screen, which stores the 0.83 rate
            // and the message naming the number to expect.
            var utente = NuovoUtente("2.50");
            Avvia(("utente", "yes"), ("idUtente", utente.Id), ("numeroCarta", utente.Carta), ("creditoCarta", "2.50"), ("nickname", "Nick"),
                ("prefisso", "+39"), ("telefono", "3331234567"), ("tipoServizio", "Parla per me"));
            var pagina = Mostra<RichiestaServizioPage>();
            Scegli(pagina, "piLinguaRichiesta", "Inglese");
            ToccaConPermessi(Vista<Xamarin.Forms.View>(pagina, "frameInvia"));
            Attendi(() => Impostazione("messaggio") == "Riceverai a breve una chiamata dal numero +390000000000.");
            Assert.Equal("0.83", Impostazione("costoServizio"));
            // The count is read before the call so that only the app's own closing request is
            // counted afterwards.
            int termina = Richieste("termina_chiamata.php");

            Squilla("RINGING");
            Squilla("OFFHOOK");
            // 0.83 €/min takes 0.138 € every 10 s: under 2 € after 40 s, at 0 after 190 s.
            Loop.AdvanceTime(TimeSpan.FromSeconds(30));
            Assert.Empty(Loop.Invoke(() => AndroidHost.Played.ToList()));
            Loop.AdvanceTime(TimeSpan.FromSeconds(10));
            Assert.Equal(Resource.Raw.aboutToRunOutOfWordsIt, Loop.Invoke(() => AndroidHost.Played.Single()).ResourceId);
            // The remaining 150 s reach 190 s, when the credit is used up and the app calls
            // termina_chiamata.php exactly once.
            Loop.AdvanceTime(TimeSpan.FromSeconds(150));
            Attendi(() => Richieste("termina_chiamata.php") == termina + 1);
        }

        [Fact]
        public void ConUnSettoreLaTariffaDelCreditoE095()
        {
            var utente = NuovoUtente();
            Avvia(("utente", "yes"), ("idUtente", utente.Id), ("numeroCarta", utente.Carta), ("creditoCarta", "10.00"),
                ("prefisso", "+39"), ("telefono", "3331234567"), ("tipoServizio", "Parla per me"));
            var pagina = Mostra<RichiestaServizioPage>();
            Scegli(pagina, "piLinguaRichiesta", "Inglese");
            // With a sector chosen, the stored rate is 0.95 instead of 0.83.
            Scegli(pagina, "piLinguaSettoriale", "medicina");

            ToccaConPermessi(Vista<Xamarin.Forms.View>(pagina, "frameInvia"));

            Assert.Equal("0.95", Impostazione("costoServizio"));
            Attendi(() => Impostazione("messaggio").StartsWith("Riceverai"));
        }

        [Fact]
        public void RiagganciandoLAvvisoTaceEIlCreditoNonChiudePiuNulla()
        {
            var utente = NuovoUtente();
            RichiediChiamata(utente, "no");
            // With 2.10 credit, the first 10 s take about 0.138, leaving about 1.96, which is
            // under 2, so the warning plays at once.
            Avvia(UtenteDopoLaRichiesta(utente, "2.10", "no"));
            int termina = Richieste("termina_chiamata.php");
            Squilla("RINGING");
            Squilla("OFFHOOK");
            Loop.AdvanceTime(TimeSpan.FromSeconds(10));
            var avviso = Loop.Invoke(() => AndroidHost.Played.Single());

            // Hanging up stops the warning and the credit timer: 200 s more would pass zero at
            // about 160 s, yet termina_chiamata.php is not called.
            Squilla("IDLE");
            Loop.AdvanceTime(TimeSpan.FromSeconds(200));

            Assert.False(avviso.IsPlaying);
            Attendi(() => Schermata is FineChiamataPage);
            Assert.Equal(termina, Richieste("termina_chiamata.php"));
        }

        [Fact]
        public void RispondiChiamataServicePremeIlTastoDellAuricolareUnaVolta()
        {
            // With answerPhoneCall yes, the service sends one media-button broadcast, a
            // headset-hook key release, and sets the setting to no.
            Avvia(("answerPhoneCall", "yes"));

            // The service type is looked up by its full name in the app's assembly.
            AndroidHost.StartService(new Intent(AndroidHost.Context, typeof(MainActivity).Assembly.GetType("Evbera.Droid.RispondiChiamataService")));
            Loop.AdvanceTime(TimeSpan.Zero);

            var tasto = Loop.Invoke(() => AndroidHost.Broadcasts.Single());
            Assert.Equal(Intent.ActionMediaButton, tasto.Action);
            var evento = (KeyEvent)tasto.GetExtra(Intent.ExtraKeyEvent);
            Assert.Equal((KeyEventActions.Up, Keycode.Headsethook), (evento.Action, evento.KeyCode));
            Assert.Equal("no", Impostazione("answerPhoneCall"));
        }
    }
}
