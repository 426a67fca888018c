/*
 * Loads the privacy policy HTML from the remote service when the page appears, and falls back to a
 * bundled resource file if the request throws. The result is wrapped in an HtmlWebViewSource for
 * the view.
 */
using System;
using System.Windows.Input;
using HoraDoEnem.Extensions;
using HoraDoEnem.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class PoliticaPrivacidadeViewModel : BaseViewModel
    {
        HtmlWebViewSource html;
        public HtmlWebViewSource Html {
            get => html;
            set => SetProperty(ref html, value);
        }

        public ICommand PageAppearingCommand { get; }

        public PoliticaPrivacidadeViewModel()
        {
            Title = "Política de Privacidade";

            PageAppearingCommand = new Command(OnPageAppearingCommand);
        }

        async void OnPageAppearingCommand(object obj)
        {
            await AguardarPage.Show("Aguarde um momento");

            string html = string.Empty;
            
            try {
                html = await RestApi.Service.PrivacyPolicy();
            } catch {
                // The bundled copy is read through the FromResource extension, using its resource
                // path.
                html = String.Empty.FromResource("Html/politica-privacidade.html");
            }

            Html = new HtmlWebViewSource() { Html = html };

            await AguardarPage.Hide();
        }
    }
}
