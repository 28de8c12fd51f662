// Stand-in for the app's PHP server: the in-memory store (users, interpreters, services, offers, top-ups,
// error reports). Every page runs under Sync, so what one call writes the next reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evbera.Server
{
    public sealed class Utente
    {
        public int Id { get; internal set; }
        public string NumeroCarta { get; internal set; }
        public string Password { get; internal set; }
        public string Email { get; internal set; }
        public string CodiceFiscale { get; internal set; }
        public string Nickname { get; internal set; }
        public string LinguaMadre { get; internal set; }
        public string DataNascita { get; internal set; }
        public string Sesso { get; internal set; }
        public string Prefisso { get; internal set; }
        public string Telefono { get; internal set; }
        public string Latitudine { get; internal set; }
        public string Longitudine { get; internal set; }
        public decimal Credito { get; internal set; }
    }

    public sealed class Interprete
    {
        public int Id { get; internal set; }
        public string Email { get; internal set; }
        public string Password { get; internal set; }
        public string CodiceFiscale { get; internal set; }
        public string Nome { get; internal set; }
        public string Cognome { get; internal set; }
        public string Nazione { get; internal set; }
        public string DataNascita { get; internal set; }
        public string Sesso { get; internal set; }
        public string Prefisso { get; internal set; }
        public string Telefono { get; internal set; }
        public string Indirizzo { get; internal set; }
        public string Residenza { get; internal set; }
        public string Iban { get; internal set; }
        public string GG1 { get; internal set; }
        public string GG2 { get; internal set; }
        public string HH1 { get; internal set; }
        public string HH2 { get; internal set; }
        public string LinguaMadre { get; internal set; }
        public string[] LingueInterpretate { get; internal set; }
        public string LinguaSettoriale { get; internal set; }
        public int Specializzazione { get; internal set; }
        public bool DocumentazioneRicevuta { get; internal set; }
        public string Latitudine { get; internal set; }
        public string Longitudine { get; internal set; }
        public DateTime? UltimaPosizione { get; internal set; }
        public decimal AccreditoTotale { get; internal set; }
        public decimal CreditoMaturato { get; internal set; }
        public decimal CreditoAccantonato { get; internal set; }
        public int Chiamate { get; internal set; }
        public int Risposte { get; internal set; }
        public int Conferenze { get; internal set; }

        public int NumLingue => LingueInterpretate.Count(l => l != "");
        public string TelefonoCompleto => "+" + Prefisso.TrimStart('+') + Telefono;
        internal IEnumerable<string> Lingue => LingueInterpretate.Append(LinguaMadre).Where(l => l != "");
    }

    public static class Stato
    {
        public const string Richiesta = "richiesta";
        public const string InCorso = "in corso";
        public const string Terminata = "terminata";
        public const string Chiusa = "chiusa";
        public const string DocumentoCaricato = "documento caricato";
        public const string Accettata = "accettata";
        public const string Consegnata = "consegnata";
    }

    public sealed class Servizio
    {
        public const string Traduzione = "Traduci per me";

        public string Codice { get; internal set; }
        public int IdUtente { get; internal set; }
        public string TipoServizio { get; internal set; }
        public string LinguaRichiesta { get; internal set; }
        public string LinguaTraduzione { get; internal set; }
        public string LinguaSettoriale { get; internal set; }
        public string GenereInterprete { get; internal set; }
        public string RichiestaRegistrazione { get; internal set; }
        public string TelefonoUtente { get; internal set; }
        public string Stato { get; internal set; }
        public int IdInterprete { get; internal set; }
        public DateTime Creato { get; internal set; }
        public DateTime? Inizio { get; internal set; }
        public DateTime? Fine { get; internal set; }
        public DateTime? FineInterprete { get; internal set; }
        public string Durata { get; internal set; }
        public decimal Costo { get; internal set; }
        public byte[] Documento { get; internal set; }
        public string NomeDocumento { get; internal set; }
        public byte[] DocumentoTradotto { get; internal set; }
        public string NomeDocumentoTradotto { get; internal set; }
        public byte[] Audio { get; internal set; }

        public bool IsChiamata => TipoServizio != Traduzione;
    }

    public sealed class Offerta
    {
        public string Codice { get; internal set; }
        public int IdInterprete { get; internal set; }
        public DateTime Creata { get; internal set; }
    }

    public sealed class Ricarica
    {
        public string NumeroCarta { get; internal set; }
        public decimal Importo { get; internal set; }
        public bool Pagata { get; internal set; }
        public DateTime Data { get; internal set; }
    }

    public sealed class Archivio
    {
        internal readonly object Sync = new object();
        internal readonly List<Utente> utenti = new List<Utente>();
        internal readonly List<Interprete> interpreti = new List<Interprete>();
        internal readonly List<Servizio> servizi = new List<Servizio>();
        internal readonly List<Offerta> offerte = new List<Offerta>();
        internal readonly List<Ricarica> ricariche = new List<Ricarica>();
        internal readonly List<string> errori = new List<string>();
        internal readonly List<string> segnalazioni = new List<string>();
        readonly Random caso = new Random();

        public IReadOnlyList<Utente> Utenti => Copia(utenti);
        public IReadOnlyList<Interprete> Interpreti => Copia(interpreti);
        public IReadOnlyList<Servizio> Servizi => Copia(servizi);
        public IReadOnlyList<Offerta> Offerte => Copia(offerte);
        public IReadOnlyList<Ricarica> Ricariche => Copia(ricariche);
        public IReadOnlyList<string> Errori => Copia(errori);
        public IReadOnlyList<string> Segnalazioni => Copia(segnalazioni);

        // What the payment service would confirm: the card's unpaid top-ups become paid and their sum is credited.
        public decimal ConfermaPagamento(string numeroCarta)
        {
            lock (Sync)
            {
                var u = Utente(numeroCarta);
                if (u == null) return 0;
                decimal somma = 0;
                foreach (var r in ricariche.Where(r => r.NumeroCarta == u.NumeroCarta && !r.Pagata))
                {
                    r.Pagata = true;
                    somma += r.Importo;
                }
                u.Credito += somma;
                return somma;
            }
        }

        public bool SegnaDocumentazioneRicevuta(int idInterprete)
        {
            lock (Sync)
            {
                var i = interpreti.FirstOrDefault(x => x.Id == idInterprete);
                if (i != null) i.DocumentazioneRicevuta = true;
                return i != null;
            }
        }

        List<T> Copia<T>(List<T> lista)
        {
            lock (Sync) return lista.ToList();
        }

        internal Utente Utente(string numeroCarta) =>
            utenti.FirstOrDefault(u => u.NumeroCarta == (numeroCarta ?? "").Trim().ToUpperInvariant());

        internal Utente Utente(string id, string numeroCarta) =>
            utenti.FirstOrDefault(u => u.Id.ToString() == id) ?? Utente(numeroCarta);

        internal Interprete Interprete(string id) => interpreti.FirstOrDefault(i => i.Id.ToString() == id);

        internal Servizio Servizio(string codice) => servizi.FirstOrDefault(s => s.Codice == codice);

        internal string NuovoCodice()
        {
            const string segni = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            while (true)
            {
                var c = new string(Enumerable.Range(0, 8).Select(_ => segni[caso.Next(segni.Length)]).ToArray());
                if (!utenti.Any(u => u.NumeroCarta == c) && Servizio(c) == null) return c;
            }
        }
    }
}
