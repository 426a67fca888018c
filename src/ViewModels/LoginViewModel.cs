/*
 * Backs the login screen. It holds the entered login and password with a separate error message
 * for each field, and validates both when the login command runs. A valid form sends the
 * credentials to the remote service. On success it writes the returned user to user.json in the
 * app data directory, sends the push-notification token, fetches sponsor data into sponsor.json,
 * and then replaces the application's main page. Editing a field clears that field's error. The
 * password visibility flag drives the icon property through a change notification. Other commands
 * open the password recovery popup and an external information page in the browser.
 */
using System;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Refit;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Setting this also raises a change for IconeSenha. That property is computed from this
        /// one and has no setter of its own to notify bindings.
        /// </summary>
        public bool OcultarSenha {
            get => ocultarSenha;
            set {
                SetProperty(ref ocultarSenha, value);
                OnPropertyChanged(nameof(IconeSenha));
            }
        }

        /// <summary>
        /// Picks one of two glyph strings depending on whether the password is hidden. It starts in
        /// the hidden state because the backing field defaults to true.
        /// </summary>
        public String IconeSenha => OcultarSenha ? "\uf06e" : "\uf070";

        public String ErroLogin {
            get => erroLogin;
            set => SetProperty(ref erroLogin, value);
        }

        public String ErroSenha {
            get => erroSenha;
            set => SetProperty(ref erroSenha, value);
        }

        /// <summary>
        /// Any edit clears ErroLogin, so a message left by a failed submit goes away as soon as the
        /// user types.
        /// </summary>
        public String Login {
            get => login;
            set {
                SetProperty(ref login, value);
                ErroLogin = "";
            }
        }

        /// <summary>
        /// Follows the same clearing rule as Login, applied to ErroSenha.
        /// </summary>
        public String Senha {
            get => senha;
            set {
                SetProperty(ref senha, value);
                ErroSenha = "";
            }
        }

        public Command LoginCommand { get; }
        public Command ExibirOcultarSenha { get; }
        public Command EsqueciSenha { get; }
        public Command MaisInformacoes { get; }

        /// <summary>
        /// The text fields start as empty strings rather than null, so the Trim calls in
        /// OnLoginClicked have a value on the first submit.
        /// </summary>
        private bool ocultarSenha = true;
        private string erroLogin = "";
        private string erroSenha = "";
        private string login = "";
        private string senha = "";

        public LoginViewModel()
        {
            LoginCommand = new Command(OnLoginClicked);
            ExibirOcultarSenha = new Command(OnExibirOcultarSenhaClicked);
            EsqueciSenha = new Command(OnEsqueciSenhaClicked);
            MaisInformacoes = new Command(OnMaisInformacoes);
        }

        /// <summary>
        /// Validation and the server exchange run inside the lambda handed to
        /// DebounceDispatcher.Debounce. A field is marked required when it is empty or only
        /// whitespace; for example, a login of "  " trims to "" and gets the message. Both checks
        /// run before the combined test, so both errors can show at once.
        /// </summary>
        void OnLoginClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () => {
                if (string.IsNullOrEmpty(Login.Trim()))
                {
                    ErroLogin = "Obrigatório";
                }
                else
                {
                    ErroLogin = "";
                }

                if (string.IsNullOrEmpty(Senha.Trim()))
                {
                    ErroSenha = "Obrigatório";
                }
                else
                {
                    ErroSenha = "";
                }

                // Only proceeds when neither field produced an error. Otherwise the form just
                // shows the messages and sends no request.
                if (String.IsNullOrEmpty(ErroLogin) && String.IsNullOrEmpty(ErroSenha))
                {
                    await AguardarPage.Show("Aguarde um momento");
                    try
                    {
                        // A non-success response surfaces as a Refit exception handled below, so
                        // the lines after this run only with a verified user.
                        Usuario usuario = await RestApi.Service.VerifyLogin(new Credencial() { Login = Login, Senha = Senha });

                        // NoticiasViewModel and PdfViewModel later read user.json for the user's
                        // Guid.
                        System.IO.File.WriteAllText(
                            System.IO.Path.Combine(FileSystem.AppDataDirectory, "user.json"),
                            Newtonsoft.Json.JsonConvert.SerializeObject(usuario)
                        );

                        // Any exception from the token update is caught and ignored, so login
                        // carries on without it.
                        try {
                            await RestApi.Service.UpdateFCMToken(
                                usuario.Guid,
                                Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.Token
                            );
                        } catch (Exception) {

                        }

                        // Stays null if the sponsor request or the file write throws, which sends
                        // the user straight to MasterPage below.
                        Patrocinio patrocinio = null;

                        try {
                            patrocinio = await RestApi.Service.SponsorImage(usuario.Guid);
                            System.IO.File.WriteAllText(
                                System.IO.Path.Combine(FileSystem.AppDataDirectory, "sponsor.json"),
                                Newtonsoft.Json.JsonConvert.SerializeObject(patrocinio)
                            );
                        } catch (Exception) {
                        }

                        // The sponsor page is shown only when an image string came back.
                        // PatrocinadorViewModel then reads the sponsor.json written above.
                        if (patrocinio != null && !string.IsNullOrEmpty(patrocinio.ImagemPatrocinador))
                        {
                            Application.Current.MainPage = new PatrocinadorPage();
                        }
                        else
                        {
                            Application.Current.MainPage = new MasterPage();
                        }
                        
                    }
                    catch (ValidationApiException exc)
                    {
                        // ValidationApiException derives from ApiException, so it must be caught
                        // first. Both carry an HTTP status, which MostraErro turns into either a
                        // field error or a dialog.
                        MostraErro(exc.StatusCode);
                    }
                    catch (ApiException exc)
                    {
                        MostraErro(exc.StatusCode);
                    }
                    catch (Exception)
                    {
                        await DialogoPage.Show("Não foi possível comunicar-se com o servidor");
                    }

                    // Runs after success and after any error.
                    await AguardarPage.Hide();
                }
            });

            
        }

        /// <summary>
        /// Flipping the flag also updates IconeSenha through the OcultarSenha setter.
        /// </summary>
        void OnExibirOcultarSenhaClicked(object obj)
        {
            OcultarSenha = !OcultarSenha;
        }

        /// <summary>
        /// Opens the recovery popup with animation. RecuperarSenhaViewModel's cancel command later
        /// finds that popup on the popup stack and removes it.
        /// </summary>
        async void OnEsqueciSenhaClicked(object obj) 
        {
            DebounceDispatcher.Debounce(async () => {
                await PopupNavigation.Instance.PushAsync(new RecuperarSenhaPage(), true);
            });
            
        }

        async void OnMaisInformacoes(object obj)
        {
            DebounceDispatcher.Debounce(async () => {
                // On Android a waiting popup is pushed before the browser opens; on other
                // platforms the browser opens directly.
                if(Device.RuntimePlatform == Device.Android) {
                    await PopupNavigation.Instance.PushAsync(new AguardarNavegadorPage("Aguarde um momento"), true);
                }
            
                await Browser.OpenAsync("https://horadoenem.example", BrowserLaunchMode.SystemPreferred);
            });
        }

        /// <summary>
        /// Forbidden (403) and BadRequest (400) are treated as wrong credentials and shown under
        /// the login field. Any other status shows a dialog with the numeric code; for example, 500
        /// gives the message ending in "(500)".
        /// </summary>
        async void MostraErro(System.Net.HttpStatusCode StatusCode)
        {
            if(StatusCode == System.Net.HttpStatusCode.Forbidden || StatusCode == System.Net.HttpStatusCode.BadRequest) {
                ErroLogin = "Nome de usuário ou senha inválidos";

            } else {
                await DialogoPage.Show(
                    String.Format("Não foi possível comunicar-se com o servidor ({0})", (int)StatusCode)
                );
            }
        }
    }
}
