/*
 * Shows a black-masked overlay from the HUD service while the web view navigates, and dismisses it
 * once navigation completes.
 */
using IxleTro.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IxleTro.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DonativoWebview : ContentPage
    {
        /// <summary>
        /// Resolved once, when the page instance is created.
        /// </summary>
        IHudService hud = DependencyService.Get<IHudService>();

        public DonativoWebview()
        {
            Title = "Formulários";
            InitializeComponent();
        }

        void WebviewNavigating(object sender, WebNavigatingEventArgs e)
        {
            // Shows an empty message, so only the mask is visible until WebviewNavigated dismisses
            // it.
            hud.Show("", MaskType.Black);
        }


        void WebviewNavigated(object sender, WebNavigatedEventArgs e)
        {
            hud.Dismiss();
        }
    }
}
