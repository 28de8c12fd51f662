// Stand-in for the app's PHP server: an HttpListener on http://localhost:<port>/ that hands each <name>.php
// request (query string and url-encoded body, UTF-8) to its page and answers 200 with the page's text.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace Evbera.Server
{
    public sealed class EvberaServer : IDisposable
    {
        // The number that rings users and interpreters (the client's Utils.phoneNumberTwilio).
        public const string TelefonoServizi = "+390000000000";

        readonly Dictionary<string, Func<NameValueCollection, string>> pagine;
        HttpListener listener;
        Task ciclo;

        public EvberaServer(int port = 0)
        {
            var caso = new Random();
            for (int tentativo = 1; ; tentativo++)
            {
                int p = port != 0 ? port : caso.Next(20000, 60000);
                listener = new HttpListener();
                listener.Prefixes.Add($"http://localhost:{p}/");
                try
                {
                    listener.Start();
                    Url = $"http://localhost:{p}/";
                    break;
                }
                catch (HttpListenerException) when (port == 0 && tentativo < 100)
                {
                    listener.Close();
                }
            }
            Archivio = new Archivio();
            pagine = new Pagine(Archivio, Url).Tutte();
        }

        public string Url { get; }

        public Archivio Archivio { get; }

        /// <summary>Every request a page has answered, in order, with its fields: the server's access log.</summary>
        public ConcurrentQueue<(string Pagina, NameValueCollection Campi)> Registro { get; } = new ConcurrentQueue<(string, NameValueCollection)>();

        /// <summary>Pages whose replies drop midway, as when the network fails mid-request, with the number
        /// dropped so far (a test's own call sets them).</summary>
        public ConcurrentDictionary<string, int> Guasti { get; } = new ConcurrentDictionary<string, int>();

        public void Start()
        {
            if (!listener.IsListening) listener.Start();
            if (ciclo == null || ciclo.IsCompleted) ciclo = Ascolta();
        }

        /// <summary>Stops listening and waits for the loop to end, so that Start listens again at once.</summary>
        public void Stop()
        {
            if (listener.IsListening) listener.Stop();
            ciclo?.Wait();
        }

        public void Dispose()
        {
            Stop();
            listener.Close();
        }

        async Task Ascolta()
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = await listener.GetContextAsync(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                _ = Task.Run(() => Rispondi(c));
            }
        }

        void Rispondi(HttpListenerContext c)
        {
            try
            {
                string nome = c.Request.Url.AbsolutePath.TrimStart('/');
                if (Guasti.TryGetValue(nome, out int caduti))
                {
                    Guasti.TryUpdate(nome, caduti + 1, caduti);
                    // The headers promise a body that never comes: the client sees the connection drop.
                    c.Response.ContentLength64 = 1;
                    c.Response.OutputStream.Flush();
                    c.Response.Abort();
                    return;
                }
                string testo = "";
                c.Response.StatusCode = 200;
                if (pagine.TryGetValue(nome, out var pagina))
                {
                    var campi = HttpUtility.ParseQueryString(c.Request.Url.Query);
                    if (c.Request.HasEntityBody)
                        using (var r = new StreamReader(c.Request.InputStream, new UTF8Encoding(false)))
                            campi.Add(HttpUtility.ParseQueryString(r.ReadToEnd()));
                    try
                    {
                        lock (Archivio.Sync) testo = pagina(campi);
                    }
                    catch (Exception e)
                    {
                        testo = "error: " + e.Message;
                    }
                    Registro.Enqueue((nome, campi));
                }
                else c.Response.StatusCode = 404;
                var corpo = new UTF8Encoding(false).GetBytes(testo);
                c.Response.ContentType = (nome == "paypal.php" ? "text/html" : "text/plain") + "; charset=utf-8";
                c.Response.ContentLength64 = corpo.Length;
                if (c.Request.HttpMethod != "HEAD") c.Response.OutputStream.Write(corpo, 0, corpo.Length);
                c.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
            }
        }
    }
}
