/*
 * Checks the Calendário & Agenda screen, which combines events from the server with the user's
 * agenda in personalCalendar.json and saves the server events to calendar.json. AbrirCalendario
 * and ComAgenda are public fixtures. The first starts the app from a file map, can point
 * Settings.BaseUrl at an unserved path, and returns the view model once Itens is set. The second
 * adds a personal agenda to a user's files. AgendaSalva reads the agenda file back after the app
 * has rewritten it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HoraDoEnem.Models;
using HoraDoEnem.ViewModels;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;

namespace HoraDoEnem.Tests
{
    public class CalendarioTests
    {
        public static CalendarioViewModel AbrirCalendario(Dictionary<string, string> arquivos, bool servidorFora = false)
        {
            IniciarApp(arquivos);
            if (servidorFora)
                Settings.BaseUrl = UrlServidor + "inexistente/";
            Tocar("[menu]");
            Tocar("Calendário & Agenda");
            // Itens stays null until loading ends, so this single wait covers both the server path
            // and the saved-file fallback.
            Aguardar(() => (Pagina<CalendarioPage>()?.BindingContext as CalendarioViewModel)?.Itens != null, oQue: "calendário carregado");
            return (CalendarioViewModel)Pagina<CalendarioPage>().BindingContext;
        }

        public static Dictionary<string, string> ComAgenda(params Agenda[] eventos)
        {
            var arquivos = Usuario(GuidAna, "Ana Souza");
            arquivos["personalCalendar.json"] = JsonConvert.SerializeObject(eventos);
            return arquivos;
        }

        public static List<Agenda> AgendaSalva() =>
            JsonConvert.DeserializeObject<List<Agenda>>(File.ReadAllText(Arquivo("personalCalendar.json")));

        /// <summary>
        /// Single throws unless the day has exactly one item. Several events on one day therefore
        /// share that item, with their titles joined by a newline.
        /// </summary>
        static string TituloDoDia(CalendarioViewModel calendario, int dia) => calendario.Itens.Single(i => i.Data.Day == dia).Titulo;

        [Fact]
        public void BaixaOCalendarioNumeraOsEventosSemIdEMostraOMesAtual()
        {
            var hoje = DateTime.Today;
            var calendario = AbrirCalendario(ComAgenda(
                new Agenda { Id = 0, Titulo = "Revisão", Data = new DateTime(hoje.Year, 12, 18) },
                new Agenda { Id = 5, Titulo = "Simulado", Data = new DateTime(hoje.Year, 11, 8) },
                new Agenda { Id = 0, Titulo = "Redação", Data = new DateTime(hoje.Year, 12, 20) }));

            // Events saved with Id 0 are numbered after the largest existing Id, in list order.
            // With 5 already present, Revisão becomes 6 and Redação becomes 7, while Simulado
            // keeps 5.
            Assert.Equal(new[] { 6, 5, 7 }, AgendaSalva().Select(a => a.Id));
            // The six events from the test server are written to the local copy.
            Assert.Equal(6, JsonConvert.DeserializeObject<List<Agenda>>(File.ReadAllText(Arquivo("calendar.json"))).Count);
            // Mes holds a month-number and name pair, and it starts at the current month.
            Assert.Equal(hoje.Month, ((KeyValuePair<int, string>)calendario.Mes).Key);
            // Itens has one entry per day of the shown month.
            Assert.Equal(DateTime.DaysInMonth(hoje.Year, hoje.Month), calendario.Itens.Count);

            // Picking a month by name reloads Itens for that month.
            Tocar("[lista] ", "Dezembro");
            Aguardar(() => calendario.Itens.Count == 31 && calendario.Itens[0].Data.Month == 12, oQue: "dezembro");
            // The server event's title comes first and the personal event's title follows on a new
            // line. Pessoal flags the day as holding a personal event.
            Assert.Equal("Resultado da reaplicação\nRevisão", TituloDoDia(calendario, 18));
            Assert.True(calendario.Itens.Single(i => i.Data.Day == 18).Pessoal);
            Assert.True(NaTela("02 | ") && NaTela("| Gabaritos oficiais"));

            Tocar("[lista] ", "Novembro");
            Aguardar(() => calendario.Itens.Count == 30, oQue: "novembro");
            Assert.Equal("1º dia de provas\nSimulado", TituloDoDia(calendario, 8));
        }

        [Fact]
        public void SemServidorUsaOCalendarioSalvo()
        {
            var arquivos = Usuario(GuidAna, "Ana Souza");
            var hoje = DateTime.Today;
            // This event exists only in the saved file, so seeing its title on day 3 proves that
            // the fallback was read.
            arquivos["calendar.json"] = JsonConvert.SerializeObject(new[] { new Agenda { Id = 1, Titulo = "Guardado", Data = new DateTime(hoje.Year, hoje.Month, 3) } });

            var calendario = AbrirCalendario(arquivos, servidorFora: true);

            Assert.Equal("Guardado", TituloDoDia(calendario, 3));
        }
    }
}
