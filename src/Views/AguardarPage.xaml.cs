/*
 * Manages one shared waiting popup. Show creates or reuses it, updates its message and pushes it
 * only when it is not already on the popup stack. Hide removes it only when it is there.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AguardarPage {
		
        /// <summary>
        /// Show creates this on its first call and keeps it, since Hide never clears it.
        /// </summary>
        private static AguardarPage _instancia;

		
        public AguardarPage(string Texto = "Aguarde um momento") {
            InitializeComponent();
            this.Texto.Text = Texto;
        }

        /// <summary>
        /// Returning true swallows the back button, so the user cannot dismiss the popup that way.
        /// </summary>
        protected override bool OnBackButtonPressed() {
            return true;
        }

        public static async Task Show(string Texto = "Aguarde um momento") {
            if (_instancia == null) {
                _instancia = new AguardarPage(Texto);
            } else {
                _instancia.Texto.Text = Texto;
            }

            // Repeated Show calls update the text but never push the same page twice.
            if (!PopupNavigation.Instance.PopupStack.Any(c => c == _instancia)) {
                await PopupNavigation.Instance.PushAsync(_instancia);
            }
        }

        public static async Task Hide() {
            if (_instancia != null) {
                if (PopupNavigation.Instance.PopupStack.Any(c => c == _instancia)) {
                    await PopupNavigation.Instance.RemovePageAsync(_instancia);
                }
            }
        }
    }
}
