/*
 * Backs a filterable, paged list of lessons with three filter selections (area, discipline,
 * situation), the loaded lessons and the current page number. Changing the area reloads that
 * area's discipline list, clears the discipline and reloads page one. Changing the discipline or
 * situation only reloads page one. Each reload runs on a background task behind a wait overlay. On
 * its first appearance the page reads the user's Guid from user.json and loads the list, and
 * LoadMoreCommand appends later pages to the same collection. The constructor registers the
 * instance on App so other view models can set Area.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.IO;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace HoraDoEnem.ViewModels
{
    public class CentroEstudosViewModel : BaseViewModel
    {
        /// <summary>
        /// Number of the last page loaded. CarregarAulas resets it to 1, and OnLoadMoreCommand
        /// advances it only when the next page comes back with items.
        /// </summary>
        private int pagina = 1;
        /// <summary>
        /// User identifier passed to every API call. It stays empty until OnPageAppearingCommand or
        /// the Area setter reads it from user.json.
        /// </summary>
        private string guid = "";

        private bool exibirFiltros = false;
        public bool ExibirFiltros
        {
            get { return exibirFiltros; }
            set { SetProperty(ref exibirFiltros, value); }
        }

        /// <summary>
        /// Key 0 with empty text is the "no filter" entry. The load methods turn a key of 0 into a
        /// null parameter.
        /// </summary>
        private readonly Dictionary<int, string> areas = new Dictionary<int, string>() 
        {
            {0, ""},
            {1, "Humanas"},
            {2, "Naturais"},
            {3, "Linguagens"},
            {4, "Matemática"}
        };

        /// <summary>
        /// Builds a new list on each read. Callers pick entries by Key, and equal KeyValuePair
        /// structs compare equal field by field, so the Equals checks in the setters still work.
        /// </summary>
        public List<KeyValuePair<int, string>> Areas => areas.ToList();

        private List<KeyValuePair<int, string>> disciplinas;
        public List<KeyValuePair<int, string>> Disciplinas
        {
            get { return disciplinas; }
            set { SetProperty(ref disciplinas, value); }
        }

        private readonly Dictionary<int, string> situacoes = new Dictionary<int, string>() {
            {0, ""},
            {1, "O que já estudei"},
            {2, "O que pretendo estudar"}
        };

        public List<KeyValuePair<int, string>> Situacoes => situacoes.ToList();

        private ObservableCollection<Aula> aulas;
        public ObservableCollection<Aula> Aulas
        {
            get { return aulas; }
            set { SetProperty(ref aulas, value); }
        }

        private Aula aula;
        public Aula Aula
        {
            get { return aula; }
            // Selecting a lesson schedules a push of its AulaPage after the debounce delay, then
            // resets the selection to null at once so the same lesson can be tapped again. The
            // lambda captured value, so the reset does not change which page opens.
            set
            {
                SetProperty(ref aula, value);

                if (value != null)
                {
                    DebounceDispatcher.Debounce(async () =>
                    {
                        await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new AulaPage(value.Id));
                    }, 200);
                    Aula = null;
                }
            }
        }

        private object area;
        public object Area
        {
            get { return area; }
            set
            {
                if (!Equals(area, value))
                {
                    SetProperty(ref area, value);

                    // Fire-and-forget on a pool thread, so the setter returns before the
                    // disciplines and lessons are loaded.
                    _ = Task.Run(async () =>
                    {
                        await AguardarPage.Show("Aguarde um momento");

                        List<KeyValuePair<int, string>> disciplinas = null;
                        try
                        {
                            // A null area makes item.Value throw. The empty catch then leaves
                            // Disciplinas null.
                            var item = (KeyValuePair<int, string>?)value;
                            // The Guid is read here as well because Area can be set from
                            // GuiaProgramacaoViewModel before this page has ever appeared.
                            if (string.IsNullOrEmpty(guid))
                            {
                                var arquivo = Path.Combine(FileSystem.AppDataDirectory, "user.json");
                                var usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(arquivo));
                                guid = usuario.Guid;
                            }   

                            disciplinas = await RestApi.Service.GetDisciplines(guid, item.Value.Key);
                        }
                        catch (Exception){}

                        Disciplinas = disciplinas;

                        // If a discipline was selected, this assignment also starts the Disciplina
                        // setter's own reload task, which runs alongside the reload below.
                        Disciplina = null;

                        await CarregarAulas();

                        await AguardarPage.Hide();
                    });
                }
            }
        }

        private object disciplina;
		public object Disciplina
        {
            get { return disciplina; }
            set
            {
                // The value is cast first, so the field holds a boxed KeyValuePair or null. A
                // value of any other type throws InvalidCastException here.
                var item = (KeyValuePair<int, string>?)value;
                if (!Equals(disciplina, item))
                {
                    SetProperty(ref disciplina, item);

                    _ = Task.Run(async () =>
                    {
                        await AguardarPage.Show("Aguarde um momento");
                        await CarregarAulas();
                        await AguardarPage.Hide();
                    });
                }
            }
        }

        private object situacao;
        public object Situacao
        {
            get { return situacao; }
            set
            {
                var item = (KeyValuePair<int, string>?)value;
                // Key 0 is stored as null, so picking the empty entry clears the filter, and
                // picking it again while already cleared starts no reload.
                if (item != null && item.Value.Key == 0)
                    item = null;

                if (!Equals(situacao, item))
                {
                    SetProperty(ref situacao, item);

                    _ = Task.Run(async () =>
                    {
                        await AguardarPage.Show("Aguarde um momento");
                        await CarregarAulas();
                        await AguardarPage.Hide();
                    });
                }
            }
        }

        public Command AbrirMenuCommand { get; }
        public Command LoadMoreCommand { get; }
        public Command PageAppearingCommand { get; }
        public Command AbrirFiltros { get; }

        public CentroEstudosViewModel()
        {

            AbrirMenuCommand = new Command(OnAbrirMenuClicked);
            PageAppearingCommand = new Command(OnPageAppearingCommand);
            LoadMoreCommand = new Command(OnLoadMoreCommand);
            AbrirFiltros = new Command(OnAbrirFiltros);

            (Application.Current as App).CentroEstudosViewModel = this;
        }

        /// <summary>
        /// IsBusy drops calls that arrive while a page is loading. Example: after CarregarAulas,
        /// pagina is 1 and this requests page 2. If page 2 returns items, pagina becomes 2 and the
        /// next call asks for page 3. An empty or failed reply leaves pagina unchanged, so the same
        /// page is requested again next time.
        /// </summary>
        async void OnLoadMoreCommand(object obj)
        {
            if (IsBusy)
                return;

            IsBusy = true;
            List<Aula> aulas = null;

            try
            {
                int? pArea = ((KeyValuePair<int, string>?)Area)?.Key, pDisciplina = ((KeyValuePair<int, string>?)Disciplina)?.Key, pSituacao = ((KeyValuePair<int, string>?)Situacao)?.Key;
                if (pArea == 0)
                    pArea = null;
                if (pDisciplina == 0)
                    pDisciplina = null;
                if (pSituacao == 0)
                    pSituacao = null;

                aulas = await RestApi.Service.GetLessons(guid, pagina + 1, pArea, pDisciplina, pSituacao);
                // A null reply, or a null Aulas before the first load, throws here and is
                // swallowed by the catch.
                if (aulas.Count > 0)
                {
                    pagina++;
                    foreach (var aula in aulas)
                        Aulas.Add(aula);
                }
            }
            catch (Exception) { }

            IsBusy = false;
        }

        /// <summary>
        /// Replaces the collection instead of clearing it, so bindings see one property change. A
        /// failed request leaves an empty list.
        /// </summary>
        async Task CarregarAulas()
        {
            pagina = 1;

            List<Aula> aulas = null;
            try
            {

                int? pArea = ((KeyValuePair<int, string>?)Area)?.Key, pDisciplina = ((KeyValuePair<int, string>?)Disciplina)?.Key, pSituacao = ((KeyValuePair<int, string>?)Situacao)?.Key;
                if (pArea == 0)
                    pArea = null;
                if (pDisciplina == 0)
                    pDisciplina = null;
                if (pSituacao == 0)
                    pSituacao = null;

                aulas = await RestApi.Service.GetLessons(guid, pagina, pArea, pDisciplina, pSituacao);
            }
            catch (Exception) { }

            // The null fallback gives an empty list when GetLessons threw.
            Aulas = new ObservableCollection<Aula>(aulas ?? new List<Aula>());
        }

        /// <summary>
        /// Toggles the filter panel after the debounce delay.
        /// </summary>
        private async void OnAbrirFiltros(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                ExibirFiltros = !ExibirFiltros;
            }, 200);
        }

        /// <summary>
        /// Requires the main page to be a MasterDetailPage. Setting IsPresented opens its flyout.
        /// </summary>
        private void OnAbrirMenuClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                ((MasterDetailPage)Application.Current.MainPage).IsPresented = true;
            }, 200); 
        }

        private async void OnPageAppearingCommand(object obj)
        {
            // A non-null Aulas means the list was already loaded. Coming back to the page keeps
            // the filters, the loaded items and the page count.
            if (Aulas != null)
                return;

            await AguardarPage.Show("Aguarde um momento");

            // The file read sits outside the try block, so exceptions from it are not caught here.
            var arquivo = Path.Combine(FileSystem.AppDataDirectory, "user.json");
            var usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(arquivo));
            guid = usuario.Guid;

            List<Aula> aulas = null;
            try
            {

                // Unlike the other loads, this passes null as the page and does not map keys of 0
                // to null.
                aulas = await RestApi.Service.GetLessons(guid, null, ((KeyValuePair<int, string>?)Area)?.Key, ((KeyValuePair<int, string>?)Disciplina)?.Key, ((KeyValuePair<int, string>?)Situacao)?.Key);
            }
            catch (Exception) { }

            Aulas = new ObservableCollection<Aula>(aulas ?? new List<Aula>());

            await AguardarPage.Hide();
        }
    }
}
