/*
 * Backs the programme guide home screen. It shows the user's name from user.json and has commands
 * to open the flyout menu, push the performance sheet, or switch to the study centre tab with an
 * area preselected.
 */
using System.IO;
using System.Linq;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class GuiaProgramacaoViewModel : BaseViewModel
    {
        public Command AbrirMenuCommand { get; }
        public Command AbrirAreaCommand { get; }
        public Command AbrirFichaCommand { get; }

        /// <summary>
        /// Read once in the constructor. The setter raises no change notification.
        /// </summary>
        public string Nome { get; set; } = "";

        public GuiaProgramacaoViewModel()
        {
            var arquivo = Path.Combine(FileSystem.AppDataDirectory, "user.json");
            var usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(arquivo));
            Nome = usuario.Nome;

            AbrirMenuCommand = new Command(OnAbrirMenuClicked);
            AbrirAreaCommand = new Command(OnAbrirAreaClicked);
            AbrirFichaCommand = new Command(OnAbrirFichaCommand);
        }

        private void OnAbrirFichaCommand(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new FichaDesempenhoPage());
            }, 200);
        }

        /// <summary>
        /// obj is the command parameter as a string area key. For example, "2" parses to 2, the
        /// main page switches to its child at index 1, and the shared CentroEstudosViewModel gets
        /// Area set to the entry with key 2, which starts its discipline and lesson reload. A
        /// non-numeric parameter makes int.Parse throw, and a key missing from Areas makes First
        /// throw.
        /// </summary>
        private void OnAbrirAreaClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                int area = int.Parse((string)obj);
                // The casts require the main page to be a MasterDetailPage whose Detail is a
                // NavigationPage rooted at MainPage.
                var page = (MainPage)((NavigationPage)((MasterDetailPage)Application.Current.MainPage).Detail).RootPage;
                // App.CentroEstudosViewModel is set only by that view model's constructor, so it
                // must already exist when this runs.
                page.CurrentPage = page.Children[1];
                (Application.Current as App).CentroEstudosViewModel.Area = (Application.Current as App).CentroEstudosViewModel.Areas.First(c => c.Key == area);
            }, 200);
        }

        private void OnAbrirMenuClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                ((MasterDetailPage)Application.Current.MainPage).IsPresented = true;
            }, 200);
        }
    }
}
