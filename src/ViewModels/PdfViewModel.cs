/*
 * Downloads a file for display when its page appears. It reads the user's Guid from user.json,
 * requests the file at the given address from the remote service, and copies the response body
 * into a new temporary file. That path is published through Arquivo for the view to bind. Any
 * failure shows a dialog and leaves Arquivo unchanged, and the waiting popup is hidden in both
 * cases.
 */
using System;
using System.IO;
using System.Windows.Input;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net.Http;

namespace HoraDoEnem.ViewModels
{
    public class PdfViewModel : BaseViewModel
    {
        string url;
        string arquivo;
        public ICommand PageAppearingCommand { get; }

        public String Arquivo { 
            get => arquivo;
            set => SetProperty(ref arquivo, value);
        }

        public PdfViewModel(string Titulo, string Url)
        {
            Title = Titulo;
            url = Url;

            PageAppearingCommand = new Command(OnPageAppearingCommand);
        }

        async void OnPageAppearingCommand(object obj)
        {
            await AguardarPage.Show("Aguarde um momento");

            string CaminhoArquivo = System.IO.Path.Combine(FileSystem.AppDataDirectory, "user.json");

            Usuario usuario = Newtonsoft.Json.JsonConvert.DeserializeObject<Usuario>(
                File.ReadAllText(CaminhoArquivo)
            );

            try {
                HttpContent conteudo = await RestApi.Service.GetFile(usuario.Guid, url);

                using(Stream streamToReadFrom = await conteudo.ReadAsStreamAsync()) {
                    // generate a temp file to write to
                    String fileToWriteTo = System.IO.Path.GetTempFileName();

                    using(Stream streamToWriteTo = System.IO.File.Open(fileToWriteTo, FileMode.Create)) {
                        await streamToReadFrom.CopyToAsync(streamToWriteTo);
                    }

                    // Set only after the copy finishes and the write stream is closed, so the view
                    // never receives a partly written file.
                    Arquivo = fileToWriteTo;
                }

            } catch (System.Exception) {
                await DialogoPage.Show("Infelizmente não foi possível acessar este recurso");
            }

            await AguardarPage.Hide();
        }
    }
}
