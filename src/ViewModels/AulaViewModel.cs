/*
 * Loads one lesson for the signed-in user and exposes its skills, videos and materials as bindable
 * lists, plus the address of the lesson's video player. The constructor reads the user's Guid from
 * user.json. PageAppearingCommand then fetches the lesson once, fills the lists and requests an
 * access token for the first video. The Abrir commands act on items of those lists: skills and
 * materials open a PdfPage, a video replaces Url, and questions open a NavegadorPage. Every
 * tokenized address is built as BaseUrl + "usuario/pagina?token=" + token, and Navigating and
 * Navigated show and hide the waiting overlay.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using HoraDoEnem.Controls;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using RestApi;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Xamarin.Essentials;

namespace HoraDoEnem.ViewModels
{
    public class AulaViewModel : BaseViewModel
    {
        /// <summary>
        /// Key is the 1-based position shown to the user; value is the video id as text, which
        /// OnAbrirVideo sends as IdVIdeo.
        /// </summary>
        private List<KeyValuePair<int, string>> videos;
        /// <summary>
        /// Key is "H" or "C" plus a number, built in OnPageAppearingCommand; value is the matching
        /// Intensivo entry, opened as a PDF.
        /// </summary>
        private List<KeyValuePair<string, string>> habilidades;
        private List<KeyValuePair<int, string>> materiais;

        private double altura = 100;
        private string url = "about:blank";
        /// <summary>
        /// Filled from user.json in the constructor, and every service call here is made with it.
        /// </summary>
        private string guid = "";

        private int IdAula;
        /// <summary>
        /// Stays null until the first successful load, so OnPageAppearingCommand loads only once.
        /// The Abrir handlers read Id, Area, Titulo and Habilidades from it.
        /// </summary>
        private Aula Aula;
        CustomWebView webview;

        public List<KeyValuePair<int, string>> Videos
        {
            get => videos;
            set => SetProperty(ref videos, value);
        }

        public List<KeyValuePair<string, string>> Habilidades
        {
            get => habilidades;
            set => SetProperty(ref habilidades, value);
        }

        public List<KeyValuePair<int, string>> Materiais
        {
            get => materiais;
            set => SetProperty(ref materiais, value);
        }

        /// <summary>
        /// Height of the player, set to a 16:9 ratio of the main page width.
        /// </summary>
        public double Altura
        {
            get => altura;
            set => SetProperty(ref altura, value);
        }

        public ICommand NavigatingCommand { get; }

        public ICommand NavigatedCommand { get; }

        public ICommand PageAppearingCommand { get; }

        public ICommand AbrirQuestoes { get; }

        public ICommand AbrirHabilidade { get; }

        public ICommand AbrirMaterial { get; }

        public ICommand AbrirVideo { get; }

        /// <summary>
        /// Replaced with a tokenized player address whenever a lesson or video is chosen.
        /// </summary>
        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        public AulaViewModel(int IdAula, CustomWebView WebView)
        {
            this.IdAula = IdAula;

            webview = WebView;

            NavigatingCommand = new Command(OnNavigatingCommand);

            NavigatedCommand = new Command(OnNavigatedCommand);

            PageAppearingCommand = new Command(OnPageAppearingCommand);

            AbrirQuestoes = new Command(OnAbrirQuestoes);

            AbrirVideo = new Command(OnAbrirVideo);

            AbrirHabilidade = new Command(OnAbrirHabilidade);

            AbrirMaterial = new Command(OnAbrirMaterial);

            // Throws if user.json is absent, since nothing here catches it.
            var json = File.ReadAllText(Path.Combine(FileSystem.AppDataDirectory, "user.json"));

            Usuario Usuario = JsonConvert.DeserializeObject<Usuario>(json);

            
            guid = Usuario.Guid;
        }

        /// <summary>
        /// Expects the tapped pair from Habilidades. The first letter of its key picks the header
        /// and is then stripped, so "C3" gives "Competência 3" and "H12" gives "Habilidade 12".
        /// </summary>
        private void OnAbrirHabilidade(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                var habilidade = (KeyValuePair<string, string>) obj;
                string headerText = (habilidade.Key.StartsWith("C") ? "Competência " : "Habilidade ") + habilidade.Key.Substring(1);
                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new PdfPage(headerText, habilidade.Value));
            }, 200);
        }

        /// <summary>
        /// Opens the material's value in a PdfPage titled with the lesson title, so Aula must
        /// already be loaded.
        /// </summary>
        private void OnAbrirMaterial(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                var material = (KeyValuePair<int, string>)obj;

                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new PdfPage(Aula.Titulo, material.Value));
            }, 200);
        }

        /// <summary>
        /// Does not navigate. It requests a token for the chosen video and replaces Url, so the
        /// player on this page changes. If the token call fails, an error dialog is shown and Url
        /// keeps its old value.
        /// </summary>
        private void OnAbrirVideo(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                var video = (KeyValuePair<int, string>)obj;
                try
                {
                    var token = await Service.GetAccessToken(guid, string.Format("CentroEstudos/VideoPlayer?IdAula={0}&IdVIdeo={1}",
                        Aula.Id, video.Value));

                    // Trim('"') drops any double quotes around the returned token before it goes
                    // into the query string.
                    Url = Settings.BaseUrl + "usuario/pagina?token=" + token.Trim('"');
                }
                catch (Exception ex)
                {
                    await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                }
            }, 200);
        }

        /// <summary>
        /// Questions are always for the lesson's first skill. An empty Habilidades or an unloaded
        /// Aula throws inside the try and ends in the error dialog.
        /// </summary>
        private void OnAbrirQuestoes(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                try
                {
                    var token = await Service.GetAccessToken(guid, string.Format("CentroEstudos/QuestoesHabilidade?IdAula={0}&IdArea={1}&IdHabilidade={2}",
                        Aula.Id, Aula.Area, Aula.Habilidades.First()));
                                        
                    await ((FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(new NavegadorPage(string.Format("Questões da Habilidade {0}", Aula.Habilidades.First()), Settings.BaseUrl + "usuario/pagina?token=" + token.Trim('"')));
                }
                catch (Exception ex)
                {
                    await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
                }
            }, 200);
        }

        /// <summary>
        /// Paired with OnNavigatedCommand: one shows the waiting overlay and the other hides it.
        /// </summary>
        private async void OnNavigatingCommand(object obj)
        {
            await AguardarPage.Show("Aguarde um momento");
        }

        private async void OnNavigatedCommand(object obj)
        {
            await AguardarPage.Hide();
        }

        private async void OnPageAppearingCommand(object obj)
        {
            // Reappearing after a successful load does nothing. After a failed load Aula stays
            // null, so the next appearance tries again.
            if(Aula != null)
                return;
            var width = Application.Current.MainPage.Width;
            // Gives a 16:9 height, e.g. a width of 360 gives 360/16*9 = 202.5.
            Altura = width/16*9;

            await AguardarPage.Show("Aguarde um momento");
            try
            {
                Aula = await Service.GetLesson(guid, IdAula);


                Title = Aula.Titulo;

                List<KeyValuePair<string, string>> habilidades = new List<KeyValuePair<string, string>>();

                foreach (var habilidade in Aula.Habilidades)
                {
                    // Skill numbers above 30 are competences renumbered from 1: 33 becomes "C3",
                    // while 12 stays "H12". Intensivo is read at the same index as the skill, so
                    // the two lists are paired by position.
                    habilidades.Add(new KeyValuePair<string, string>((habilidade > 30 ? "C" + (habilidade - 30).ToString() : "H" + habilidade.ToString()), Aula.Intensivo[Aula.Habilidades.IndexOf(habilidade)]));
                }

                Habilidades = habilidades;

                List<KeyValuePair<int, string>> videos = new List<KeyValuePair<int, string>>();

                foreach(int video in Aula.Videos)
                {
                    // Key is the 1-based position, e.g. videos [57, 80] give (1, "57") and (2,
                    // "80").
                    videos.Add(new KeyValuePair<int, string>(Aula.Videos.IndexOf(video) + 1, video.ToString()));
                }

                Videos = videos;

                List<KeyValuePair<int, string>> materiais = new List<KeyValuePair<int, string>>();

                foreach (string material in Aula.Materiais)
                {
                    materiais.Add(new KeyValuePair<int, string>(Aula.Materiais.IndexOf(material) + 1, material));
                }

                Materiais = materiais;

                // The first video is loaded by default. If there are no videos, First throws and
                // the error dialog is shown.
                var token = await Service.GetAccessToken(guid, string.Format("CentroEstudos/VideoPlayer?IdAula={0}&IdVIdeo={1}",
                    Aula.Id, Aula.Videos.First()));

                Url = Settings.BaseUrl + "usuario/pagina?token=" + token.Trim('"');
            }
            catch (Exception ex)
            {
                await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
            }
            // Runs whether or not the load failed, since the catch handles every exception.
            await AguardarPage.Hide();
        }

        
    }
}
