/*
 * Shows the sponsor screen from data the login flow saved to sponsor.json: a base64 image, an
 * optional link, and the link's styling. Text and color keep their defaults unless the file
 * supplies non-empty values. The border color follows the link color only when the border flag is
 * set. When the page appears, a background task waits six seconds and then replaces the main page
 * with MasterPage on the main thread.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class PatrocinadorViewModel : BaseViewModel
    {
        public ICommand PageAppearingCommand { get; }

        public ICommand LinkTappedCommand { get; }

        public ImageSource Imagem { get; set; }

        public string Link { get; set; }

        public string Texto { get; set; } = "ACESSE O SITE";

        public Color Cor { get; set; } = Color.FromHex("009cf7");

        public Color CorBorda { get; set; } = Color.FromHex("009cf7");

        public bool Borda { get; set; } = true;

        /// <summary>
        /// Hides the link button when the file carried no link.
        /// </summary>
        public bool ExibirLink { 
            get {
                return !string.IsNullOrEmpty(Link);
            } 
        } 

        public PatrocinadorViewModel()
        {
            // CAPTURA LINK E IMAGEM DO PATROCINADOR

            string PathSponsor = System.IO.Path.Combine(FileSystem.AppDataDirectory, "sponsor.json");
            Patrocinio patrocinio = Newtonsoft.Json.JsonConvert.DeserializeObject<Patrocinio>(
                System.IO.File.ReadAllText(PathSponsor)
            );
            
            // The base64 string is decoded inside the stream factory, so decoding happens when the
            // image is loaded rather than here in the constructor.
            Imagem = ImageSource.FromStream(() => {
                return new System.IO.MemoryStream(
                    Convert.FromBase64String(patrocinio.ImagemPatrocinador)
                );
            });

            Link = patrocinio.LinkPatrocinador;

            // CAPTURA TEXTO, COR, BORDA DO LINK

            if(!string.IsNullOrEmpty(patrocinio.TextoLinkPatrocinador)) {
                Texto = patrocinio.TextoLinkPatrocinador; 
            }

            if(!string.IsNullOrEmpty(patrocinio.CorLinkPatrocinador)) {
                Cor = Color.FromHex(patrocinio.CorLinkPatrocinador); 
            }

            Borda = patrocinio.BordaLinkPatrocinador;
            // With the border flag on, CorBorda copies Cor, whether Cor is the default or came
            // from the file. With it off, CorBorda is transparent.
            CorBorda = Borda ? Cor : Color.Transparent;

            PageAppearingCommand = new Command(OnPageAppearingCommand);
            LinkTappedCommand = new Command(OnLinkTappedCommand);
        }

        void OnPageAppearingCommand(object obj)
        {
            Task.Run(async() => {
                await System.Threading.Tasks.Task.Delay(6000);

                // The page swap is marshalled to the main thread because the delay runs inside a
                // thread-pool task.
                MainThread.BeginInvokeOnMainThread(() => {
                    Application.Current.MainPage = new MasterPage();

                });
                
            });
        }

        void OnLinkTappedCommand(object obj) {
            Launcher.OpenAsync(new System.Uri(Link));
        }
    }
}
