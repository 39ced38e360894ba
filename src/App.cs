using IxleTro.Globals;
using IxleTro.Views;
using Xamarin.Forms;

namespace IxleTro
{
    /// <summary>
    /// The app a platform starts: the fonts the pages read as resources, and a tab for each of the
    /// three screens.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            Resources.Add("BoldFont", Vars.GetFont("Bold"));
            Resources.Add("RegularFont", Vars.GetFont("Regular"));
            Resources.Add("LightFont", Vars.GetFont("Light"));

            MainPage = new TabbedPage
            {
                Children =
                {
                    new NavigationPage(new HomeView()) { Title = "Início" },
                    new NavigationPage(new DonativoView()) { Title = "Formulário" },
                    new NavigationPage(new DonativoWebview()) { Title = "Formulários" }
                }
            };
        }
    }
}
