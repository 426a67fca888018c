/*
 * Builds the form used to create, edit or delete one personal calendar entry, with entries stored
 * as a JSON list in personalCalendar.json in the app data folder. When the constructor gets a
 * date, it switches to edit mode and fills the bound fields from the stored entry with that date.
 * Otherwise it starts an empty form. Saving and deleting both read the whole file, rebuild the
 * list, cancel or create reminders, and rewrite the file. They then close the modal page and ask
 * the calendar page's view model to reload. Dates act as keys: saving refuses a date that another
 * entry already uses.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class AgendaViewModel : BaseViewModel
    {

        /// <summary>
        /// Holds the selected reminder option. Save casts it back to KeyValuePair&lt;int,
        /// string&gt;, so it must always be one of the pairs from Intervalo.
        /// </summary>
        private object lembrete;
        public object Lembrete
        {
            get => lembrete;
            set => SetProperty(ref lembrete, value);
        }

        /// <summary>
        /// Reminder choices as key/label pairs. Key 1 means no reminder, and save creates a
        /// reminder only for keys above 1.
        /// </summary>
        private List<KeyValuePair<int, string>> intervalo;
        public List<KeyValuePair<int, string>> Intervalo
        {
            get => intervalo;
            set => SetProperty(ref intervalo, value);
        }

        private string titulo;
        public string Titulo
        {
            get => titulo;
            set => SetProperty(ref titulo, value);
        }

        private string erroTitulo;
        public string ErroTitulo
        {
            get => erroTitulo;
            set => SetProperty(ref erroTitulo, value);
        }

        private string descricao;
        public string Descricao
        {
            get => descricao;
            set => SetProperty(ref descricao, value);
        }

        private string data;
        public string Data
        {
            get => data;
            set => SetProperty(ref data, value);
        }

        private string erroData;
        public string ErroData
        {
            get => erroData;
            set => SetProperty(ref erroData, value);
        }

        private string hora;
        public string Hora
        {
            get => hora;
            set => SetProperty(ref hora, value);
        }

        private string erroHora;
        public string ErroHora
        {
            get => erroHora;
            set => SetProperty(ref erroHora, value);
        }

        public Command SalvarCommand { get; }
        public Command ExcluirCommand { get; }
        public bool Editando { get; set; }
        /// <summary>
        /// The date of the entry being edited. Delete needs it set, and save uses it to find the
        /// stored entry to replace.
        /// </summary>
        private DateTime? DataEditando { get; set; }
        /// <summary>
        /// Creates a new debounced command on every get, which closes the modal page on the master
        /// page's detail navigation.
        /// </summary>
        public Command BackMenuCommand
        {
            get
            {
                return new Command(() =>
                {
                    DebounceDispatcher.Debounce(async () =>
                    {
                        await ((MasterPage)Application.Current.MainPage).Detail.Navigation.PopModalAsync();
                    });
                });
            }
        }
        public AgendaViewModel(DateTime? DataEvento)
        {

            Dictionary<int, string> ListaIntervalo = new Dictionary<int, string>();
            ListaIntervalo.Add(1, "Não lembrar");
            ListaIntervalo.Add(2, "Na hora");
            ListaIntervalo.Add(3, "5 minutos antes");
            ListaIntervalo.Add(4, "15 minutos antes");
            ListaIntervalo.Add(5, "30 minutos antes");
            ListaIntervalo.Add(6, "1 hora antes");
            ListaIntervalo.Add(7, "2 hora antes");
            ListaIntervalo.Add(8, "no dia anterior");
            Intervalo = ListaIntervalo.ToList();

            Titulo = string.Empty;
            ErroTitulo = string.Empty;
            Descricao = string.Empty;
            Data = string.Empty;
            ErroData = string.Empty;
            Hora = string.Empty;
            ErroHora = string.Empty;

            if (DataEvento.HasValue)
            {
                Title = "Alterando agenda";
                Editando = true;
                DataEditando = DataEvento;

                // In edit mode the file is read only if it exists; otherwise the fields stay empty
                // and Lembrete stays null.
                string arquivo = Path.Combine(FileSystem.AppDataDirectory, "personalCalendar.json");

                if (File.Exists(arquivo))
                {
                    List<Agenda> listaAgenda = JsonConvert.DeserializeObject<List<Agenda>>(File.ReadAllText(arquivo));

                    foreach (var item in listaAgenda)
                    {
                        // Matching is by calendar day only. If several stored entries share the
                        // day, the last one in the file wins.
                        if (item.Data.Date == DataEvento.Value.Date)
                        {
                            // Written as dd/MM/yyyy, which the d/M/yyyy pattern in IsValidDate
                            // still accepts, so an unchanged date passes validation.
                            Data = DataEvento.Value.ToString("dd/MM/yyyy");

                            if (item.Hora.HasValue)
                            {
                                Hora = item.Hora.Value.ToString("HH:mm");
                            }
                            Titulo = item.Titulo;
                            Descricao = item.Descricao;
                            // A stored null interval maps to key 1, the no-reminder option.
                            Lembrete = Intervalo.First(c => c.Key == (item.IntervaloLembrete ?? 1));
                        }
                    }
                }
            }
            else
            {
                Title = "Nova agenda";
                // New entries default to the first listed option, the no-reminder choice.
                Lembrete = Intervalo[0];
            }

            SalvarCommand = new Command(OnSalvarClicked);
            ExcluirCommand = new Command(OnExcluirClicked);
        }


        /// <summary>
        /// Asks for confirmation in a popup. Only the first button (index 0) deletes.
        /// </summary>
        void OnExcluirClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {
                await PopupNavigation.Instance.PushAsync(new DialogoPage("Você está excluindo este evento, uma vez excluído não será possível recuperá-lo. Confirma a exclusão deste evento?", new string[] { "Sim, exclua o evento", "Não, mantenha o evento" }, async (i) =>
                {
                    await PopupNavigation.Instance.PopAsync();

                    if (i == 0)
                    {
                        await AguardarPage.Show("Aguarde um momento");
                        // Collects every entry whose day differs from DataEditando. The removed
                        // entries get their reminders cancelled instead.
                        List<Object> listaAgenda = new List<Object>();

                        string arquivo = Path.Combine(FileSystem.AppDataDirectory, "personalCalendar.json");
                        if (File.Exists(arquivo))
                        {
                            List<Agenda> calendario = JsonConvert.DeserializeObject<List<Agenda>>(File.ReadAllText(arquivo));

                            foreach (var item in calendario)
                            {
                                if (item.Data.Date != DataEditando.Value.Date)
                                {
                                    listaAgenda.Add(item);
                                }
                                else
                                {
                                    item.CancelarLembrete();
                                }
                            }
                        }
                        // The file is rewritten even when it did not exist before, in which case
                        // it ends up holding an empty list.
                        File.WriteAllText(arquivo, JsonConvert.SerializeObject(listaAgenda));

                        await AguardarPage.Hide();
                        await ((MasterPage)Application.Current.MainPage).Detail.Navigation.PopModalAsync();
                        ((((MasterPage)Application.Current.MainPage).Detail as NavigationPage).CurrentPage.BindingContext as CalendarioViewModel).AtualizaEventos();
                    }
                }));

            });
        }

        /// <summary>
        /// Validates the fields, then rebuilds the whole entry list before writing it back. In edit
        /// mode the entry for DataEditando is replaced by the form values and keeps its Id. Any
        /// other entry already on the chosen day aborts the save with "Não disponível" and writes
        /// nothing.
        /// </summary>
        void OnSalvarClicked(object obj)
        {
            DebounceDispatcher.Debounce(async () =>
            {

                // Set once an entry has been replaced or added. It decides whether the calendar
                // view is told to reload after the modal closes.
                bool atualizar = false;

                // Title is required, date is required and must match d/M/yyyy, and time is
                // optional but must match H:m when given.
                ErroTitulo = string.IsNullOrWhiteSpace(Titulo) ? "Obrigatório" : "";
                ErroData = string.IsNullOrWhiteSpace(Data) ? "Obrigatório" : !IsValidDate(Data) ? "Inválido" : "";
                ErroHora = (!string.IsNullOrWhiteSpace(Hora) && !IsValidTime(Hora)) ? "Inválido" : "";

                if (string.IsNullOrEmpty(ErroTitulo) && string.IsNullOrEmpty(ErroData) && string.IsNullOrEmpty(ErroHora))
                {
                    await AguardarPage.Show("Aguarde um momento");
                    List<Agenda> novoCalendario = new List<Agenda>();

                    string arquivo = Path.Combine(FileSystem.AppDataDirectory, "personalCalendar.json");
                    if (File.Exists(arquivo))
                    {
                        List<Agenda> calendario = JsonConvert.DeserializeObject<List<Agenda>>(File.ReadAllText(arquivo));

                        // ParseExact gives midnight, so comparing it with item.Data.Date below
                        // matches on the day alone.
                        DateTime dataSalvar = DateTime.ParseExact(Data, "d/M/yyyy", CultureInfo.InvariantCulture);

                        foreach (var item in calendario)
                        {
                            // The edited entry is handled before the clash check, so keeping its
                            // own date never counts as a conflict.
                            if (DataEditando.HasValue && item.Data.Date == DataEditando.Value.Date)
                            {
                                DateTime? Horario = null;

                                if (!string.IsNullOrEmpty(Hora))
                                {
                                    // For example, "7:5" splits into [7, 5] and becomes 07:05 on
                                    // the year-one placeholder date; only the time part is
                                    // meaningful.
                                    int[] array = Hora.Split(':').Select(s => int.Parse(s)).ToArray();
                                    Horario = new DateTime(1, 1, 1, array[0], array[1], 0);
                                }

                                var intervalo = ((KeyValuePair<int, string>)Lembrete).Key;

                                var notificacaoAlterar = new Agenda
                                {
                                    Id = item.Id,
                                    Titulo = Titulo,
                                    Data = dataSalvar,
                                    Hora = Horario,
                                    Descricao = Descricao,
                                    IntervaloLembrete = intervalo,
                                };
                                novoCalendario.Add(notificacaoAlterar);

                                // Any existing reminder is cancelled first, so changing the
                                // interval or date does not leave the old one behind.
                                notificacaoAlterar.CancelarLembrete();
                                atualizar = true;

                                if (intervalo > 1)
                                {
                                    notificacaoAlterar.CriaLembrete();
                                }
                                continue;
                            }

                            // Any other entry already on the target day blocks the save. The
                            // method returns before the file is written, so nothing is changed.
                            if (item.Data.Date == dataSalvar)
                            {
                                ErroData = "Não disponível";
                                await AguardarPage.Hide();
                                return;
                            }

                            // Untouched entries are copied with a null interval normalised to 1.
                            novoCalendario.Add(new Agenda
                            {
                                Id = item.Id,
                                Titulo = item.Titulo,
                                Data = item.Data,
                                Hora = item.Hora,
                                Descricao = item.Descricao,
                                IntervaloLembrete = item.IntervaloLembrete ?? 1,
                            });
                        }
                    }

                    // Only new entries are appended here. If editing found no stored match,
                    // nothing is added and atualizar stays false.
                    if (!DataEditando.HasValue)
                    {

                        DateTime? Horario = null;

                        if (!string.IsNullOrEmpty(Hora))
                        {
                            int[] array = Hora.Split(':').Select(s => int.Parse(s)).ToArray();
                            Horario = new DateTime(1, 1, 1, array[0], array[1], 0);
                        }
                        var intervalo = ((KeyValuePair<int, string>)Lembrete).Key;
                        var dataSalvar = DateTime.ParseExact(Data, "d/M/yyyy", CultureInfo.InvariantCulture);
                        // New Ids continue from the highest existing one: Ids 1, 2 and 5 give 6,
                        // and an empty list gives 1.
                        int id = novoCalendario.Count > 0 ? novoCalendario.Max(c => c.Id) + 1 : 1;

                        var item = new Agenda
                        {
                            Id = id,
                            Titulo = Titulo,
                            Data = dataSalvar,
                            Hora = Horario,
                            Descricao = Descricao,
                            IntervaloLembrete = intervalo,
                        };

                            novoCalendario.Add(item);
                        atualizar = true;

                        if (intervalo>1)
                            {
                                item.CriaLembrete();
                            }
                    }

                    // If the file did not exist, this creates it with just the entry built above.
                    File.WriteAllText(arquivo, JsonConvert.SerializeObject(novoCalendario));
                    await AguardarPage.Hide();
                    await ((MasterPage)Application.Current.MainPage).Detail.Navigation.PopModalAsync();

                    if(atualizar)
                    {
                        ((((MasterPage)Application.Current.MainPage).Detail as NavigationPage).CurrentPage.BindingContext as CalendarioViewModel).AtualizaEventos();
                    }



                }
            });
        }

        bool IsValidDate(string data)
        {
            DateTime parsedDate;
            return DateTime.TryParseExact(data, "d/M/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedDate);
        }

        bool IsValidTime(string hora)
        {
            DateTime parsedTime;
            // H:m accepts one- or two-digit parts, so both "7:5" and "07:05" are valid.
            return DateTime.TryParseExact(hora, "H:m", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime);
        }
    }
}
