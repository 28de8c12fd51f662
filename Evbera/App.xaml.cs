/*
 * Picks the first page at launch from a page name stored under the settings key page. Each of four
 * known names opens its page once and resets the key to MainPage, so the next launch opens
 * MainPage. Any other value, including the empty default, opens MainPage directly.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Settings;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
		public App()
		{
			InitializeComponent();

			// For example, a stored FineChiamataPage turns the key into MainPage and shows
			// FineChiamataPage.
			String startPage = CrossSettings.Current.GetValueOrDefault("page", "", null);
			if (startPage.Equals("RichiestaUtentePage")) {
				CrossSettings.Current.AddOrUpdateValue("page", "MainPage", null);
				MainPage = new RichiestaUtentePage();
			}
			else {
				if (startPage.Equals("ServizioRichiestoPage"))
				{
					CrossSettings.Current.AddOrUpdateValue("page", "MainPage", null);
					MainPage = new ServizioRichiestoPage();
				}
				else {
					if (startPage.Equals("FineChiamataPage"))
					{
						CrossSettings.Current.AddOrUpdateValue("page", "MainPage", null);
						MainPage = new FineChiamataPage();
					}
					else {
						if (startPage.Equals("TraduzioneDocumentoUtentePage"))
						{
							CrossSettings.Current.AddOrUpdateValue("page", "MainPage", null);
							MainPage = new TraduzioneDocumentoUtentePage();
						}
						else
						{
							MainPage = new MainPage();
						}
					}
				}
			}


		}

        protected override void OnStart ()
        {
        }

        protected override void OnSleep ()
        {
        }

        protected override void OnResume ()
        {
        }
    }
}
