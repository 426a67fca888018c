/*
 * Four commands each open a support section in an in-app browser. After a debounce, a handler asks
 * the API for an access token for a fixed section path using the user's Guid. It then pushes a
 * modal NavegadorPage to BaseUrl plus "usuario/pagina?token=" and the token. The handlers differ
 * only in the section path and page title. Any failure in the token request or the navigation
 * shows one message dialog instead.
 */
using System;
using System.IO;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class DicasViewModel : BaseViewModel
    {
        public Command AbrirDicas { get; }
        public Command AbrirInformacoes { get; }
        public Command AbrirMatrizes { get; }
        public Command AbrirSites { get; }

        /// <summary>
        /// Read once in the constructor. Later changes to user.json are not seen by this instance.
        /// </summary>
        private Usuario usuario;

        public DicasViewModel()
        {
            Title = "Dicas & Atalhos";
            AbrirDicas = new Command(OnAbrirDicasClicked);
            AbrirInformacoes = new Command(OnAbrirInformacoesClicked);
            AbrirMatrizes = new Command(OnAbrirMatrizesClicked);
            AbrirSites = new Command(OnAbrirSitesClicked);

            var arquivo = Path.Combine(FileSystem.AppDataDirectory, "user.json");
            // File.ReadAllText throws when user.json is missing, so the view model cannot be
            // constructed before that file exists.
            usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(arquivo));
        }

        private void OnAbrirDicasClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                try
                {
                    // The returned text has double quotes trimmed from both ends before it is
                    // appended to the query string.
                    var url = await RestApi.Service.GetAccessToken(usuario.Guid, "apoio/dicas");

                    await ((FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(new NavegadorPage("Dicas", Settings.BaseUrl + "usuario/pagina?token=" + url.Trim('"')));
                }
                catch(Exception ex)
                {
                    await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                }
            }, 200);
        }

        /// <summary>
        /// Same flow as the tips handler, for the "apoio/informacoes" section.
        /// </summary>
        private void OnAbrirInformacoesClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                try
                {
                    var url = await RestApi.Service.GetAccessToken(usuario.Guid, "apoio/informacoes");

                    await ((FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(new NavegadorPage("Informações", Settings.BaseUrl + "usuario/pagina?token=" + url.Trim('"')));
                }
                catch (Exception)
                {
                    await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                }
            }, 200);
        }

        /// <summary>
        /// Same flow, for the "apoio/matrizes" section.
        /// </summary>
        private void OnAbrirMatrizesClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                try
                {
                    var url = await RestApi.Service.GetAccessToken(usuario.Guid, "apoio/matrizes");

                    await ((FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(new NavegadorPage("Matrizes do ENEM", Settings.BaseUrl + "usuario/pagina?token=" + url.Trim('"')));
                }
                catch (Exception ex)
                {
                    await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                }
            }, 200);
        }

        /// <summary>
        /// Same flow, for the "apoio/sites" section.
        /// </summary>
        private void OnAbrirSitesClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                try
                {
                    var url = await RestApi.Service.GetAccessToken(usuario.Guid, "apoio/sites");

                    await ((FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(new NavegadorPage("Site Úteis", Settings.BaseUrl + "usuario/pagina?token=" + url.Trim('"')));
                }
                catch (Exception ex)
                {
                    await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                }
            }, 200);
        }
    }
}
