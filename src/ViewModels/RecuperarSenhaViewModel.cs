/*
 * Backs the password recovery popup. It checks that a login was entered, asks the remote service
 * to start recovery for the trimmed login, and reports the outcome. A true result sets Processado,
 * and a false result puts a message under the field. Exceptions become dialogs, which include the
 * HTTP status when Refit supplies one. The cancel command removes the recovery popup from the
 * popup stack.
 */
using System;
using System.Linq;
using HoraDoEnem.Views;
using Plugin.FirebasePushNotification;
using Refit;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class RecuperarSenhaViewModel : BaseViewModel
    {
        string login = "";
        string erroLogin = "";

        public string Login
        {
            get => login;
            set { 
                SetProperty(ref login, value);
                ErroLogin = "";
            }
        }

        bool processado = false;
        public bool Processado { 
            get => processado; 
            set => SetProperty(ref processado, value);
        }

        public string ErroLogin
        {
            get => erroLogin;
            set => SetProperty(ref erroLogin, value);
        }

        public Command RecuperarSenhaCommand { get; }
        public Command CancelarCommand { get; }

        public RecuperarSenhaViewModel()
        {
            RecuperarSenhaCommand = new Command(OnRecuperarSenhaClicked);
            CancelarCommand = new Command(OnCancelarClicked);
        }

        void OnRecuperarSenhaClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () => {
                // A blank login sets the error and returns before the waiting popup is shown, so
                // that path needs no Hide call.
                if(string.IsNullOrEmpty(Login.Trim()))
                {
                    ErroLogin = "Obrigatório";
                    return;
                } 

                await AguardarPage.Show("Aguarde um momento");

                try
                {
                    // The login is trimmed before sending; for example, " abc " is sent as "abc".
                    if(await RestApi.Service.RecoverPassword(Login.Trim()))
                    {
                        Processado = true;
                    }
                    else
                    {
                        ErroLogin = "Não foi possível localizar sua assinatura, verifique o login informado e tente novamente.";
                    }

                }
                catch (ValidationApiException exc)
                {
                    // ValidationApiException derives from ApiException, so it is caught first;
                    // both include the numeric status in the dialog.
                    await DialogoPage.Show(
                        String.Format("Não foi possível comunicar-se com o servidor ({0})", (int)exc.StatusCode)
                    );
                }
                catch (ApiException exc)
                {
                    await DialogoPage.Show(
                        String.Format("Não foi possível comunicar-se com o servidor ({0})", (int)exc.StatusCode)
                    );
                }
                catch (Exception)
                {
                    await DialogoPage.Show("Não foi possível comunicar-se com o servidor");
                }

                // Reached after every outcome of the try block, so the waiting popup closes
                // whether recovery succeeded, failed or threw.
                await AguardarPage.Hide();
            });
        }

        async void OnCancelarClicked(object obj)
        {
            // Looks up the first RecuperarSenhaPage on the popup stack rather than the top popup,
            // so any other popups stay in place.
            PopupPage popup = PopupNavigation.Instance.PopupStack.FirstOrDefault(c => c is RecuperarSenhaPage);
            await PopupNavigation.Instance.RemovePageAsync(popup);
        }
    }
}
