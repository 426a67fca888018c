/*
 * Drives the agenda form as a user would, through the text screen: it taps and types on lines
 * found by their text using Tocar, Digitar and Aguardar, then checks the form's view model, the
 * saved agenda and the calendar. Each test first opens the calendar with AbrirCalendario from
 * CalendarioTests, on the files from ComAgenda or Usuario, and reads the saved events back with
 * AgendaSalva. The steps must follow the screen's order: a line has to be visible before Tocar can
 * act on it. Tests that swap in the Lembretes recorder for INotificationManager put
 * NotificationManager back in a finally block, so later tests get the usual manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HoraDoEnem.Models;
using HoraDoEnem.Services;
using HoraDoEnem.ViewModels;
using HoraDoEnem.Views;
using Telefone;
using Xamarin.Forms;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;
using static HoraDoEnem.Tests.CalendarioTests;

namespace HoraDoEnem.Tests
{
    public class AgendaTests
    {
        /// <summary>
        /// Null while no AgendaPage is visible, so Aguardar can poll it both for the form opening
        /// and for the form closing.
        /// </summary>
        static AgendaViewModel Formulario() => (AgendaViewModel)Pagina<AgendaPage>()?.BindingContext;

        static AgendaViewModel AbrirNovo(CalendarioViewModel calendario)
        {
            // The "[+]" line is the add icon, since Tela shows that glyph as "[+]"; the form opens
            // asynchronously, so the wait comes before its view model is read.
            Tocar("[+]");
            Aguardar(() => Formulario() != null, oQue: "formulário");
            return Formulario();
        }

        static void Preencher(string titulo, string data, string hora)
        {
            // An empty field shows as "[campo] (placeholder)", so "[campo] ()" finds the first
            // empty Entry with no placeholder (the title here), and the date and time fields are
            // found by their mask hints. A null argument leaves that field untouched.
            if (titulo != null) Digitar("[campo] ()", titulo);
            if (data != null) Digitar("(dd/mm/aaaa)", data);
            if (hora != null) Digitar("(hh:mm)", hora);
        }

        [Fact]
        public void NovoEventoGravaComOProximoIdFechaEAtualizaOCalendario()
        {
            int ano = DateTime.Today.Year;
            // An existing event with Id 4 is there so the new one must take Id 5, one past the
            // highest.
            var calendario = AbrirCalendario(ComAgenda(new Agenda { Id = 4, Titulo = "Antigo", Data = new DateTime(ano, 2, 1) }));
            var formulario = AbrirNovo(calendario);
            Assert.Equal("Nova agenda", formulario.Title);

            // Only digits are typed; the form's masks add the separators, turning "0503" plus the
            // year into "05/03/yyyy" and "0930" into "09:30".
            Preencher("Simulado", "0503" + ano, "0930");
            Digitar("[texto]", "Sala 3");
            Assert.Equal("05/03/" + ano, formulario.Data);
            Assert.Equal("09:30", formulario.Hora);
            Tocar("[botão] Salvar");

            Aguardar(() => Pagina<AgendaPage>() == null, oQue: "formulário fechado");
            var novo = AgendaSalva().Single(a => a.Titulo == "Simulado");
            Assert.Equal(5, novo.Id);
            Assert.Equal(new DateTime(ano, 3, 5), novo.Data);
            Assert.Equal(new TimeSpan(9, 30, 0), novo.Hora.Value.TimeOfDay);
            Assert.Equal("Sala 3", novo.Descricao);

            // Picks March in the first list on screen, so the calendar shows that month and the
            // new event on the 5th can appear among its items.
            Tocar("[lista] ", "Março");
            Aguardar(() => calendario.Itens.Any(i => i.Data.Month == 3 && i.Data.Day == 5 && i.Titulo == "Simulado"), oQue: "evento no calendário");
        }

        [Fact]
        public void DataEHoraSaoValidadasComAsMascaras()
        {
            var formulario = AbrirNovo(AbrirCalendario(Usuario(GuidAna, "Ana Souza")));

            // Saving an empty form flags title and date as required, while an empty time is no
            // error.
            Tocar("[botão] Salvar");
            Aguardar(() => formulario.ErroTitulo == "Obrigatório" && formulario.ErroData == "Obrigatório", oQue: "obrigatórios");
            Assert.Equal("", formulario.ErroHora);

            // The masks accept any digits, so 31 February and 25:00 reach the form as typed and
            // are only rejected as "Inválido" when saving.
            Preencher("Prova", "31022026", "2500");
            Assert.Equal("31/02/2026", formulario.Data);
            Assert.Equal("25:00", formulario.Hora);
            Tocar("[botão] Salvar");
            Aguardar(() => formulario.ErroData == "Inválido" && formulario.ErroHora == "Inválido", oQue: "inválidos");
            Assert.Equal("", formulario.ErroTitulo);

            // Fields are found by their current text here. Clearing the time with "" still lets
            // the save go through, and the event keeps a null Hora.
            Digitar("[campo] 31/02/2026", "28022026");
            Digitar("[campo] 25:00", "");
            Tocar("[botão] Salvar");
            Aguardar(() => Pagina<AgendaPage>() == null, oQue: "sem hora também grava");
            Assert.Null(AgendaSalva().Single().Hora);
        }

        [Fact]
        public void DiaOcupadoMostraNaoDisponivelENadaGrava()
        {
            int ano = DateTime.Today.Year;
            var formulario = AbrirNovo(AbrirCalendario(ComAgenda(new Agenda { Id = 1, Titulo = "Já marcado", Data = new DateTime(ano, 3, 5) })));

            // Same day as the stored event; the time is left empty, so only the date can fail.
            Preencher("Outro", "0503" + ano, null);
            Tocar("[botão] Salvar");

            Aguardar(() => formulario.ErroData == "Não disponível", oQue: "dia ocupado");
            // The file still holds just the old event, and the form stays open for the user to
            // change the date.
            Assert.Equal(new[] { "Já marcado" }, AgendaSalva().Select(a => a.Titulo));
            Assert.NotNull(Pagina<AgendaPage>());
        }

        [Fact]
        public void DiaComEventoAbreAEdicaoQueMantemOIdEExcluirPedeConfirmacao()
        {
            var hoje = DateTime.Today;
            var dia = new DateTime(hoje.Year, hoje.Month, 18);
            var calendario = AbrirCalendario(ComAgenda(new Agenda { Id = 3, Titulo = "Revisão", Descricao = "Capítulo 2", Data = dia, Hora = new DateTime(1, 1, 1, 14, 0, 0) }));

            // A calendar line starts with the day, then the weekday in the current culture; Tocar
            // matches any line containing this text and takes the first one.
            Tocar(dia.ToString("dd") + " | " + dia.ToString("ddd") + " | ");
            Aguardar(() => Formulario() != null, oQue: "edição");
            var formulario = Formulario();
            Assert.Equal("Alterando agenda", formulario.Title);
            // When editing, the date field is shown blocked, so typing into it is ignored.
            Assert.True(NaTela("[campo] " + dia.ToString("dd/MM/yyyy") + " (bloqueado)"));
            Assert.Equal(("Revisão", "Capítulo 2", "14:00"), (formulario.Titulo, formulario.Descricao, formulario.Hora));

            Digitar("[campo] Revisão", "Revisão geral");
            Tocar("[botão] Salvar");
            Aguardar(() => Pagina<AgendaPage>() == null, oQue: "edição gravada");
            Assert.Equal((3, "Revisão geral"), (AgendaSalva().Single().Id, AgendaSalva().Single().Titulo));
            Aguardar(() => calendario.Itens.Single(i => i.Data.Day == 18).Titulo.EndsWith("Revisão geral"), oQue: "calendário atualizado");

            // Only the day is matched this time, as the line's title part has changed after the
            // edit.
            Tocar(dia.ToString("dd") + " | ");
            Aguardar(() => Formulario() != null, oQue: "edição de novo");
            Tocar("[botão] Excluir");
            // Declining closes the dialog and deletes nothing.
            Tocar("[botão] Não, mantenha o evento");
            Aguardar(() => Popup<DialogoPage>() == null, oQue: "diálogo fechado");
            Assert.Single(AgendaSalva());

            var lembretes = new Lembretes();
            // The recorder takes the place of the notification manager only for the deletion, so
            // the cancelled reminder can be checked; the finally block restores
            // NotificationManager even if the wait times out.
            DependencyService.RegisterSingleton<INotificationManager>(lembretes);
            try
            {
                Tocar("[botão] Excluir");
                Tocar("[botão] Sim, exclua o evento");
                Aguardar(() => Pagina<AgendaPage>() == null, oQue: "evento excluído");
            }
            finally
            {
                DependencyService.Register<INotificationManager, NotificationManager>();
            }
            Assert.Empty(AgendaSalva());
            // The reminder is cancelled under the event's own Id, 3.
            Assert.Equal(new[] { 3 }, lembretes.Cancelados);
            Aguardar(() => !calendario.Itens.Single(i => i.Data.Day == 18).Pessoal, oQue: "calendário sem o evento");
        }

        [Fact]
        public void LembreteDeEventoEditadoDisparaODialogoComTituloEDescricao()
        {
            var hoje = DateTime.Today;
            // Interval 2 puts the reminder at the event's own time (see the last test), here today
            // at 00:00, a time already past, so the reminder's dialog is awaited right after
            // saving.
            AbrirCalendario(ComAgenda(new Agenda { Id = 2, Titulo = "Estudar química", Descricao = "Estequiometria", Data = hoje, Hora = new DateTime(1, 1, 1, 0, 0, 0), IntervaloLembrete = 2 }));

            Tocar(hoje.ToString("dd") + " | ");
            Aguardar(() => Formulario() != null, oQue: "edição");
            Tocar("[botão] Salvar");

            Aguardar(() => Popup<DialogoPage>() != null && NaTela("Estudar química") && NaTela("Estequiometria"), oQue: "diálogo do lembrete");
            Assert.Equal(2, AgendaSalva().Single().IntervaloLembrete);
            Tocar("[botão] Ok");
            Aguardar(() => Popup<DialogoPage>() == null, oQue: "diálogo fechado");

            // A reminder whose event is not in the file shows nothing, and the app goes on.
            bool recebido = false;
            // Listens on whatever manager is registered at this point, so the next step can tell
            // when the reminder has been handled.
            DependencyService.Get<INotificationManager>().NotificationReceived += (s, e) => recebido = true;
            // Id 9 is not in the saved agenda; the test waits for the reminder to arrive and then
            // checks that no dialog opened.
            new Agenda { Id = 9, Titulo = "Fora do arquivo", Data = hoje, IntervaloLembrete = 2 }.CriaLembrete();
            Aguardar(() => recebido, oQue: "lembrete sem evento tratado");
            Assert.Null(Popup<DialogoPage>());
        }

        /// <summary>
        /// Records what is scheduled and cancelled instead of notifying; it never raises
        /// NotificationReceived.
        /// </summary>
        class Lembretes : INotificationManager
        {
            public event EventHandler NotificationReceived;
            public List<(int id, DateTime quando)> Agendados { get; } = new List<(int, DateTime)>();
            public List<int> Cancelados { get; } = new List<int>();
            public void SendNotification(int id, string title, string message, DateTime notifyTime) => Agendados.Add((id, notifyTime));
            public void CancelNotification(int id) => Cancelados.Add(id);
        }

        [Fact]
        public void LembreteVemAntesDoEventoConformeOIntervalo()
        {
            var lembretes = new Lembretes();
            DependencyService.RegisterSingleton<INotificationManager>(lembretes);
            try
            {
                // Each Id equals its interval, so the order of the recorded times can be checked
                // against the ids. Intervals 2 to 8 give: at the event, then 5, 15 and 30 minutes,
                // 1 and 2 hours, and 1 day before; for example, interval 5 with the event at 09:30
                // gives 09:00.
                for (int intervalo = 2; intervalo <= 8; intervalo++)
                    new Agenda { Id = intervalo, Data = new DateTime(2026, 3, 5), Hora = new DateTime(1, 1, 1, 9, 30, 0), IntervaloLembrete = intervalo }.CriaLembrete();
                // An event with only an Id is enough to cancel its reminder; the recorder gets 9.
                new Agenda { Id = 9 }.CancelarLembrete();
            }
            finally
            {
                DependencyService.Register<INotificationManager, NotificationManager>();
            }

            var evento = new DateTime(2026, 3, 5, 9, 30, 0);
            Assert.Equal(new[] { evento, evento.AddMinutes(-5), evento.AddMinutes(-15), evento.AddMinutes(-30), evento.AddHours(-1), evento.AddHours(-2), evento.AddDays(-1) },
                lembretes.Agendados.Select(a => a.quando));
            Assert.Equal(Enumerable.Range(2, 7), lembretes.Agendados.Select(a => a.id));
            Assert.Equal(new[] { 9 }, lembretes.Cancelados);
        }
    }
}
