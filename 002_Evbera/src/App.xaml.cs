using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Evbera
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// Sets the start page directly rather than inside a NavigationPage, so every later screen
        /// change replaces MainPage.
        /// </summary>
        public App ()
        {
            InitializeComponent();

            MainPage = new AccediPage();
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
