/*
 * Reacts to phone-state broadcasts for calls whose latched number matches the number held in
 * Utils, and drives a credit-metered call between a subscribed user and an interpreter. On RINGING
 * the nested receiver starts one of two page services after a short delay. On OFFHOOK it either
 * starts two credit countdown timers and optional audio recording (user) or posts the
 * interpreter's answer to the server (interpreter). On IDLE it stops the warning player, the
 * timers and the recording and posts the end of the call. Server replies come back through
 * WebClient completion handlers, which show localized dialogs through the shared
 * MainActivity.alert builder and report errors with Utils.InviaErrore, or store the reply in
 * settings and start the summary service; the outer Service holds no logic of its own.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;

using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Telephony;

using Xamarin.Forms;

using Evbera.Droid;
using Plugin.AudioRecorder;
using Plugin.Connectivity;
using Plugin.Settings;


namespace Evbera.Droid
{
    // Servizio invocato quando si verifica una chiamata telefonica
    [Service (Name = "net.evbera.ppm.IncomingCallReceiverService", Enabled = true, Exported = false)]
    public class IncomingCallReceiverService : Service
    {
        // Metodo invocato alla creazione del servizio
        public override void OnCreate ()
        {
            // Nothing is set up here; the nested receiver is declared to the system through its
            // own attributes rather than being started by this method.
            base.OnCreate ();
        }

        // Metodo invocato per avviare il servizio
        public override StartCommandResult OnStartCommand (Intent intent, StartCommandFlags flags, int startId)
        {
            // Sticky asks Android to recreate the service after it is killed, possibly with a null
            // intent; the intent is ignored here, so that case needs no handling.
            return StartCommandResult.Sticky;
        }

        // Metodo invocato per il binding dell'activity per lo scambio di informazioni con il background service
        public override IBinder OnBind (Intent intent)
        {
            // Returning null refuses binding: callers can start this service but never get an
            // IBinder from it.
            return null;
        }

        // Metodo invocato alla distruzione del servizio
        public override void OnDestroy ()
        {
            // The service owns no resources, so only the base cleanup runs.
            base.OnDestroy ();
        }

        // Classe per la ricezione dei messaggi broadcast di sistema riguardanti una chiamata telefonica
        [BroadcastReceiver]
        [IntentFilter (new string[] { TelephonyManager.ActionPhoneStateChanged })]
        public class IncomingCallReceiver : BroadcastReceiver
        {
            // Variabili
            private Context context;
            // Milliseconds the RINGING branch waits before starting a page service through
            // Handler.PostDelayed.
            private int delay = 300;
            // Holds the localized text for MainActivity.alert; every branch assigns it before
            // SetMessage, so its empty initial value is never shown.
            private string messaggio = "";
            // Two-letter ISO code of the current culture, set on each OnReceive and reused by the
            // completion handlers to pick the dialog language and to fill the linguaDevice post
            // field.
            private string linguaDevice;
            // Only "si" turns recording on; kept on the instance so FineChiamataCompleted, running
            // after the post completes, can decide whether to upload the recorded file.
            private string richiestaRegistrazione;
            // Static: Android makes a new receiver for every broadcast, so the IDLE one reaches
            // the warning player and the timer flags only through these shared fields.
            private static MediaPlayer player;
            // Keep-running flag returned by the low-credit warning timer: set true when the call
            // is answered, set false after the warning plays or when the call goes IDLE.
            private static bool timerCreditoQuasiTerminato;
            // Keep-running flag for the zero-credit timer; cleared after the termination request
            // is posted or when the call goes IDLE.
            private static bool timerCreditoTerminato;

            // Evento invocato alla ricezione di una chiamata telefonica
            public override void OnReceive (Context context, Intent intent)
            {
                // Stored so the WebClient completion handlers, which run after OnReceive has
                // returned, can start services and build intents with this context.
                this.context = context;
                // Only the language part is kept, so pt-BR and pt-PT both give "pt", which the
                // message chains below compare exactly.
                linguaDevice = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

                // Leggo se è presente l'extra state dell'Intent ed in caso lo vado a leggere
                if (intent.Extras != null)
                {
                    // Leggo il suo valore e verifico quale evento si sia scatenato
                    string state = intent.GetStringExtra (TelephonyManager.ExtraState);

                    // Leggo tutti i dati della chiamata in entrata
                    string phoneNumber = intent.GetStringExtra ("incoming_number");
                    // numTelefono latches the number of the first broadcast that finds it empty;
                    // the IDLE branch clears it, so RINGING, OFFHOOK and IDLE of one call are all
                    // judged against the same number.
                    string numTelefono = CrossSettings.Current.GetValueOrDefault ("numTelefono", "", null);
                    if (string.IsNullOrEmpty (numTelefono))
                    {
                        CrossSettings.Current.AddOrUpdateValue ("numTelefono", phoneNumber);
                        // Read back from settings so the comparisons below use exactly the value
                        // the store now holds.
                        numTelefono = CrossSettings.Current.GetValueOrDefault ("numTelefono", "", null);
                    }

                    // Leggo il dato se l'utente è un utente iscritto o un interprete
                    string isUser = CrossSettings.Current.GetValueOrDefault ("utente", "", null);
                    // A non-empty idInterprete marks an interpreter's device and isUser "yes" a
                    // subscribed user; when both are set the user branches win because they are
                    // tested first.
                    string idInterprete = CrossSettings.Current.GetValueOrDefault ("idInterprete", "", null);
                    richiestaRegistrazione = CrossSettings.Current.GetValueOrDefault ("richiestaRegistrazione", "", null);

                    // Se lo stato è RINGING avvio il servizio della schermata dell'utente o dell'interprete
                    if (state.Equals (TelephonyManager.ExtraStateRinging))
                    {
                        // Calls with any other latched number do nothing here; only the
                        // numTelefono reset at IDLE still applies to them.
                        if (numTelefono.Equals (Utils.phoneNumberTwilio))
                        {
                            // The Handler binds to the looper of the thread running OnReceive, and
                            // the posted action runs on that same thread.
                            Handler handler = new Handler ();
                            // isUser and idInterprete are captured from this broadcast, so a
                            // settings change during the delay is not seen by the action.
                            Action avviaSchermata = () =>
                            {
                                if (isUser.Equals ("yes"))
                                {
                                    // Subscribed user: the page service for the requested service
                                    // is started with the receiver's context.
                                    context.StartService (new Intent (context, typeof (ServizioRichiestoPageService)));
                                }
                                else if (!string.IsNullOrEmpty (idInterprete))
                                {
                                    // Interpreter with a stored id: the page for the user's
                                    // request is started; a device with neither role starts
                                    // nothing.
                                    context.StartService (new Intent (context, typeof (RichiestaUtentePageService)));
                                }
                            };
                            // With delay 300 the page service starts about 0.3 s after the ringing
                            // broadcast; OnReceive returns at once without waiting for it.
                            handler.PostDelayed (avviaSchermata, delay);
                        }
                    }
                    // Eventi scatenati quando la chiamata è stata risposta
                    else if (state.Equals (TelephonyManager.ExtraStateOffhook))
                    { 
                        // Same number check as in RINGING; a non-matching call answered here
                        // starts no timers and posts nothing.
                        if (numTelefono.Equals (Utils.phoneNumberTwilio))
                        {
                            // Utente iscritto
                            if (isUser.Equals ("yes"))
                            {
                                // Creo i timer del credito che decrementa ogni 10 secondi
                                timerCreditoQuasiTerminato = true;
                                // Both flags are set before the timers start, because each timer
                                // keeps running only while its callback returns true.
                                timerCreditoTerminato = true;
                                // The answer time is saved in settings because the IDLE broadcast,
                                // handled later, posts it as inizioCollegamento alongside the end
                                // time.
                                string inizioCollegamento = Utils.GetCurrentDateTime ("en");
                                CrossSettings.Current.AddOrUpdateValue ("inizioCollegamento", inizioCollegamento);
                                // Both values are strings parsed with the invariant culture, so a
                                // dot is the decimal separator, e.g. "5.00" gives 5; an empty or
                                // missing value makes float.Parse throw a FormatException.
                                string creditoCarta = CrossSettings.Current.GetValueOrDefault ("creditoCarta", "", null);
                                string costoServizio = CrossSettings.Current.GetValueOrDefault ("costoServizio", "", null);
                                float creditoCartaFloat = float.Parse (creditoCarta, CultureInfo.InvariantCulture.NumberFormat);
                                // Two separate locals because each timer lambda captures and
                                // decrements its own copy, so the warning and termination timers
                                // count down independently from the same start.
                                float creditoCartaFloat2 = float.Parse (creditoCarta, CultureInfo.InvariantCulture.NumberFormat);
                                // Each tick charges costoServizio / 60 * 10, i.e. the rate is
                                // taken per minute; a cost of 1.20 removes 0.2 per tick.
                                int secondiDecrementaCredito = 10;
                                TimeSpan ts = TimeSpan.FromSeconds (secondiDecrementaCredito);
                                // Device.StartTimer reruns the callback every 10 s while it
                                // returns true; the first run comes after the first 10 s, not at
                                // once.
                                Device.StartTimer (ts, () =>
                                {
                                    // costoServizio is re-parsed from the captured string on each
                                    // tick. Example: credit 5.00 and cost 1.20 give about 1.8
                                    // after tick 16, below 2, so the warning plays about 160 s
                                    // into the call.
                                    creditoCartaFloat = creditoCartaFloat - ((float.Parse (costoServizio, CultureInfo.InvariantCulture.NumberFormat) / 60) * secondiDecrementaCredito);
                                    // 2 is a fixed threshold in the credit's own units,
                                    // independent of the rate.
                                    if (creditoCartaFloat < 2)
                                    {
                                        // Only Italian has its own recording; every other language
                                        // hears the English one.
                                        if (linguaDevice.Equals("it"))
                                        {
                                            // Kept in the static field so the IDLE branch, handled
                                            // by a later broadcast, can stop and release this
                                            // player.
                                            player = MediaPlayer.Create(context, Resource.Raw.aboutToRunOutOfWordsIt);
                                        }
                                        else
                                        {
                                            player = MediaPlayer.Create(context, Resource.Raw.aboutToRunOutOfWordsEn);
                                        }
                                        // Full volume on both channels, so the warning is heard
                                        // over the call.
                                        player.SetVolume(1f, 1f);
                                        player.Start();
                                        // Clearing the flag makes this callback return false, so
                                        // each warning timer plays its message at most once.
                                        timerCreditoQuasiTerminato = false;
                                    }
                                    // Returning the static flag lets the IDLE branch stop this
                                    // timer by setting it false; the callback body still runs once
                                    // more on that tick.
                                    return timerCreditoQuasiTerminato;
                                });
                                Device.StartTimer (ts, () =>
                                {
                                    // Same charge per tick; with credit 5.00 and cost 1.20 the
                                    // credit reaches about 0 after 25 ticks, roughly 250 s, though
                                    // float rounding can move the check by a tick.
                                    creditoCartaFloat2 = creditoCartaFloat2 - ((float.Parse (costoServizio, CultureInfo.InvariantCulture.NumberFormat) / 60) * secondiDecrementaCredito);
                                    // Zero or below ends the session, independently of whether the
                                    // earlier warning has played.
                                    if (creditoCartaFloat2 <= 0)
                                    {
                                        // Read when the timer fires, so the latest value in
                                        // settings is sent; an unset key sends an empty string.
                                        string codiceServizio = CrossSettings.Current.GetValueOrDefault ("codiceServizio", "", null);
                                        // Utils.url is the server base; the script name is
                                        // appended directly, so the base must end with its own
                                        // separator.
                                        Uri uri = new Uri (Utils.url + "termina_chiamata.php");
                                        NameValueCollection postData = new NameValueCollection()
                                        {
                                            { "codiceServizio", codiceServizio }
                                        };
                                        WebClient webClient = new WebClient();
                                        // Fire-and-forget: no completion handler is attached, so
                                        // neither the reply nor an upload error is read.
                                        webClient.UploadValuesAsync (uri, "POST", postData);
                                        // Stops this timer after its single termination post.
                                        timerCreditoTerminato = false;
                                    }
                                    return timerCreditoTerminato;
                                });
                                // Only the exact value "si" starts recording; any other value,
                                // including the empty default, skips it.
                                if (richiestaRegistrazione.Equals("si"))
                                {
                                    // Recording starts after the timers, once the call is
                                    // answered; StopRecordAudio in the IDLE branch ends it.
                                    StartRecordAudio ();
                                }
                            }
                            else // Interprete
                            {
                                // Controllo se c'è la connettività ad internet, se non c'è la segnalo altrimenti faccio l'inserimento dati
                                if (!CrossConnectivity.Current.IsConnected)
                                {
                                    // Each no-connection block in OnReceive maps the same ten
                                    // language codes to the same messages and falls back to
                                    // English for any other code.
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
                                    // MainActivity.alert is one shared builder: message and button
                                    // are set again before Create, so this dialog does not show
                                    // text from an earlier one.
                                    MainActivity.alert.SetMessage(messaggio);
                                    // The OK handler does nothing; pressing it only dismisses the
                                    // dialog.
                                    MainActivity.alert.SetPositiveButton("OK", (senderAlert, args) =>
                                    {
                                        return;
                                    });
                                    Dialog dialog = MainActivity.alert.Create ();
                                    // The title is set on the created dialog, not on the shared
                                    // builder.
                                    dialog.SetTitle (Resource.String.alert_title);
                                    dialog.Show ();
                                    // Ends this broadcast without contacting the server; no retry
                                    // of the interpreter's answer is scheduled here.
                                    return;
                                }
                                else
                                {
                                    // Invoco il servizio di notifica push all'utente
                                    if (!string.IsNullOrEmpty (idInterprete))
                                    {
                                        // Uso la Post al server
                                        // Location comes from settings; when it was never saved
                                        // the empty default is posted.
                                        string latitudine = CrossSettings.Current.GetValueOrDefault ("latitudine", "", null);
                                        string longitudine = CrossSettings.Current.GetValueOrDefault ("longitudine", "", null);
                                        // Tells the server that this interpreter answered; the
                                        // reply is either a notice that a colleague already
                                        // accepted or the service code.
                                        Uri uri = new Uri (Utils.url + "richiesta_utente.php");
                                        // The action field selects the interpreteRisponde
                                        // operation of richiesta_utente.php; the culture's
                                        // DisplayName is sent next to the two-letter code.
                                        NameValueCollection data = new NameValueCollection()
                                        {
                                            { "action", "interpreteRisponde" },
                                            { "idInterprete", idInterprete },
                                            { "latitudine", latitudine },
                                            { "longitudine", longitudine },
                                            { "linguaDevice", linguaDevice },
                                            { "nomeLinguaDevice", CultureInfo.CurrentCulture.DisplayName },
                                        };
                                        WebClient webClient = new WebClient();
                                        // The upload runs asynchronously, so OnReceive returns
                                        // before the server replies.
                                        webClient.UploadValuesAsync(uri, "POST", data);
                                        // InterpreteRispondeCompleted runs on this receiver
                                        // instance, so it sees the linguaDevice and context set in
                                        // this OnReceive.
                                        webClient.UploadValuesCompleted += new UploadValuesCompletedEventHandler(InterpreteRispondeCompleted);
                                    }
                                }
                            }
                        }
                    }// Gestione se lo stato della chiamata è IDLE
                    else if (state.Equals (TelephonyManager.ExtraStateIdle))
                    {
                        // Same number check; a non-matching call only gets the numTelefono reset
                        // below.
                        if (numTelefono.Equals (Utils.phoneNumberTwilio))
                        {
                            // User end of call: the warning, the timers and the recording are
                            // stopped before the call is reported.
                            if (isUser.Equals ("yes"))
                            {
                                // The player only exists once the low-credit warning has played
                                // in this call; it is released here.
                                if (player != null)
                                {
                                    // Muted and stopped before Release so the warning ends at once
                                    // if it is still playing.
                                    player.SetVolume(0f, 0f);
                                    player.Stop();
                                    player.Release();
                                    // Nulled so a later IDLE skips the release and the next
                                    // warning creates a fresh player.
                                    player = null;
                                }
                                // Both timers see false at their next tick and stop after running
                                // their credit update once more.
                                timerCreditoQuasiTerminato = false;
                                timerCreditoTerminato = false;
                                // Recording is stopped before the end-of-call post, since
                                // FineChiamataCompleted later reads the recorded file to upload
                                // it.
                                if (richiestaRegistrazione.Equals("si"))
                                {
                                    // Stops through the same MainActivity.recorder that
                                    // StartRecordAudio used.
                                    StopRecordAudio ();
                                }

                                // Controllo se c'è la connettività ad internet, se non c'è la segnalo altrimenti faccio l'inserimento dati
                                if (!CrossConnectivity.Current.IsConnected)
                                {
                                    // With no connection the end of the call is only signalled by
                                    // the dialog; the else below keeps the post from running.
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
                                    MainActivity.alert.SetMessage(messaggio);
                                    MainActivity.alert.SetPositiveButton("OK", (senderAlert, args) =>
                                    {
                                        return;
                                    });
                                    Dialog dialog = MainActivity.alert.Create ();
                                    dialog.SetTitle (Resource.String.alert_title);
                                    dialog.Show ();
                                }
                                else
                                {
                                    // Post al server
                                    string fineCollegamento = Utils.GetCurrentDateTime ("en");
                                    // These keys are read at hang-up time; any key never written
                                    // is posted as an empty string.
                                    string tipoServizio = CrossSettings.Current.GetValueOrDefault ("tipoServizio", "", null);
                                    string linguaSettoriale = CrossSettings.Current.GetValueOrDefault ("linguaSettoriale", "", null);
                                    string idUtente = CrossSettings.Current.GetValueOrDefault ("idUtente", "", null);
                                    // Written by the OFFHOOK branch of an earlier broadcast; both
                                    // times come from Utils.GetCurrentDateTime("en"), so start and
                                    // end share one format.
                                    string inizioCollegamento = CrossSettings.Current.GetValueOrDefault ("inizioCollegamento", "", null);
                                    string latitudine = CrossSettings.Current.GetValueOrDefault ("latitudine", "", null);
                                    string longitudine = CrossSettings.Current.GetValueOrDefault ("longitudine", "", null);
                                    // The server replies with comma-separated fields that
                                    // FineChiamataCompleted splits and stores.
                                    Uri uri = new Uri (Utils.url + "fine_chiamata_utente.php");
                                    NameValueCollection postData = new NameValueCollection()
                                    {
                                        { "idUtente", idUtente },
                                        { "inizioCollegamento", inizioCollegamento },
                                        { "fineCollegamento", fineCollegamento },
                                        { "richiestaRegistrazione", richiestaRegistrazione },
                                        { "tipoServizio", tipoServizio },
                                        { "linguaSettoriale", linguaSettoriale },
                                        { "latitudine", latitudine },
                                        { "longitudine", longitudine },
                                        { "linguaDevice", linguaDevice },
                                        { "nomeLinguaDevice", CultureInfo.CurrentCulture.DisplayName }
                                    };
                                    WebClient webClient = new WebClient();
                                    // Asynchronous: the summary screen appears only once
                                    // FineChiamataCompleted has the reply.
                                    webClient.UploadValuesAsync (uri, "POST", postData);
                                    // FineChiamataCompleted stores duration, cost and new credit,
                                    // then may upload the recording.
                                    webClient.UploadValuesCompleted += new UploadValuesCompletedEventHandler(FineChiamataCompleted);
                                }
                            }
                            else
                            {
                                // Controllo se c'è la connettività ad internet, se non c'è la segnalo altrimenti faccio l'inserimento dati
                                if (!CrossConnectivity.Current.IsConnected)
                                {
                                    // Interpreter or unassigned device with no connection: only
                                    // the dialog is shown, and nothing is posted.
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
                                    // Same shared-builder pattern as the other dialogs: message
                                    // and button are reset before Create.
                                    MainActivity.alert.SetMessage(messaggio);
                                    MainActivity.alert.SetPositiveButton("OK", (senderAlert, args) =>
                                    {
                                        return;
                                    });
                                    Dialog dialog = MainActivity.alert.Create ();
                                    dialog.SetTitle (Resource.String.alert_title);
                                    dialog.Show ();
                                }
                                else if (!string.IsNullOrEmpty (idInterprete))
                                {
                                    // Post al server
                                    string codiceServizio = CrossSettings.Current.GetValueOrDefault ("codiceServizio", "", null);
                                    // Interpreter end of call: sends the service code saved by
                                    // InterpreteRispondeCompleted when the call was answered.
                                    Uri uri = new Uri (Utils.url + "fine_chiamata_interprete.php");
                                    // An unset codiceServizio is posted as an empty string.
                                    NameValueCollection postData = new NameValueCollection()
                                    {
                                        { "codiceServizio", codiceServizio },
                                        { "idInterprete", idInterprete },
                                        { "linguaDevice", linguaDevice },
                                        { "nomeLinguaDevice", CultureInfo.CurrentCulture.DisplayName }
                                    };
                                    WebClient webClient = new WebClient();
                                    // No completion handler is attached, so the reply to this post
                                    // is not read.
                                    webClient.UploadValuesAsync(uri, "POST", postData);
                                }
                            }
                            
                            // Azzero l'utente
                            CrossSettings.Current.AddOrUpdateValue ("isUser", "");
                        }
                        
                        // Azzero il numero di telefono
                        CrossSettings.Current.AddOrUpdateValue ("numTelefono", "");
                    }
                }
            }

            // Metodo invocato dal client dopo l'invocazione del Post al Server (completamento della chiamata)
            private void FineChiamataCompleted(object sender, UploadValuesCompletedEventArgs e)
            {
                // When the upload failed, for example with no network, its error is read as an
                // "error: ..." reply, so a failed request shows the server error dialog.
                string result = e.Error == null ? System.Text.Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
                // Any reply containing the lowercase substring "error", including a transport
                // failure mapped above, counts as a failure; "Error" with a capital E does not
                // match.
                if (result.Contains("error"))
                {
                    // Messaggio di errore e invio errore all'amministratore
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
                    // Shown before the error report is built, so the user sees the message
                    // regardless of how the report is sent.
                    MainActivity.alert.SetMessage(messaggio);
                    MainActivity.alert.SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        return;
                    });
                    Dialog dialogErrori = MainActivity.alert.Create ();
                    dialogErrori.SetTitle (Resource.String.alert_title);
                    dialogErrori.Show ();
                    // The report carries the user id, the upper-cased language code followed by
                    // the culture's display name, the handler name and the raw reply text.
                    string idUtente = CrossSettings.Current.GetValueOrDefault ("idUtente", "", null);
                    string linguaEPaese = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                    string body = "Un utente ha riscontrato un errore<br><br><b>ID:</b> " + idUtente + "<br><b>Lingua Device:</b> " + linguaEPaese + "<br><b>Schermata:</b> IncomingCallReceiverService/FineChiamata<br><b>Errore:</b>" + result;
                    // Utils.InviaErrore receives the HTML-formatted body built above; the failed
                    // post itself is not repeated here.
                    Utils.InviaErrore (body);
                }
                else
                {
                    // Salvo i dati nel Settings
                    string[] durataCostoCreditoCarta = result.Split(',');
                    // Expected reply: duration,cost,credit and, with recording, a code; e.g.
                    // "120,2.40,7.60,AB12" stores 120, 2.40 and 7.60. A reply with fewer than
                    // three fields makes these index reads throw IndexOutOfRangeException.
                    CrossSettings.Current.AddOrUpdateValue ("durataChiamata", durataCostoCreditoCarta[0]);
                    CrossSettings.Current.AddOrUpdateValue ("costoChiamata", durataCostoCreditoCarta[1]);
                    // creditoCarta is overwritten with the server's figure, which the next
                    // answered call uses to start its timers.
                    CrossSettings.Current.AddOrUpdateValue ("creditoCarta", durataCostoCreditoCarta[2]);
                    // Passo il controllo al servizio che visualizza il riepilogo del collegamento
                    context.StartService (new Intent (context, typeof (FineChiamataPageService)));

                    // Index 3 is read only in this branch, so the fourth field is needed only when
                    // recording was requested.
                    if (richiestaRegistrazione.Equals("si"))
                    {
                        // Post al server per upload dell'audio codificato in base64
                        var audioFilePath = MainActivity.recorder.GetAudioFilePath();
                        // The whole file is read into memory and base64-encoded, which grows it by
                        // about a third: 3 MB of audio is posted as about 4 MB of text.
                        Byte[] audio = File.ReadAllBytes(audioFilePath);
                        
                        string idUtente = CrossSettings.Current.GetValueOrDefault ("idUtente", "", null);
                        // The service code for the upload comes from this reply, not from
                        // settings.
                        string codiceServizio = durataCostoCreditoCarta[3];
                        Uri uri = new Uri(Utils.url + "upload_registrazione.php");

                        NameValueCollection postData = new NameValueCollection()
                        {
                            { "idUtente", idUtente },
                            { "codiceServizio", codiceServizio },
                            { "audio", Convert.ToBase64String(audio) }
                        };
                        WebClient webClient = new WebClient();
                        webClient.UploadValuesAsync(uri, "POST", postData);
                        // On success UploadRegistrazioneCompleted deletes the local file; after a
                        // failed upload the file stays on the device.
                        webClient.UploadValuesCompleted += new UploadValuesCompletedEventHandler(UploadRegistrazioneCompleted);
                    }
                }
            }

            // Metodo invocato dal client dopo l'invocazione del Post al Server (upload audio file)
            private void UploadRegistrazioneCompleted(object sender, UploadValuesCompletedEventArgs e)
            {
                // As with the other handlers, a failed request is read as an "error: ..." reply.
                string result = e.Error == null ? System.Text.Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
                // Same "error" substring test as FineChiamataCompleted, applied to the upload
                // reply.
                if (result.Contains("error"))
                {
                    // Messaggio di errore e invio errore all'amministratore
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
                    MainActivity.alert.SetMessage(messaggio);
                    MainActivity.alert.SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        return;
                    });
                    Dialog dialogErrori = MainActivity.alert.Create ();
                    dialogErrori.SetTitle (Resource.String.alert_title);
                    dialogErrori.Show ();
                    string idUtente = CrossSettings.Current.GetValueOrDefault ("idUtente", "", null);
                    string linguaEPaese = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                    // The Schermata field names the handler, so reports from the three handlers
                    // can be told apart.
                    string body = "Un utente ha riscontrato un errore<br><br><b>ID:</b> " + idUtente + "<br><b>Lingua Device:</b> " + linguaEPaese + "<br><b>Schermata:</b> IncomingCallReceiverService/UploadRegistrazione<br><b>Errore:</b>" + result;
                    Utils.InviaErrore (body);
                }
                else
                {
                    // Cancello il file audio nel caso in cui l'upload è andato a buon fine
                    var filePath = MainActivity.recorder.GetAudioFilePath();
                    // The path is fetched again from the recorder; File.Delete does not throw if
                    // the file is already gone.
                    if (filePath != null) {
                        File.Delete(filePath);
                    }
                }
            }

            // Metodo invocato dal client dopo l'invocazione del Post al Server (risposta dell'interprete)
            private void InterpreteRispondeCompleted(object sender, UploadValuesCompletedEventArgs e)
            {
                // As with the other handlers, a failed request is read as an "error: ..." reply.
                string result = e.Error == null ? System.Text.Encoding.UTF8.GetString(e.Result) : "error: " + e.Error.Message;
                // Same "error" substring test; a transport failure lands here as well.
                if (result.Contains("error"))
                {
                    // Messaggio di errore e invio errore all'amministratore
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
                    MainActivity.alert.SetMessage(messaggio);
                    MainActivity.alert.SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        return;
                    });
                    Dialog dialogErrori = MainActivity.alert.Create ();
                    dialogErrori.SetTitle (Resource.String.alert_title);
                    dialogErrori.Show ();
                    string idInterprete = CrossSettings.Current.GetValueOrDefault ("idInterprete", "", null);
                    string linguaEPaese = linguaDevice.ToUpper() + " - " + CultureInfo.CurrentCulture.DisplayName;
                    // This report carries the interpreter's id instead of the user id.
                    string body = "Un interprete ha riscontrato un errore<br><br><b>ID:</b> " + idInterprete + "<br><b>Lingua Device:</b> " + linguaEPaese + "<br><b>Schermata:</b> IncomingCallReceiverService/InterpreteRisponde<br><b>Errore:</b>" + result;
                    Utils.InviaErrore (body);
                }
                else
                {
                    // Verifica se un collega ha già accettato altrimenti salvo il codice del servizio
                    if (result.Equals("Collega interprete ha accettato di interpretare"))
                    {
                        // This exact sentence from the server means another interpreter took the
                        // request; the comparison is exact and case-sensitive, so any other text
                        // is saved as the service code.
                        if (linguaDevice.Equals("it"))
                        {
                            messaggio = "Un tuo collega interprete ha già accettato di interpretare";
                        }
                        else if (linguaDevice.Equals("es"))
                        {
                            messaggio = "Tu compañero intérprete ya ha aceptado interpretar";
                        }
                        else if (linguaDevice.Equals("fr"))
                        {
                            messaggio = "Votre collègue interprète a déjà accepté d'interpréter";
                        }
                        else if (linguaDevice.Equals("pt"))
                        {
                            messaggio = "Seu colega intérprete já concordou em interpretar";
                        }
                        else if (linguaDevice.Equals("ru"))
                        {
                            messaggio = "Ваш коллега-переводчик уже согласился интерпретировать";
                        }
                        else if (linguaDevice.Equals("de"))
                        {
                            messaggio = "Ihr Dolmetscher hat bereits zugestimmt zu interpretieren";
                        }
                        else if (linguaDevice.Equals("ar"))
                        {
                            messaggio = "وافق مترجمك على الترجمة بالفعل";
                        }
                        else if (linguaDevice.Equals("zh"))
                        {
                            messaggio = "您的同事翻譯已經同意解釋";
                        }
                        else if (linguaDevice.Equals("da"))
                        {
                            messaggio = "Din kollega tolk er allerede enige om at fortolke";
                        }
                        else if (linguaDevice.Equals("ro"))
                        {
                            messaggio = "Colegul tău interpret a fost deja de acord să interpreteze";
                        }
                        else
                        {
                            messaggio = "Your fellow interpreter has already agreed to interpret";
                        }
                        // Informational only: nothing is written to settings, so codiceServizio
                        // keeps whatever value it had before.
                        MainActivity.alert.SetMessage(messaggio);
                        MainActivity.alert.SetPositiveButton("OK", (senderAlert, args) =>
                        {
                            return;
                        });
                        Dialog dialog = MainActivity.alert.Create ();
                        dialog.SetTitle (Resource.String.alert_title);
                        dialog.Show ();
                    }
                    else
                    {
                        // Every other successful reply is taken as the service code; the IDLE
                        // branch later posts it to fine_chiamata_interprete.php and the credit
                        // timer posts it to termina_chiamata.php.
                        CrossSettings.Current.AddOrUpdateValue ("codiceServizio", result);
                    }
                }
            }

            // Starts recording through the shared MainActivity.recorder; the returned task is not
            // awaited, so only exceptions thrown before the task is returned reach the catch,
            // which passes them on to OnReceive.
            private void StartRecordAudio()
            {
                try
                {
                    var recordTask = MainActivity.recorder.StartRecording();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            // Stops the recording StartRecordAudio began; called from the IDLE branch before the
            // end-of-call post so the file can be uploaded afterwards.
            private void StopRecordAudio()
            {
                 try
                {
                    MainActivity.recorder.StopRecording();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }

            // Shows the recorded file's path in a dialog through the shared builder, then plays
            // the file through MainActivity.player.
            private void PlayRecordedAudio()
            {
                try
                {
                    var filePath = MainActivity.recorder.GetAudioFilePath();
                    MainActivity.alert.SetMessage(filePath);
                    MainActivity.alert.SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        return;
                    });
                    Dialog dialog = MainActivity.alert.Create();
                    dialog.SetTitle(Resource.String.alert_title);
                    dialog.Show();
                    // A null path skips playback but the dialog has already been shown.
                    if (filePath != null)
                    {
                        MainActivity.player.Play(filePath);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while building the dialog or starting playback is passed on to
                    // the caller.
                    throw ex;
                }
            }
        }
    }
}
