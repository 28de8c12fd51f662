/*
 * Tests start-up and the CCheck control. The first test records each screen shown through
 * AndroidHost.ScreenShown. The second shows that a saved page setting opens that page and is reset
 * to MainPage. The third builds a CCheck and taps its frame.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Obnoro.CCheck;
using Xamarin.Forms;
using Xunit;
using static Evbera.Tests.Telefono;

namespace Evbera.Tests
{
    public class AvvioTests
    {
        [Fact]
        public void LaPartenzaMostraLaSchermataInizialePoiAccediIscrivitiConLaPrivacy()
        {
            var schermate = new List<string>();
            Action<object> mostrata = page => schermate.Add(page.GetType().Name);
            AndroidHost.ScreenShown += mostrata;
            try
            {
                Avvia();
            }
            finally
            {
                // Removing the handler in finally keeps later starts from adding to this list,
                // even when Avvia throws.
                AndroidHost.ScreenShown -= mostrata;
            }

            Assert.Equal(new[] { "MainPage", "AccediIscrivitiPage" }, schermate);
            Attendi(() => Popup is MessaggiPopupPage popup && popup.GetBtnAccetto.IsVisible);
        }

        [Fact]
        public void LaPaginaSalvataDalTelefonoSiApreEPoiSiAzzera()
        {
            Avvia(("page", "ServizioRichiestoPage"));

            Assert.IsType<ServizioRichiestoPage>(Schermata);
            // After opening the saved page, the setting reads MainPage, so the saved page is not
            // kept for the next start.
            Assert.Equal("MainPage", Impostazione("page"));
        }

        [Fact]
        public void UnToccoSulCCheckNeInverteLoStato()
        {
            Avvia(("page", "ServizioRichiestoPage"));
            // The CCheck is built inside Loop.Invoke unchecked; its Content is a Frame holding a
            // StackLayout whose first child is the tick Label.
            var check = Loop.Invoke(() => new CCheck { Checked = false });
            Loop.AdvanceTime(TimeSpan.Zero);

            var riquadro = (Frame)check.Content;
            // The default colours: a white box, filled and ticked in blue.
            var riempimento = (StackLayout)riquadro.Content;
            Assert.Equal((Color.White, Color.Blue, Color.Blue), Loop.Invoke(() => (riquadro.BackgroundColor, riempimento.BackgroundColor, ((Label)riempimento.Children[0]).TextColor)));
            // Tapping the frame flips Checked from false to true.
            Tocca(riquadro);
            Loop.AdvanceTime(TimeSpan.Zero);

            Assert.True(Loop.Invoke(() => check.Checked));
        }
    }
}
