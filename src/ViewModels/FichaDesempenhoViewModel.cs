/*
 * Shows the performance sheet as a web page. On appearing it requests an access token for
 * "guia/ficha" and sets Url to the token page. The navigating and navigated commands show and hide
 * the wait overlay around each web load.
 */
using System;
using System.Windows.Input;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.IO;

namespace HoraDoEnem.ViewModels
{
    public class FichaDesempenhoViewModel : BaseViewModel
    {
        private string url;
        public string Url
        {
            get { return url; }
            set { SetProperty(ref url, value); }
        }

        public ICommand NavigatingCommand { get; }
        public ICommand NavigatedCommand { get; }
        public ICommand PageAppearingCommand { get; }

        public FichaDesempenhoViewModel()
        {
            Title = "Ficha de Desempenho";
            NavigatingCommand = new Command(OnNavigatingCommand);
            NavigatedCommand = new Command(OnNavigatedCommand);
            PageAppearingCommand = new Command(OnPageAppearingCommand);
        }

        /// <summary>
        /// Each navigation start shows the overlay, and the matching navigated event hides it
        /// again, so the two commands are expected to fire in pairs.
        /// </summary>
        private async void OnNavigatingCommand(object obj)
        {
            await AguardarPage.Show("Aguarde um momento");
        }

        private async void OnNavigatedCommand(object obj)
        {
            await AguardarPage.Hide();
        }

        /// <summary>
        /// A failed token request hides the overlay, leaves Url unset and shows a message.
        /// </summary>
        private async void OnPageAppearingCommand(object obj)
        {
            await AguardarPage.Show("Aguarde um momento");
            var arquivo = Path.Combine(FileSystem.AppDataDirectory, "user.json");
            // The user file is read outside the try block, so a missing user.json is not handled
            // by the catch below.
            var usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(arquivo));
            try
            {
                var token = await RestApi.Service.GetAccessToken(usuario.Guid, "guia/ficha");
                // The overlay is hidden before Url is set. Showing it during the page load is left
                // to NavigatingCommand.
                await AguardarPage.Hide();
                // Double quotes are trimmed from the token before it goes into the query string.
                Url = Settings.BaseUrl + "usuario/pagina?token=" + token.Trim('"');
            }
            catch (Exception)
            {
                await AguardarPage.Hide();
                await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
            }
        }
    }
}
