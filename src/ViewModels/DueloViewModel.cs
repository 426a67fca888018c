/*
 * Backs a page with a "learn more" panel. Appearing loads bundled HTML into HtmlSaibaMais, and
 * SaibaMaisCommand shows the panel.
 */
using System.Windows.Input;
using HoraDoEnem.Extensions;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class DueloViewModel : BaseViewModel
    {
        public ICommand SaibaMaisCommand { get; }
        public ICommand PageAppearingCommand { get; }

        private bool exibirSaibaMais;
        public bool ExibirSaibaMais
        {
            get { return exibirSaibaMais; }
            set { SetProperty(ref exibirSaibaMais, value); }
        }

        private HtmlWebViewSource htmlSaibaMais;
        public HtmlWebViewSource HtmlSaibaMais
        {
            get { return htmlSaibaMais; }
            set { SetProperty(ref htmlSaibaMais, value); }
        }

        public DueloViewModel()
        {
            Title = "Duelo Enem";
            SaibaMaisCommand = new Command(OnSaibaMaisCommand);
            PageAppearingCommand = new Command(OnPageAppearingCommand);
        }

        /// <summary>
        /// Only sets the flag to true. Nothing in this class sets it back to false.
        /// </summary>
        private void OnSaibaMaisCommand(object obj)
        {
            ExibirSaibaMais = true;
        }

        /// <summary>
        /// Rebuilds the HTML source on every appearance, with no wait overlay.
        /// </summary>
        private async void OnPageAppearingCommand(object obj)
        {
            HtmlSaibaMais = new HtmlWebViewSource
            {
                Html = "".FromResource("Html/duelo-enem.html")
            };
        }
    }
}
