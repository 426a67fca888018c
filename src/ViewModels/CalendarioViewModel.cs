/*
 * Builds a month view of calendar entries from two JSON files in app data: calendar.json, a cached
 * copy of the service calendar, and personalCalendar.json, the user's own entries. On first
 * appearance the service calendar is downloaded and cached, personal entries with Id 0 get ids,
 * and then the current month is selected. Selecting a month through Mes rebuilds Itens with one
 * Agenda per day, merging titles from both files. Selecting a personal day opens AgendaPage for
 * that date, while NovoCommand opens it without one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using RestApi;
using Xamarin.Forms;

using Xamarin.Essentials;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.ViewModels
{
    public class CalendarioViewModel : BaseViewModel
    {
        public List<KeyValuePair<int, string>> meses;
        /// <summary>
        /// Typed as object, but AtualizaEventos casts it to KeyValuePair&lt;int, string&gt; and
        /// uses Key as the month number, so only items from Meses fit.
        /// </summary>
        private object mes;

        public List<KeyValuePair<int, string>> Meses
        {
            get => meses;
            set => SetProperty(ref meses, value);
        }

        public object Mes
        {
            get => mes;
            set
            {
                // Only a different month triggers a rebuild, which is handed to DebounceDispatcher
                // with 200.
                if(mes != value)
                {
                    SetProperty(ref mes, value);

                    DebounceDispatcher.Debounce(async () =>
                    {
                        AtualizaEventos();
                    }, 200);
                }
            }
        }

        /// <summary>
        /// Either file may be missing, and its entries are then skipped. Entries match a day by
        /// month and day only, ignoring the year. Each day of the chosen month in the current year
        /// yields one item, even when it has no title.
        /// </summary>
        public async void AtualizaEventos()
        {
            await AguardarPage.Show("Aguarde um momento");
            string file = Path.Combine(FileSystem.AppDataDirectory, "calendar.json");

            List<Agenda> Calendar = null;

            if(File.Exists(file))
            {
                Calendar = JsonConvert.DeserializeObject<List<Agenda>>(File.ReadAllText(file));
            }

            file = Path.Combine(FileSystem.AppDataDirectory, "personalCalendar.json");
            List<Agenda> PersonalCalendar = null;

            if(File.Exists(file))
            {
                PersonalCalendar = JsonConvert.DeserializeObject<List<Agenda>>(File.ReadAllText(file));
            }

            List<Agenda> itens = new List<Agenda>();

            
            // Runs from day 1 to DaysInMonth, e.g. February in a leap year gives 29 items.
            for(var i = new DateTime(DateTime.Today.Year, ((KeyValuePair<int, string>)Mes).Key, 1); i <= new DateTime(DateTime.Today.Year, ((KeyValuePair<int, string>)Mes).Key, DateTime.DaysInMonth(DateTime.Today.Year, ((KeyValuePair<int, string>)Mes).Key)); i = i.AddDays(1))
            {
                string titulo = string.Empty;

                if(Calendar != null)
                    foreach (var day in Calendar)
                    {
                    // When several service entries share a day, the title of the last one wins.
                    if (day.Data.Month == ((KeyValuePair<int, string>)Mes).Key && i.Day == day.Data.Day)
                    {
                        titulo = day.Titulo;
                    }
                }

                var isPersonal = false;

                if (PersonalCalendar != null)
                    foreach (var day in PersonalCalendar)
                    {
                        if (day.Data.Month == ((KeyValuePair<int, string>)Mes).Key && i.Day == day.Data.Day)
                        {
                            isPersonal = true;
                            // Personal titles are added after any service title, one per line,
                            // e.g. "Prova\nEstudar".
                            titulo = titulo + (string.IsNullOrEmpty(titulo) ? "" : "\n") +  day.Titulo;
                        }
                    }

                itens.Add(new Agenda()
                {
                    Data = i,
                    Titulo = titulo,
                    Pessoal = isPersonal
                });
            }

            Itens = itens;
            await AguardarPage.Hide();
        }

        public List<Agenda> itens;

        public List<Agenda> Itens
        {
            get => itens;
            set => SetProperty(ref itens, value);
        }

        // INDICA QUE A TELA FOI EXIBIDA
        public Command AppearingCommand { get; }
        // NOVO ITEM DA AGENDA
        public Command NovoCommand { get; }

        public CalendarioViewModel()
        {
            Title = "Calendário & Agenda";

            AppearingCommand = new Command(OnAppearing);

            NovoCommand = new Command(OnNewItem);

            // Keys 1 to 12 are the month numbers that AtualizaEventos passes to DateTime.
            Dictionary<int, string> months = new Dictionary<int, string>();

            months.Add(1, "Janeiro");
            months.Add(2, "Fevereiro");
            months.Add(3, "Março");
            months.Add(4, "Abril");
            months.Add(5, "Maio");
            months.Add(6, "Junho");
            months.Add(7, "Julho");
            months.Add(8, "Agosto");
            months.Add(9, "Setembro");
            months.Add(10, "Outubro");
            months.Add(11, "Novembro");
            months.Add(12, "Dezembro");

            Meses = months.ToList();
        }

        /// <summary>
        /// Passes null instead of a date, unlike the path in SelectedItem that opens AgendaPage for
        /// an existing day.
        /// </summary>
        private void OnNewItem(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                await ((FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(new AgendaPage(null));
            }, 200);
        }

        Agenda selectedItem;

        public Agenda SelectedItem
        {
            get => selectedItem;
            set
            {
                // The work runs through DebounceDispatcher. The value is stored, null is assigned
                // back through the property, and only days marked Pessoal open AgendaPage with
                // that day's date. Days with only service entries open nothing.
                DebounceDispatcher.Debounce(async () =>
                {
                    if (!Equals(selectedItem, value))
                    {
                        selectedItem = value;

                        if (value != null)
                        {
                            SelectedItem = null;

                        }
                        if (value != null && value.Pessoal)
                            await ((FlyoutPage)RootPage).Detail.Navigation.PushModalAsync(new AgendaPage(value.Data));

                        OnPropertyChanged(nameof(SelectedItem));
                    }
                }, 200);
            }
        }

        private async void OnAppearing(object obj)
        {
            // Loads only on the first appearance, while Itens is still null.
            if(Itens == null)
            {
                await AguardarPage.Show("Aguarde um momento");

                string arquivo = Path.Combine(FileSystem.AppDataDirectory, "user.json");
                Usuario Usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(arquivo));

                arquivo = Path.Combine(FileSystem.AppDataDirectory, "calendar.json");

                List<Agenda> Calendar = null;

                // A failed download is ignored, which leaves any earlier calendar.json in place
                // for AtualizaEventos.
                try
                {
                    Calendar = await Service.GetCalendar(Usuario.Guid);

                    File.WriteAllText(arquivo, JsonConvert.SerializeObject(Calendar));
                }
                catch (Exception ex)
                {

                }

                arquivo = Path.Combine(FileSystem.AppDataDirectory, "personalCalendar.json");
                if (File.Exists(arquivo))
                {
                    List<Agenda> PersonalCalendar = JsonConvert.DeserializeObject<List<Agenda>>(File.ReadAllText(arquivo));
                    // Each entry with Id 0 gets one more than the current maximum, recomputed per
                    // item, so ids {3, 0, 0} become {3, 4, 5}.
                    if(PersonalCalendar.Any(c => c.Id == 0))
                    {
                        foreach(var item in PersonalCalendar.Where(c => c.Id == 0))
                        {
                            item.Id = PersonalCalendar.Max(c => c.Id) + 1;
                        }
                    }

                    // The file is rewritten even when no id changed.
                    File.WriteAllText(arquivo, JsonConvert.SerializeObject(PersonalCalendar));
                }

                await AguardarPage.Hide();

                // Mes is set last, after both files are written, and the setter then starts
                // AtualizaEventos for the current month.
                Mes = Meses.First(c => c.Key == DateTime.Today.Month);
            }
        }
    }
}
