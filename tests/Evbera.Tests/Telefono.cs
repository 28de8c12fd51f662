// The phone the tests use: the app on the Android stand-in, with the server started in-process.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Evbera.Droid;
using Evbera.Server;
using Plugin.Permissions;
using Plugin.Settings;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Evbera.Tests
{
    static class Telefono
    {
        public static readonly EvberaServer Server;
        public const string ErroreDelServer = "Errore del server. Ci scusiamo per il disagio, il server sarà ripristinato al più presto";
        static readonly HttpClient http = new HttpClient();

        static Telefono()
        {
            Environment.SetEnvironmentVariable("EVBERA_SETTINGS", Path.Combine(Path.GetTempPath(), "evbera-test-" + Environment.ProcessId + ".txt"));
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("it-IT");
            Server = new EvberaServer();
            Server.Start();
            Utils.url = Server.Url;
        }

        public static Looper Loop => Looper.MainLooper;

        public static Archivio Archivio => Server.Archivio;

        public static Page Schermata => Loop.Invoke(() => Application.Current?.MainPage);

        public static PopupPage Popup => Loop.Invoke(() => PopupNavigation.Instance.PopupStack.LastOrDefault());

        /// <summary>A phone just switched on, with the settings a user would have, and the app started from the launcher.</summary>
        public static void Avvia(params (string chiave, object valore)[] impostazioni)
        {
            Spegni();
            Loop.Invoke(() =>
            {
                foreach (var (chiave, valore) in impostazioni)
                    if (valore is bool flag) CrossSettings.Current.AddOrUpdateValue(chiave, flag);
                    else CrossSettings.Current.AddOrUpdateValue(chiave, (string)valore);
                AndroidHost.StartActivity(new Intent(AndroidHost.Context, typeof(MainActivity)));
            });
            Attendi(() => Application.Current?.MainPage != null && !(Application.Current.MainPage is MainPage));
        }

        /// <summary>Switches the phone off: services stopped, work dropped, settings and popups gone.</summary>
        public static void Spegni()
        {
            Loop.Invoke(() =>
            {
                AndroidHost.Reset();
                Loop.Clear();
                while (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync();
                CrossSettings.Current.Clear();
                Forms.Alerts.Clear();
                Application.Current = null;
            });
            Environment.SetEnvironmentVariable("EVBERA_FILE", null);
            Environment.SetEnvironmentVariable("EVBERA_GPS", null);
            Ripara();
        }

        /// <summary>From now on the network drops the replies of the page midway.</summary>
        public static void Guasta(string pagina) => Server.Guasti[pagina] = 0;

        /// <summary>The requests to the page dropped so far.</summary>
        public static int Caduti(string pagina) => Server.Guasti.TryGetValue(pagina, out int n) ? n : 0;

        public static void Ripara() => Server.Guasti.Clear();

        public static T Mostra<T>() where T : Page, new() => Loop.Invoke(() =>
        {
            var page = new T();
            Application.Current.MainPage = page;
            return page;
        });

        /// <summary>A named view of a page or popup (its field).</summary>
        public static T Vista<T>(object pagina, string nome)
            => (T)pagina.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(pagina);

        public static void Scrivi(object pagina, string nome, string testo) => Loop.Invoke(() => Vista<Entry>(pagina, nome).Text = testo);

        public static void Scegli(object pagina, string nome, string voce) => Loop.Invoke(() => Vista<Picker>(pagina, nome).SelectedItem = voce);

        /// <summary>A tap on a view, as the user's finger gives it.</summary>
        public static void Tocca(View vista) => Loop.Invoke(() =>
        {
            if (vista is Button button) button.SendClicked();
            foreach (var tap in vista.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(vista);
        });

        /// <summary>A tap on a named view, or on the view whose tap runs the handler of that name.</summary>
        public static void Tocca(object pagina, string nome)
        {
            var campo = pagina.GetType().GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            Tocca(campo != null ? (View)campo.GetValue(pagina) : Trova<View>((Element)pagina, vista => vista.GestureRecognizers.OfType<TapGestureRecognizer>().Any(tap =>
                ((Delegate)typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tap))
                    ?.GetInvocationList().Any(d => d.Method.Name == nome) == true)));
        }

        public static string Testo(object pagina, string nome) => Loop.Invoke(() => Vista<Label>(pagina, nome).Text);

        public static string Impostazione(string chiave) => Loop.Invoke(() => CrossSettings.Current.GetValueOrDefault(chiave, ""));

        /// <summary>Waits for what the phone shows next (a reply of the server comes back on the loop).</summary>
        public static void Attendi(Func<bool> condizione) => Assert.True(Loop.WaitUntil(condizione, TimeSpan.FromSeconds(20)));

        /// <summary>A form posted to the server as the app posts it (a test's setup, or what another phone did).</summary>
        public static string Posta(string pagina, params (string, string)[] campi) => http.PostAsync(Server.Url + pagina,
            new FormUrlEncodedContent(campi.Select(c => new KeyValuePair<string, string>(c.Item1, c.Item2)))).Result.Content.ReadAsStringAsync().Result;

        public static string NuovaEmail() => Guid.NewGuid().ToString("N") + "@example.org";

        static int Concessi() => new[]
        {
            CrossPermissions.Current.CheckPermissionStatusAsync<PhonePermission>().Result,
            CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>().Result,
            CrossPermissions.Current.CheckPermissionStatusAsync<StoragePermission>().Result,
            CrossPermissions.Current.CheckPermissionStatusAsync<MicrophonePermission>().Result,
        }.Count(s => s == Plugin.Permissions.Abstractions.PermissionStatus.Granted);

        /// <summary>Taps as a user does: again after each permission the phone asked for and was allowed.</summary>
        public static void ToccaConPermessi(View vista)
        {
            int prima;
            do
            {
                prima = Concessi();
                Tocca(vista);
            } while (Concessi() > prima);
        }

        /// <summary>The first view under the root that meets the condition (for views the XAML leaves unnamed).</summary>
        public static T Trova<T>(Element radice, Func<T, bool> condizione) where T : Element => Loop.Invoke(() => Cerca(radice, condizione));

        static T Cerca<T>(Element e, Func<T, bool> condizione) where T : Element
        {
            if (e is T t && condizione(t)) return t;
            foreach (var figlio in ((IElementController)e).LogicalChildren)
                if (Cerca(figlio, condizione) is T trovato) return trovato;
            return null;
        }

        /// <summary>The message shown, read and closed as a user does.</summary>
        public static string Messaggio()
        {
            var testo = AttendiMessaggio();
            Tocca(Popup, "imgClosePopup");
            return testo;
        }

        /// <summary>Waits for the message popup and returns its text.</summary>
        public static string AttendiMessaggio()
        {
            Attendi(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is MessaggiPopupPage page && page.GetLblMessaggio.IsVisible);
            return Loop.Invoke(() => ((MessaggiPopupPage)PopupNavigation.Instance.PopupStack.Last()).GetLblMessaggio.Text);
        }
    }
}
