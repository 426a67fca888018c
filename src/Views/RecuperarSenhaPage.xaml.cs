/*
 * Popup page bound to a new view model that ignores the hardware back button, so pressing it
 * leaves the popup open.
 */
using HoraDoEnem.ViewModels;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecuperarSenhaPage : PopupPage
    {
        public RecuperarSenhaPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, so no state carries over between
            // openings.
            this.BindingContext = new RecuperarSenhaViewModel();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the default dismissal never runs.
            return true;
        }
    }
}
