/*
 * Waiting page whose label shows a message passed by the caller, or a default message when none is
 * given.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AguardarNavegadorPage {
		
        public AguardarNavegadorPage(string Texto = "Aguarde um momento") {
            InitializeComponent();
            // The parameter has the same name as the XAML label, so this. is needed to reach the
            // label.
            this.Texto.Text = Texto;
        }
    }
}
