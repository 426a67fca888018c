/*
 * Sets up the app when it is constructed. It registers a mock data store, wires handlers for local
 * reminder notifications and for push-token refresh, push receipt and push opening, subscribes to
 * a push topic, and chooses the first page. Local reminders are matched by id against events saved
 * in personalCalendar.json, and push messages show their body in a dialog on the main thread. The
 * first page depends on saved files: with no user.json the login page opens, otherwise a cached
 * sponsor image decides between the sponsor page and the main page. On resume, a
 * waiting-for-browser popup left on the stack is removed.
 */
using Plugin.FirebasePushNotification;
using RestApi;
using System;
using System.Collections.Generic;
using HoraDoEnem.Models;
using HoraDoEnem.Services;
using HoraDoEnem.ViewModels;
using Newtonsoft.Json;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using HoraDoEnem.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace HoraDoEnem
{
    public partial class App : Application
    {
        public ViewModels.CentroEstudosViewModel CentroEstudosViewModel { get; set; }

        public App()
        {            
            InitializeComponent();

            DependencyService.Register<MockDataStore>();

            // The calendar file is read again for each reminder, so events saved after startup are
            // still found.
            DependencyService.Get<INotificationManager>().NotificationReceived += (sender, eventArgs) =>
            {
                var evtData = (NotificationEventArgs)eventArgs;

                string arquivo = Path.Combine(FileSystem.AppDataDirectory, "personalCalendar.json");

                if (File.Exists(arquivo))
                {
                    List<HoraDoEnem.Models.Agenda> agendas = JsonConvert.DeserializeObject<List<HoraDoEnem.Models.Agenda>>(File.ReadAllText(arquivo));

                    // A reminder whose event is no longer in the file shows nothing.
                    HoraDoEnem.Models.Agenda evento = agendas.FirstOrDefault(c => c.Id == evtData.Id);

                    if (evento != null)
                    {
                        // The dialog body is HTML built from the stored event's title and
                        // description, while the dialog heading comes from the notification's own
                        // title.
                        MainThread.BeginInvokeOnMainThread(async () => 
                        {
                            await DialogoPage.Show($"<p><b>{evento.Titulo}</b></p>" +
                                $"<p>{evento.Descricao}</p>", evtData.Title, null, null, null);
                        });
                    }

                    
                }

            };

            // A new push token is sent to the server only for a user saved in user.json, and the
            // call runs in the background. A failed update is swallowed, so the server keeps the
            // old token until the next refresh.
            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                string arquivo = Path.Combine(FileSystem.AppDataDirectory, "user.json");

                if (File.Exists(arquivo))
                {
                    Usuario usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(arquivo));

                    _ = Task.Run(async () =>
                    {
                        try
                        {
                            Service.UpdateFCMToken(usuario.Guid, p.Token);
                        }
                        catch
                        {
                        }
                    });
                    
                }
            };

            CrossFirebasePushNotification.Current.OnNotificationReceived += async (s, p) =>
            {

                string title = "";
                string body = "";

                // The plain key wins, and the flattened APNs-style key is the fallback. For
                // example, data holding only "aps.alert.title" = "Simulado" gives the title
                // "Simulado".
                if (p.Data.ContainsKey("title"))
                {
                    title = $"{p.Data["title"]}";
                }
                else if (p.Data.ContainsKey("aps.alert.title"))
                {
                    title = $"{p.Data["aps.alert.title"]}";
                }

                if (p.Data.ContainsKey("body"))
                {
                    body = $"{p.Data["body"]}";
                }
                else if (p.Data.ContainsKey("aps.alert.body"))
                {
                    body = $"{p.Data["aps.alert.body"]}";
                }

                // A message with no body shows nothing, even if it has a title.
                if (!string.IsNullOrEmpty(body))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DialogoPage.Show(body, title, null, null, null);
                    });

                }
            };

            // Tapping a notification shows the same dialog as receiving one, using the same key
            // lookup for title and body.
            CrossFirebasePushNotification.Current.OnNotificationOpened += async (s, p) =>
            {
                string title = "";
                string body = "";

                if (p.Data.ContainsKey("title"))
                {
                    title = $"{p.Data["title"]}";
                }
                else if (p.Data.ContainsKey("aps.alert.title"))
                {
                    title = $"{p.Data["aps.alert.title"]}";
                }

                if (p.Data.ContainsKey("body"))
                {
                    body = $"{p.Data["body"]}";
                }
                else if (p.Data.ContainsKey("aps.alert.body"))
                {
                    body = $"{p.Data["aps.alert.body"]}";
                }

                if (!string.IsNullOrEmpty(body))
                {
                    Device.BeginInvokeOnMainThread(async () => 
                    {
                        await DialogoPage.Show(body, title, null, null, null);
                    });
                    
                }
            };

            CrossFirebasePushNotification.Current.OnNotificationAction += (s, p) =>
            {
            };

            // Subscribes to the topic so that broadcast pushes reach every install.
            CrossFirebasePushNotification.Current.Subscribe("app_horadoenem");

            string arquivo = Path.Combine(FileSystem.AppDataDirectory, "user.json");

            if (File.Exists(arquivo))
            {
                Usuario usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(arquivo));

                arquivo = Path.Combine(FileSystem.AppDataDirectory, "sponsor.json");

                Patrocinio patrocinio = new Patrocinio();

                // The sponsor fetch runs in the background and rewrites sponsor.json. The page
                // choice below does not wait for it, so it reads the file from an earlier launch,
                // and a newly fetched sponsor usually shows on the next start.
                _ = Task.Run(async () =>
                {
                    try
                    {
                        patrocinio = await Service.SponsorImage(usuario.Guid);

                        arquivo = Path.Combine(FileSystem.AppDataDirectory, "sponsor.json");
                        File.WriteAllText(arquivo, JsonConvert.SerializeObject(patrocinio));
                    }
                    catch (Exception)
                    {

                    }

                });

                // With no cached file, the blank Patrocinio created above is used, its image is
                // empty, and the main page opens.
                if (File.Exists(arquivo))
                {
                    patrocinio = JsonConvert.DeserializeObject<Patrocinio>(File.ReadAllText(arquivo));
                }

                // A null or empty image name skips the sponsor page.
                if(!String.IsNullOrEmpty(patrocinio.ImagemPatrocinador))
                {
                    MainPage = new PatrocinadorPage();
                }
                else
                {
                    MainPage = new MasterPage();
                }
                
            }
            else
            {
                // With no saved user, the app starts at login.
                MainPage = new LoginPage();
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            // Only the first AguardarNavegadorPage found on the popup stack is removed when the
            // app comes back to the foreground.
            PopupPage instancia = PopupNavigation.Instance.PopupStack.FirstOrDefault(c => c is AguardarNavegadorPage);

            if (instancia != null)
            {
                _ = Task.Run(async () =>
                {
                    await PopupNavigation.Instance.RemovePageAsync(instancia);
                });
            }
        }
    }
}
