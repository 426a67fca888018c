/*
 * Presents four vocational tests, each opened in an in-app browser page. The constructor loads the
 * saved user from user.json in the app data folder. Each command handler then uses that user's
 * Guid to ask RestApi for an access token scoped to one "apoio/..." path, builds a
 * "usuario/pagina?token=" URL on Settings.BaseUrl, and pushes a NavegadorPage modally onto the
 * Detail of the root flyout page. Any exception inside a handler ends in the same apology dialog,
 * whether it comes from the token call or from a root page that is not a FlyoutPage.
 */
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class TestesVocacionaisViewModel : BaseViewModel
    {
        /// <summary>
        /// Filled once in the constructor and never reassigned; all four handlers read its Guid.
        /// </summary>
        Usuario usuario = null;

        public Command AbrirPerfil { get; }
        public Command AbrirInventario { get; }
        public Command AbrirSondagem { get; }
        public Command AbrirRaciocinio { get; }

        public TestesVocacionaisViewModel()
        {
            Title = "Testes Vocacionais";
            AbrirPerfil = new Command(OnAbrirPerfilClicked);
            AbrirInventario = new Command(OnAbrirInventarioClicked);
            AbrirSondagem = new Command(OnAbrirSondagemClicked);
            AbrirRaciocinio = new Command(OnAbrirRaciocinioClicked);

            var path = Path.Combine(FileSystem.AppDataDirectory, "user.json");
            // Read synchronously while the view model is built and outside any try block, so
            // errors here are not turned into the dialog the handlers show.
            usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(path));
        }

        void OnAbrirPerfilClicked(object obj)
        {
            // Each handler passes its async work to DebounceDispatcher.Debounce, with 200 as the
            // second argument, instead of running it directly. The four handlers differ only in
            // the token path and the page title.
            DebounceDispatcher.Debounce(
                async () =>
            {
                try
                {
                    // The path argument selects which test the token opens.
                    string token = await RestApi.Service.GetAccessToken(usuario.Guid, "apoio/perfil");
                    // Trim('"') strips double-quote characters from both ends of the returned
                    // token before it goes into the query string, so "abc" becomes abc.
                    await ((Xamarin.Forms.FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(
                        new NavegadorPage("Perfil de Personalidade", Settings.BaseUrl + "usuario/pagina?token=" + token.Trim('"'))
                        );
                }
                catch (Exception)
                {
                    // Catches exceptions from the token request, the cast and the push alike, so
                    // the user sees one generic message whatever failed.
                    await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                }
            }, 200);
        }

        void OnAbrirInventarioClicked(object obj)
        {
            DebounceDispatcher.Debounce(
                async () =>
                {
                    try
                    {
                        string token = await RestApi.Service.GetAccessToken(usuario.Guid, "apoio/inventario");
                        await ((Xamarin.Forms.FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(
                            new NavegadorPage("Inventário de Interesses", Settings.BaseUrl + "usuario/pagina?token=" + token.Trim('"'))
                            );
                    }
                    catch (Exception)
                    {
                        await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                    }
                }, 200);
        }

        void OnAbrirSondagemClicked(object obj)
        {
            DebounceDispatcher.Debounce(
                async () =>
                {
                    try
                    {
                        string token = await RestApi.Service.GetAccessToken(usuario.Guid, "apoio/sondagem");
                        await ((Xamarin.Forms.FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(
                            new NavegadorPage("Sondagem de Aptidões", Settings.BaseUrl + "usuario/pagina?token=" + token.Trim('"'))
                            );
                    }
                    catch (Exception)
                    {
                        await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                    }
                }, 200);
        }

        void OnAbrirRaciocinioClicked(object obj)
        {
            DebounceDispatcher.Debounce(
                async () =>
                {
                    try
                    {
                        // Same flow as the other three handlers, for the "apoio/raciocinio" path.
                        string token = await RestApi.Service.GetAccessToken(usuario.Guid, "apoio/raciocinio");
                        await ((Xamarin.Forms.FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(
                            new NavegadorPage("Raciocinio Lógico", Settings.BaseUrl + "usuario/pagina?token=" + token.Trim('"'))
                            );
                    }
                    catch (Exception)
                    {
                        await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                    }
                }, 200);
        }
    }
}
