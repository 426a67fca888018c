/*
 * Drives the support hub screen: it shows the user's name, opens feature pages and plays a
 * tutorial video inline. The constructor reads user.json for the name and the user guid, and the
 * guid is passed to the REST calls for the latest episode and for page access tokens. Most
 * commands are debounced and push a page onto the root flyout's Detail navigation. The tutorial is
 * shown by resolving a playable stream URL from YouTube into VideoSource and setting
 * ExibindoTutorial. Page appearing and disappearing events size the player and pause it.
 */
using System;
using System.IO;
using System.Linq;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Octane.Xamarin.Forms.VideoPlayer;
using Plugin.FirebasePushNotification;
using YoutubeExplode;
using HoraDoEnem.Models;

namespace HoraDoEnem.ViewModels
{
    public class AreaApoioViewModel : BaseViewModel
    {
        /// <summary>
        /// Player height in layout units, recomputed on appearing to keep a 16:9 frame.
        /// </summary>
        double altura = 100;
        public double Altura
        {
            get => altura;
            set => SetProperty(ref altura, value);
        }

        bool exibindoTutorial = false;
        public bool ExibindoTutorial
        {
            get => exibindoTutorial;
            set => SetProperty(ref exibindoTutorial, value);
        }

        VideoSource videoSource;
        public VideoSource VideoSource
        {
            get => videoSource;
            set => SetProperty(ref videoSource, value);
        }

        public string Nome { get; set; } = "";
        public Command PageDisappearingCommand { get; }
        public Command PageAppearingCommand { get; }
        public Command AbrirMenuCommand { get; }
        public Command AbrirMinitestes { get; }
        public Command AbrirDueloEnem { get; }
        public Command AbrirNoticias { get; }
        public Command AbrirTestesVocacionais { get; }
        public Command AbrirDicas { get; }
        public Command AbrirHoraDoEnemNaTV { get; }
        public Command AbrirConhecaProjeto { get; }
        public Command AbrirTutorial { get; }
        public Command FecharTutorial { get; }
        public Command AbrirUltimoEpisodio { get; }

        VideoPlayer VideoPlayer { get; set; }
        /// <summary>
        /// The user identifier from user.json, sent with each API request that needs the user.
        /// </summary>
        string guid = "";

        public AreaApoioViewModel(VideoPlayer VideoPlayer)
        {
            this.VideoPlayer = VideoPlayer;

            // Requires user.json to exist and to deserialize; the name and guid come only from
            // here.
            var usuario = JsonConvert
                    .DeserializeObject<Usuario>
                    (System.IO.File.ReadAllText(Path.Combine(FileSystem.AppDataDirectory, "user.json")));

            Nome = usuario.Nome;

            guid = usuario.Guid;

            AbrirMenuCommand = new Command(OnAbrirMenuClicked);
            AbrirMinitestes = new Command(OnAbrirMinitestesClicked);
            AbrirDueloEnem = new Command(OnAbrirDueloEnemClicked);
            AbrirNoticias = new Command(OnAbrirNoticiasClicked);
            AbrirTestesVocacionais = new Command(OnAbrirTestesVocacionaisClicked);
            AbrirDicas = new Command(OnAbrirDicasClicked);
            AbrirHoraDoEnemNaTV = new Command(OnAbrirHoraDoEnemClicked);
            AbrirConhecaProjeto = new Command(OnAbrirConhecaProjeto);
            AbrirTutorial = new Command(OnAbrirTutorial);
            FecharTutorial = new Command(OnFecharTutorial);
            PageDisappearingCommand = new Command(OnPageDisappearingCommand);
            PageAppearingCommand = new Command(OnPageAppearingCommand);
            AbrirUltimoEpisodio = new Command(OnAbrirUltimoEpisodio);

        }

        /// <summary>
        /// Fetches the latest episode for this user and pushes a video page titled with its day and
        /// month. Any failure, in the request or the navigation, shows a generic error dialog.
        /// </summary>
        async void OnAbrirUltimoEpisodio(object obj)
        {
            try
            {

                UltimoEpisodio episodio = await RestApi.Service.GetLastEpisode(guid);
                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new VideoPage($"Episódio exibido em {episodio.Data:dd/MM}", episodio.Url));
            }
            catch
            {
                await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
            }
        }

        void OnPageAppearingCommand(object obj)
        {
            // For example, a width of 360 gives 360 / 16 * 9 = 202.5.
            Altura = Application.Current.MainPage.Width / 16 * 9;
        }
        void OnPageDisappearingCommand(object obj)
        {
            // Pausing on disappear stops playback from going on behind other pages. Hiding the
            // tutorial means it starts closed when the page returns.
            VideoPlayer.Pause();
            ExibindoTutorial = false;
        }

        void OnAbrirTutorial(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                await AguardarPage.Show("Aguarde um momento");

                // Resolves the stream manifest for a fixed video id and uses the first muxed
                // stream, which carries audio and video together. If there is none, nothing is
                // shown and no message appears.
                YoutubeClient youtube = new YoutubeClient();

                try
                {
                    var mediaStreamInfos = await youtube.Videos.Streams.GetManifestAsync("7HrDNS15thQ");
                    var video = mediaStreamInfos.GetMuxedStreams().FirstOrDefault();

                    if (video != null)
                    {
                        VideoSource = video.Url;
                        ExibindoTutorial = true;
                    }
                }
                catch
                {
                    await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                }

                // The wait page is hidden after success, an empty result or an error alike.
                await AguardarPage.Hide();
            });
        }

        void OnFecharTutorial(object obj)
        {
            ExibindoTutorial = false;
        }

        void OnAbrirMenuClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                (Application.Current.MainPage as FlyoutPage).IsPresented = true;
            });
        }

        /// <summary>
        /// Gets a short-lived access token for the miniteste area, then opens the site's user page
        /// in a modal browser with that token in the query.
        /// </summary>
        void OnAbrirMinitestesClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {

                try
                {
                    string token = await RestApi.Service.GetAccessToken(guid, "apoio/miniteste");
                    // Trim strips any double quotes around the returned token before it is
                    // appended to the URL.
                    await ((FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(new NavegadorPage("Miniteste Enem Online", Settings.BaseUrl + "usuario/pagina?token=" + token.Trim('"')));
                }
                catch
                {
                    await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                }
            });
        }

        void OnAbrirDueloEnemClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new DueloPage());
            });
        }

        void OnAbrirNoticiasClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new ListaItensPage(new NoticiasViewModel()));
            });
        }

        void OnAbrirTestesVocacionaisClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new TestesVocacionaisPage());
            });
        }

        void OnAbrirDicasClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new DicasPage());
            });
        }

        void OnAbrirHoraDoEnemClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new ListaItensPage(new EpisodiosViewModel()));
            });
        }

        async void OnAbrirConhecaProjeto(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new ConhecaProjetoPage());
            });
        }
    }
}
