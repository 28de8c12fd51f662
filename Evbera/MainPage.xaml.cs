/*
 * Shows the app name in the device's language, then waits three seconds after the page appears and
 * replaces the whole application page with AccediIscrivitiPage.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using System.Runtime;
using System.Threading.Tasks;
using Plugin.Settings;

using Xamarin.Forms.Xaml;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Two-letter ISO 639-1 code of the current culture, read once in the constructor and used
        /// only there.
        /// </summary>
        String linguaDevice;

        public MainPage()
        {
            // Must run first, since it creates lblAppName from the XAML before the checks below
            // set its text.
            InitializeComponent();

            //ritorna l'attuale impostazione di lingua del dispositivo (nel formato codice ISO 639-1)
            linguaDevice = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

            if (linguaDevice.Equals("es"))
            {
                lblAppName.Text = "Habla por mi";
            }

            else if (linguaDevice.Equals("fr"))
            {
                lblAppName.Text = "Parle pour moi";
            }

            else if (linguaDevice.Equals("pt"))
            {
                lblAppName.Text = "Falar para mim";
            }

            else if (linguaDevice.Equals("ru"))
            {
                lblAppName.Text = "Говори за меня";
            }

            else if (linguaDevice.Equals("de"))
            {
                lblAppName.Text = "Sprich für mich";
            }

            else if (linguaDevice.Equals("ar"))
            {
                lblAppName.Text = "تكلم معي";
            }

            else if (linguaDevice.Equals("zh"))
            {
                lblAppName.Text = "替我说话";
            }

            else if (linguaDevice.Equals("da"))
            {
                lblAppName.Text = "Tal for mig";
            }

            else if (linguaDevice.Equals("ro"))
            {
                lblAppName.Text = "Vorbește pentru mine";
            }

            else if (!linguaDevice.Equals("it"))
            {
                // Any language not listed above lands here and gets English; for Italian this
                // branch is skipped, so the label keeps the text set in the XAML.
                lblAppName.Text = "Speak for me";
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // The await frees the UI thread, so the page stays drawn during the pause.
            await Task.Delay(3000);

            // Setting MainPage swaps out the root page, so there is no back navigation to this
            // page.
            Application.Current.MainPage = new AccediIscrivitiPage();
        }
    }
}
