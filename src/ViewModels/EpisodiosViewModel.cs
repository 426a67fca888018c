/*
 * Loads TV episodes once and groups them by week for a grouped list. On first appearance it
 * fetches episodes for the user's Guid and caches them in episodes.json, falling back to that
 * cache when the request fails. Consecutive episodes with the same IdSemana form one
 * EpisodiosSemana group. IsEmpty and IsFilled are always set as opposites, so the view can switch
 * between the list and EmptyMessage. Selecting an episode, after a debounce, opens a VideoPage
 * with a YouTube embed URL and clears the selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace HoraDoEnem.ViewModels
{
    public class EpisodiosViewModel : BaseViewModel
    {
        public bool IsGroupingEnabled { get; } = true;

        private List<EpisodiosSemana> itens;
        public List<EpisodiosSemana> Itens
        {
            get { return itens; }
            set { SetProperty(ref itens, value); }
        }

        private bool isFilled;
        public bool IsFilled
        {
            get { return isFilled; }
            set { SetProperty(ref isFilled, value); }
        }

        private bool isEmpty;
        public bool IsEmpty
        {
            get { return isEmpty; }
            set { SetProperty(ref isEmpty, value); }
        }

        public string EmptyMessage
        {
            get { return "Não há episódios disponíveis no momento"; }
        }
        public DataTemplate GroupHeaderTemplate { get; } = new EpisodiosViewGroupTemplate();
        public DataTemplate ItemTemplate { get; } = new EpisodiosViewTemplate();

        public Command PageAppearingCommand { get; }
        public Command ItemAppearingCommand { get; }

        private Episodio selectedItem;
        public Episodio SelectedItem
        {
            get
            {
                return selectedItem;
            }
            // All the work is deferred by the debounce, so the getter still returns the old item
            // right after a set. The field is assigned directly, which is why OnPropertyChanged is
            // raised by hand. Assigning null inside the action goes back through this setter and
            // is handled by a further debounced call.
            set
            {
                DebounceDispatcher.Debounce(async () =>
                {
                    if (!Equals(selectedItem, value))
                    {
                        selectedItem = value;
                        if (value != null)
                        {
                            SelectedItem = null;
                            await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new VideoPage(value.Titulo, "https://www.youtube.com/embed/" + value.IdVideo));
                        }

                        OnPropertyChanged(nameof(SelectedItem));
                    }
                }, 200);
            }
        }

        public EpisodiosViewModel()
        {
            Title = "Hora do Enem na TV";

            PageAppearingCommand = new Command(OnPageAppearing);
        }

        private async void OnPageAppearing(object obj)
        {
            // A non-null Itens means episodes were already loaded, so later appearances keep the
            // existing groups.
            if (Itens != null)
                return;

            await AguardarPage.Show("Aguarde um momento");

            var arquivo = Path.Combine(FileSystem.AppDataDirectory, "user.json");
			// The user file is read outside the try block, so its exceptions are not caught here.
			var usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(arquivo));

            arquivo = Path.Combine(FileSystem.AppDataDirectory, "episodes.json");
            List<Episodio> episodios = null;
            try
            {
                episodios = await RestApi.Service.GetEpisodes(usuario.Guid);
                // A failure while writing the cache also enters the catch. In that case the
                // fetched list is replaced by the older cache if one exists.
                File.WriteAllText(arquivo, JsonConvert.SerializeObject(episodios));
            }
            catch (Exception)
            {
                if (File.Exists(arquivo))
                    episodios = JsonConvert.DeserializeObject<List<Episodio>>(File.ReadAllText(arquivo));
            }

            if (episodios == null)
                episodios = new List<Episodio>();

            var resultado = new List<EpisodiosSemana>();

            // Groups are built only from adjacent entries. A sequence of IdSemana 1, 1, 2, 1 gives
            // three groups (1, 2, 1), so the order returned by the API decides the grouping.
            if (episodios.Count > 0)
            {
                var episodiosSemana = new EpisodiosSemana { IdSemana = episodios.First().IdSemana };
                resultado.Add(episodiosSemana);

                foreach (var episodio in episodios)
                {
                    if (episodio.IdSemana != episodiosSemana.IdSemana)
                    {
                        episodiosSemana = new EpisodiosSemana { IdSemana = episodio.IdSemana };
                        resultado.Add(episodiosSemana);
                    }

                    // Adds a copy with only these six properties set, not the original object.
                    episodiosSemana.Add(
                        new Episodio
                        {
                            Id = episodio.Id,
                            IdSemana = episodio.IdSemana,
                            Titulo = episodio.Titulo,
                            Disciplina = episodio.Disciplina,
                            NomeProfessor = episodio.NomeProfessor,
                            IdVideo = episodio.IdVideo
                        });
                }
            }

            // Set before Itens, so the empty and filled flags are already correct when the list
            // changes.
            IsEmpty = episodios.Count == 0;
            IsFilled = !IsEmpty;
            Itens = resultado;

            await AguardarPage.Hide();
        }
	}
}
