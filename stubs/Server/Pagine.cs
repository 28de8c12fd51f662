// Stand-in for the app's PHP server: one handler per <name>.php, each computing its reply from the Archivio
// in the exact shape the app parses (see shared/analysis/server-contract.md).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;

namespace Evbera.Server
{
    sealed class Pagine
    {
        const string Promemoria = "Ricordati di inviare la documentazione richiesta";
        readonly Archivio a;
        readonly string url;

        public Pagine(Archivio archivio, string url)
        {
            a = archivio;
            this.url = url;
        }

        public Dictionary<string, Func<NameValueCollection, string>> Tutte() => new Dictionary<string, Func<NameValueCollection, string>>
        {
            ["test.php"] = f => "OK",
            ["invia_errore.php"] = InviaErrore,
            ["aggiorna_credito.php"] = AggiornaCredito,
            ["aggiorna_posizione_interprete.php"] = AggiornaPosizioneInterprete,
            ["check_nuova_traduzione.php"] = CheckNuovaTraduzione,
            ["fine_chiamata_interprete.php"] = FineChiamataInterprete,
            ["fine_chiamata_utente.php"] = FineChiamataUtente,
            ["get_interprete.php"] = GetInterprete,
            ["get_lingua.php"] = f => Lingue.DelPaese(V(f, "linguaDevice"), f["nazione"] ?? ""),
            ["get_richiesta_servizio.php"] = GetRichiestaServizio,
            ["iscrizione_interprete.php"] = IscrizioneInterprete,
            ["iscrizione_utente.php"] = IscrizioneUtente,
            ["login.php"] = Login,
            ["modifica_interprete.php"] = ModificaInterprete,
            ["recupera_credenziali.php"] = RecuperaCredenziali,
            ["richiesta_servizio.php"] = RichiestaServizio,
            ["richiesta_utente.php"] = RichiestaUtente,
            ["termina_chiamata.php"] = TerminaChiamata,
            ["traduzione_documento.php"] = TraduzioneDocumento,
            ["upload_registrazione.php"] = UploadRegistrazione,
            ["paypal.php"] = Paypal,
        };

        // Replies are split on ',' and '|' with no quoting, so stored text never holds either.
        static string V(NameValueCollection f, string k) => (f[k] ?? "").Replace(",", "").Replace("|", "");

        static string It(NameValueCollection f, string it, string en) => V(f, "linguaDevice") == "it" ? it : en;

        static string Euro(decimal d) => d.ToString("0.00", CultureInfo.InvariantCulture);

        static byte[] Base64(string s)
        {
            try { return Convert.FromBase64String((s ?? "").Replace(' ', '+')); }
            catch (FormatException) { return null; }
        }

        string InviaErrore(NameValueCollection f)
        {
            a.errori.Add(f["errore"] ?? "");
            return "OK";
        }

        string AggiornaCredito(NameValueCollection f)
        {
            var u = a.Utente(f["numeroCarta"]);
            return u == null ? "error: carta sconosciuta" : Euro(u.Credito);
        }

        string AggiornaPosizioneInterprete(NameValueCollection f)
        {
            var i = a.interpreti.FirstOrDefault(x => x.Email == V(f, "email").Trim().ToLowerInvariant());
            if (i == null) return "";
            (i.Latitudine, i.Longitudine, i.UltimaPosizione) = (V(f, "latitudine"), V(f, "longitudine"), DateTime.Now);
            return "OK";
        }

        string IscrizioneUtente(NameValueCollection f)
        {
            string email = V(f, "email").Trim().ToLowerInvariant();
            if (a.utenti.Any(x => x.Email == email)) return "Utente presente in archivio";
            var u = new Utente
            {
                Id = a.utenti.Count + 1, NumeroCarta = a.NuovoCodice(), Password = f["password"] ?? "", Email = email,
                CodiceFiscale = V(f, "codiceFiscale"), Nickname = V(f, "nickname"), LinguaMadre = V(f, "linguaMadre"),
                DataNascita = Data(V(f, "dataNascita"), V(f, "nomeLinguaDevice")) ?? "0000-00-00", Sesso = V(f, "sesso"),
                Prefisso = V(f, "prefisso"), Telefono = V(f, "telefono"), Latitudine = V(f, "latitudine"), Longitudine = V(f, "longitudine"),
            };
            a.utenti.Add(u);
            return string.Join("|", u.Id, u.NumeroCarta, EvberaServer.TelefonoServizi, u.Telefono, url + "test.php");
        }

        string IscrizioneInterprete(NameValueCollection f)
        {
            string email = V(f, "email").Trim().ToLowerInvariant();
            if (a.interpreti.Any(x => x.Email == email)) return "Interprete esistente";
            var i = new Interprete
            {
                Id = a.interpreti.Count + 1, Email = email, Password = f["password"] ?? "", CodiceFiscale = V(f, "codiceFiscale"),
                Prefisso = V(f, "prefisso"), DataNascita = "0000-00-00",
            };
            Aggiorna(i, f);
            a.interpreti.Add(i);
            return string.Join("|", i.Id, i.TelefonoCompleto, url + "test.php");
        }

        string ModificaInterprete(NameValueCollection f)
        {
            var i = a.Interprete(V(f, "idInterprete"));
            if (i == null) return "Interprete inesistente";
            Aggiorna(i, f);
            return "OK";
        }

        static void Aggiorna(Interprete i, NameValueCollection f)
        {
            i.Nome = V(f, "nome");
            i.Cognome = V(f, "cognome");
            i.Nazione = V(f, "nazione");
            i.DataNascita = Data(V(f, "dataNascita"), V(f, "nomeLinguaDevice")) ?? i.DataNascita;
            i.Sesso = V(f, "sesso");
            i.Telefono = V(f, "telefono").Replace(" ", "");
            i.Indirizzo = V(f, "indirizzo");
            i.Residenza = V(f, "residenza");
            i.Iban = V(f, "iban");
            (i.GG1, i.GG2, i.HH1, i.HH2) = (V(f, "disponibilitaGG1"), V(f, "disponibilitaGG2"), V(f, "disponibilitaHH1"), V(f, "disponibilitaHH2"));
            i.LinguaMadre = V(f, "linguaMadre");
            i.LingueInterpretate = new[] { "", "2", "3", "4", "5" }.Select(n => V(f, "linguaInterpretata" + n).Trim()).ToArray();
            i.LinguaSettoriale = V(f, "linguaSettoriale");
            i.Specializzazione = int.TryParse(V(f, "specializzazione"), out int s) ? s : 1;
            (i.Latitudine, i.Longitudine) = (V(f, "latitudine"), V(f, "longitudine"));
        }

        // The device's short date with '.' and '-' made '/': year first when it has four digits,
        // month first on a United States device, else day first. Null when it is no date.
        static string Data(string testo, string nomeLinguaDevice)
        {
            var p = testo.Replace('-', '/').Replace('.', '/').Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (p.Length != 3 || !p.All(x => x.All(char.IsAsciiDigit))) return null;
            var n = p.Select(int.Parse).ToArray();
            var (y, m, d) = p[0].Length == 4 ? (n[0], n[1], n[2])
                : nomeLinguaDevice.Contains("United States") ? (n[2], n[0], n[1]) : (n[2], n[1], n[0]);
            return DateTime.TryParseExact($"{y:0000}-{m:00}-{d:00}", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var dt)
                ? dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : null;
        }

        string GetInterprete(NameValueCollection f)
        {
            var i = a.Interprete(V(f, "idInterprete"));
            if (i == null) return "error: interprete inesistente";
            return string.Join(",", new object[]
            {
                Euro(i.AccreditoTotale), Euro(i.CreditoMaturato), Euro(i.CreditoAccantonato), i.CodiceFiscale, i.Nome, i.Cognome,
                i.Nazione, i.DataNascita, i.Sesso, i.GG1, i.GG2, i.HH1, i.HH2, i.Prefisso + " " + i.Telefono, i.Email,
                i.Indirizzo, i.Residenza, i.Iban, i.LinguaMadre,
            }.Concat(i.LingueInterpretate).Concat(new object[]
            {
                i.LinguaSettoriale, i.NumLingue, i.Specializzazione, i.Chiamate, i.Risposte, i.Conferenze,
            }));
        }

        string Login(NameValueCollection f)
        {
            string password = f["password"] ?? "";
            switch (V(f, "action"))
            {
                case "loginUtente":
                    var u = a.Utente(f["numeroCarta"]);
                    if (u == null || u.Password != password) return "Numero Carta e/o password errati";
                    return string.Join(",", u.Id, Euro(u.Credito), u.Prefisso, u.Telefono, u.Nickname) + "«";
                case "loginInterprete":
                    var i = a.interpreti.FirstOrDefault(x => x.Email == V(f, "email").Trim().ToLowerInvariant());
                    if (i == null || i.Password != password) return "Email e/o password errati";
                    return (i.DocumentazioneRicevuta ? "" : Promemoria) + string.Join(",", i.Id, i.Nome, i.Cognome, i.Email, i.TelefonoCompleto);
                default:
                    return "error: azione sconosciuta";
            }
        }

        string RecuperaCredenziali(NameValueCollection f)
        {
            string email = V(f, "email").Trim().ToLowerInvariant(), nuova = f["nuovaPassword"] ?? "";
            var fatto = new List<string>();
            if (V(f, "action") == "utente")
            {
                var u = a.utenti.FirstOrDefault(x => x.Email == email);
                if (u == null) return "Utente non presente in archivio";
                if (V(f, "recuperaCarta") == "yes") fatto.Add(It(f, "Il numero della tua carta è ", "Your card number is ") + u.NumeroCarta);
                if (nuova != "") u.Password = nuova;
            }
            else if (V(f, "action") == "interprete")
            {
                var i = a.interpreti.FirstOrDefault(x => x.Email == email);
                if (i == null) return "Interprete non presente in archivio";
                if (nuova != "") i.Password = nuova;
            }
            else return "error: azione sconosciuta";
            if (nuova != "") fatto.Add(It(f, "La nuova password è stata impostata", "Your new password has been set"));
            return fatto.Count == 0 ? It(f, "Nessuna modifica", "Nothing changed") : string.Join(". ", fatto);
        }

        string RichiestaServizio(NameValueCollection f)
        {
            if (V(f, "action") == "logGPSNonAttivo")
            {
                a.segnalazioni.Add("GPS non attivo: " + V(f, "numeroCarta"));
                return ".";
            }
            var u = a.Utente(V(f, "idUtente"), f["numeroCarta"]);
            if (u == null) return "error: utente sconosciuto";
            if (u.Credito < 2) return "Credito insufficiente";
            var s = new Servizio
            {
                Codice = a.NuovoCodice(), IdUtente = u.Id, TipoServizio = V(f, "tipoServizio"), LinguaRichiesta = V(f, "linguaRichiesta"),
                LinguaTraduzione = V(f, "linguaTraduzione"), LinguaSettoriale = V(f, "linguaSettoriale"),
                GenereInterprete = V(f, "genereInterprete"), RichiestaRegistrazione = V(f, "richiestaRegistrazione"),
                TelefonoUtente = V(f, "telefonoUtente"), Stato = Stato.Richiesta, Creato = DateTime.Now,
            };
            if (s.TipoServizio == Servizio.Traduzione)
            {
                a.servizi.Add(s);
                return It(f, "Richiesta di traduzione registrata: invia il documento da tradurre", "Translation request saved: send the document to translate");
            }
            if (s.TipoServizio != "Parla per me" && s.TipoServizio != "Parla con me") return "error: tipo di servizio sconosciuto";
            var scelti = a.interpreti.Where(i => Lingue.Conosce(i, s.LinguaRichiesta)).ToList();
            if (scelti.Count == 0) return It(f, "Nessun interprete disponibile.", "No interpreter available.");
            a.servizi.Add(s);
            foreach (var i in scelti)
            {
                a.offerte.Add(new Offerta { Codice = s.Codice, IdInterprete = i.Id, Creata = DateTime.Now });
                i.Chiamate++;
            }
            return It(f, "Riceverai a breve una chiamata dal numero ", "You will shortly receive a call from ") + EvberaServer.TelefonoServizi + ".";
        }

        string TraduzioneDocumento(NameValueCollection f)
        {
            var u = a.Utente(f["numeroCarta"]);
            if (u == null) return "error: carta sconosciuta";
            if (u.Credito < 2) return "Credito insufficiente";
            var documento = Base64(f["documento"]);
            string nome = V(f, "nomeDocumento");
            if (documento == null || documento.Length == 0 || !new[] { ".pdf", ".docx", ".txt" }.Any(e => nome.EndsWith(e, StringComparison.OrdinalIgnoreCase)))
                return "Errore del documento";
            var aperti = a.servizi.Where(x => x.IdUtente == u.Id && !x.IsChiamata && (x.Stato == Stato.Richiesta || x.Stato == Stato.DocumentoCaricato)).ToList();
            var s = aperti.LastOrDefault(x => x.Codice == V(f, "codiceServizio")) ?? aperti.LastOrDefault();
            if (s == null) return "error: nessuna richiesta di traduzione aperta";
            (s.Documento, s.NomeDocumento, s.Stato) = (documento, nome, Stato.DocumentoCaricato);
            return "OK";
        }

        string CheckNuovaTraduzione(NameValueCollection f)
        {
            var i = a.Interprete(V(f, "idInterprete"));
            var s = i == null ? null : a.servizi.FirstOrDefault(x => x.Stato == Stato.DocumentoCaricato
                && Lingue.Conosce(i, x.LinguaRichiesta) && Lingue.Conosce(i, x.LinguaTraduzione)
                && !a.offerte.Any(o => o.Codice == x.Codice && o.IdInterprete == i.Id));
            if (s == null) return "";
            a.offerte.Add(new Offerta { Codice = s.Codice, IdInterprete = i.Id, Creata = DateTime.Now });
            return "Nuova traduzione";
        }

        // The service last offered to this interpreter: a call (rung at the request) or a translation (notified).
        Servizio Offerto(Interprete i, bool chiamata) =>
            a.offerte.Where(o => o.IdInterprete == i.Id).Select(o => a.Servizio(o.Codice)).LastOrDefault(s => s.IsChiamata == chiamata);

        string GetRichiestaServizio(NameValueCollection f)
        {
            var i = a.Interprete(V(f, "idInterprete"));
            if (i == null) return "";
            bool chiamata = V(f, "action") == "chiamata";
            var s = Offerto(i, chiamata);
            if (s == null || (s.IdInterprete != 0 && s.IdInterprete != i.Id)) return "";
            if (chiamata)
            {
                if (s.Stato != Stato.Richiesta && s.Stato != Stato.InCorso) return "";
                var u = a.utenti.First(x => x.Id == s.IdUtente);
                return string.Join(",", u.LinguaMadre, s.LinguaRichiesta, s.RichiestaRegistrazione == "si" ? "si" : "no", s.Codice);
            }
            return s.Stato == Stato.Consegnata ? "" : string.Join(",", s.LinguaRichiesta, s.LinguaTraduzione, s.Codice);
        }

        string RichiestaUtente(NameValueCollection f)
        {
            var i = a.Interprete(V(f, "idInterprete"));
            if (i == null) return "error: interprete sconosciuto";
            string action = V(f, "action");
            if (action == "interpreteRisponde")
            {
                var s = Offerto(i, true);
                if (s == null) return "error: nessuna chiamata offerta a questo interprete";
                if (s.IdInterprete == i.Id) return s.Codice;
                if (s.IdInterprete != 0 || s.Stato != Stato.Richiesta) return "Collega interprete ha accettato di interpretare";
                (s.IdInterprete, s.Stato, s.Inizio) = (i.Id, Stato.InCorso, DateTime.Now);
                i.Risposte++;
                return s.Codice;
            }
            if (action == "interpreteAccettaTraduzione")
            {
                var s = Offerto(i, false);
                if (s == null) return "error: nessuna traduzione offerta a questo interprete";
                if (s.IdInterprete == i.Id) return "OK";
                if (s.IdInterprete != 0) return "Collega interprete ha accettato di tradurre il documento";
                (s.IdInterprete, s.Stato, s.Inizio) = (i.Id, Stato.Accettata, DateTime.Now);
                return "OK";
            }
            if (action == "interpreteInviaDocumentoTradotto")
            {
                var s = a.servizi.LastOrDefault(x => x.IdInterprete == i.Id && x.Stato == Stato.Accettata);
                if (s == null) return "Nessun documento tradotto da inviare";
                var documento = Base64(f["documento"]);
                if (documento == null || documento.Length == 0) return "error: documento non valido";
                (s.DocumentoTradotto, s.NomeDocumentoTradotto, s.Stato, s.Fine) = (documento, V(f, "nomeDocumento"), Stato.Consegnata, DateTime.Now);
                return "OK";
            }
            return "error: azione sconosciuta";
        }

        static DateTime? Istante(string testo) =>
            DateTime.TryParseExact(testo, new[] { "yyyy-MM-dd HH:mm:ss", "dd/MM/yyyy HH:mm:ss", "M/d/yyyy h:mm:ss tt" },
                CultureInfo.InvariantCulture, DateTimeStyles.None, out var t) ? t : null;

        string FineChiamataUtente(NameValueCollection f)
        {
            var u = a.utenti.FirstOrDefault(x => x.Id.ToString() == V(f, "idUtente"));
            if (u == null) return "error: utente sconosciuto";
            var s = a.servizi.LastOrDefault(x => x.IdUtente == u.Id && x.IsChiamata
                && (x.Stato == Stato.Richiesta || x.Stato == Stato.InCorso || x.Stato == Stato.Terminata));
            if (s == null) return string.Join(",", "00:00:00", Euro(0), Euro(u.Credito), "");
            DateTime fine = Istante(V(f, "fineCollegamento")) ?? DateTime.Now;
            DateTime inizio = Istante(V(f, "inizioCollegamento")) ?? s.Inizio ?? fine;
            var durata = fine > inizio ? TimeSpan.FromSeconds(Math.Floor((fine - inizio).TotalSeconds)) : TimeSpan.Zero;
            decimal tariffa = s.LinguaSettoriale == "" || s.LinguaSettoriale == "--" ? 0.83m : 0.95m;
            decimal costo = Math.Round((decimal)durata.TotalSeconds / 60 * tariffa, 2, MidpointRounding.AwayFromZero);
            u.Credito = Math.Max(0, u.Credito - costo);
            (s.Durata, s.Costo, s.Inizio, s.Fine, s.Stato) = ($"{(int)durata.TotalHours:00}:{durata:mm\\:ss}", costo, inizio, fine, Stato.Chiusa);
            return string.Join(",", s.Durata, Euro(costo), Euro(u.Credito), s.Codice);
        }

        string FineChiamataInterprete(NameValueCollection f)
        {
            var s = a.Servizio(V(f, "codiceServizio"));
            var i = a.Interprete(V(f, "idInterprete"));
            if (s != null && i != null && s.IdInterprete == i.Id && s.FineInterprete == null)
            {
                s.FineInterprete = DateTime.Now;
                i.Conferenze++;
            }
            return "OK";
        }

        string TerminaChiamata(NameValueCollection f)
        {
            var s = a.Servizio(V(f, "codiceServizio"));
            if (s != null && (s.Stato == Stato.Richiesta || s.Stato == Stato.InCorso)) s.Stato = Stato.Terminata;
            return "OK";
        }

        string UploadRegistrazione(NameValueCollection f)
        {
            var s = a.Servizio(V(f, "codiceServizio"));
            if (s == null || s.IdUtente.ToString() != V(f, "idUtente")) return "error: servizio sconosciuto";
            var audio = Base64(f["audio"]);
            if (audio == null || audio.Length == 0) return "error: registrazione non valida";
            s.Audio = audio;
            return "OK";
        }

        string Paypal(NameValueCollection f)
        {
            var u = a.Utente(f["numeroCarta"]);
            bool numero = decimal.TryParse((f["amount"] ?? "").Trim().Replace(',', '.'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal importo);
            string testo;
            if (u == null) testo = It(f, "Carta sconosciuta", "Unknown card");
            else if (!numero || importo <= 0) testo = It(f, "Importo non valido", "Invalid amount");
            else
            {
                importo = Math.Round(importo, 2);
                a.ricariche.Add(new Ricarica { NumeroCarta = u.NumeroCarta, Importo = importo, Data = DateTime.Now });
                testo = It(f, $"Ricarica di {Euro(importo)} € sulla carta {u.NumeroCarta}: in attesa del pagamento",
                    $"Top-up of {Euro(importo)} € on card {u.NumeroCarta}: awaiting payment");
            }
            return "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Parla per me</title></head><body><h1>Parla per me</h1><p>"
                + System.Net.WebUtility.HtmlEncode(testo) + "</p></body></html>";
        }
    }
}
