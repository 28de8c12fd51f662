// The phone the tests use: the app on the Android stand-in, with the server started in-process.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using Evbera.Droid;
using Evbera.Server;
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
        }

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
            Tocca(campo != null ? (View)campo.GetValue(pagina) : Loop.Invoke(() => ConGestore((Element)pagina, nome)));
        }

        static View ConGestore(Element elemento, string gestore)
        {
            if (elemento is View vista && vista.GestureRecognizers.OfType<TapGestureRecognizer>().Any(tap =>
                ((Delegate)typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tap))
                    ?.GetInvocationList().Any(d => d.Method.Name == gestore) == true))
                return vista;
            return ((IElementController)elemento).LogicalChildren.Select(figlio => ConGestore(figlio, gestore)).FirstOrDefault(v => v != null);
        }

        public static string Testo(object pagina, string nome) => Loop.Invoke(() => Vista<Label>(pagina, nome).Text);

        public static string Impostazione(string chiave) => Loop.Invoke(() => CrossSettings.Current.GetValueOrDefault(chiave, ""));

        /// <summary>Waits for what the phone shows next (a reply of the server comes back on the loop).</summary>
        public static void Attendi(Func<bool> condizione) => Assert.True(Loop.WaitUntil(condizione, TimeSpan.FromSeconds(20)));

        /// <summary>Waits for the message popup and returns its text.</summary>
        public static string AttendiMessaggio()
        {
            Attendi(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is MessaggiPopupPage page && page.GetLblMessaggio.IsVisible);
            return Loop.Invoke(() => ((MessaggiPopupPage)PopupNavigation.Instance.PopupStack.Last()).GetLblMessaggio.Text);
        }
    }
}
