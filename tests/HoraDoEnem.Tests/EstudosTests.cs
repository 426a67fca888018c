/*
 * Exercises the Estudos tab: the lesson list in CentroEstudosViewModel with its area, subject and
 * status filters and its paging. It also covers a lesson's parts, materials, skills and questions,
 * and the Ficha de Acompanhamento page. CentroEstudos fetches the view model from the running App
 * through Plataforma.Executar, so the waits can poll it while the app updates it. Each test starts
 * from Ana's saved user. Tokenised URLs are checked by fetching them with Baixar. Failure cases
 * switch Settings.BaseUrl to SemRede or an unserved path and expect the error dialog with no wait
 * popup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HoraDoEnem.Controls;
using HoraDoEnem.Models;
using HoraDoEnem.ViewModels;
using HoraDoEnem.Views;
using Telefone;
using Xamarin.Forms;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;

namespace HoraDoEnem.Tests
{
    public class EstudosTests
    {
        static CentroEstudosViewModel CentroEstudos() => Plataforma.Executar(() => ((App)Application.Current).CentroEstudosViewModel);

        /// <summary>
        /// A null Aulas counts as not yet loaded. Titles must match in order, and calling this with
        /// no titles matches an empty list.
        /// </summary>
        static bool AulasSao(params string[] titulos) =>
            CentroEstudos().Aulas != null && CentroEstudos().Aulas.Select(a => a.Titulo).SequenceEqual(titulos);

        /// <summary>
        /// The list entry is tapped by its title. Seeing Parte 1 marks the lesson page as loaded.
        /// </summary>
        static void AbrirAula(string titulo)
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));
            Tocar("[aba] Estudos");
            Tocar("Título: " + titulo);
            Aguardar(() => NaTela("Parte 1"), oQue: "aula carregada");
        }

        [Fact]
        public void CartaoDaAreaAbreOCentroDeEstudosComAArea()
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));

            // Tapping the area card on the guide switches to Estudos with that area already
            // filtered.
            Tocar("Ciências da Natureza e suas Tecnologias");

            Aguardar(() => Pagina<CentroEstudos>() != null, oQue: "aba Estudos");
            Aguardar(() => AulasSao("Ecologia", "Estequiometria", "Cinemática"), oQue: "aulas da área 2");
            // The subject list starts with an empty entry, which clears the filter, followed by
            // the area's subjects.
            Assert.Equal(new[] { "", "Biologia", "Química", "Física" }, CentroEstudos().Disciplinas.Select(d => d.Value));
        }

        [Fact]
        public void FichaDeAcompanhamentoAbreAPaginaDoToken()
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));

            Tocar("Ficha de Acompanhamento");

            Aguardar(() => Pagina<FichaDesempenhoPage>() != null && ((FichaDesempenhoViewModel)Pagina<FichaDesempenhoPage>().BindingContext).Url != null, oQue: "ficha");
            string url = ((FichaDesempenhoViewModel)Pagina<FichaDesempenhoPage>().BindingContext).Url;
            Assert.StartsWith(Settings.BaseUrl + "usuario/pagina?token=", url);
            Assert.Contains("Ana Souza: 2 aula(s) estudada(s)", Baixar(url));

            Tocar("[voltar]");
            Settings.BaseUrl = SemRede;
            Tocar("Ficha de Acompanhamento");
            Aguardar(() => NaTela("Infelizmente não foi possível acessar este recurso") && Popup<AguardarPage>() == null, oQue: "sem rede, diálogo e sem espera");
        }

        [Fact]
        public void FiltrosDeAreaDisciplinaESituacaoEAEntradaVaziaQueLimpa()
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));
            Tocar("[aba] Estudos");
            // The first page holds five lessons.
            Aguardar(() => CentroEstudos().Aulas?.Count == 5, oQue: "página 1");
            Assert.Equal("Já estudei", CentroEstudos().Aulas[0].Situacao);

            Tocar("Filtrar Conteúdo");
            // The first argument finds the picker by the text it shows, and the second names the
            // option to choose.
            Tocar("[lista] (nada escolhido) — opções: (vazio) | Humanas", "Humanas");
            Aguardar(() => AulasSao("Brasil Colônia", "Clima e vegetação", "Ética e política"), oQue: "área Humanas");
            Tocar("opções: (vazio) | História", "História");
            Aguardar(() => AulasSao("Brasil Colônia"), oQue: "disciplina História");
            // Adding the status filter to História leaves no lessons, which checks that the
            // filters combine.
            Tocar("opções: (vazio) | O que já estudei", "O que pretendo estudar");
            Aguardar(() => AulasSao(), oQue: "nenhuma de História a estudar");

            // Choosing (vazio) sets Situacao to null at once, and the list then reloads. The
            // filters are cleared from the most specific to the least.
            Tocar("opções: (vazio) | O que já estudei", "(vazio)");
            Assert.Null(CentroEstudos().Situacao);
            Aguardar(() => AulasSao("Brasil Colônia"), oQue: "situação limpa");
            Tocar("opções: (vazio) | História", "(vazio)");
            Aguardar(() => AulasSao("Brasil Colônia", "Clima e vegetação", "Ética e política"), oQue: "disciplina limpa");
            Tocar("opções: (vazio) | Humanas", "(vazio)");
            // With the area cleared there are five lessons again, drawn from more than one area.
            Aguardar(() => CentroEstudos().Aulas.Count == 5 && CentroEstudos().Aulas.Select(a => a.Area).Distinct().Count() > 1, oQue: "área limpa");
        }

        [Fact]
        public void FimDaListaAcrescentaAProximaPaginaAteAcabar()
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));
            Tocar("[aba] Estudos");
            Aguardar(() => CentroEstudos().Aulas?.Count == 5, oQue: "página 1");

            // Each scroll to the end appends the next page. The count goes 5, then 10, then 12,
            // because the third page is short.
            Tocar("[rolar até o fim da lista]");
            Aguardar(() => CentroEstudos().Aulas.Count == 10, oQue: "página 2");
            Tocar("[rolar até o fim da lista]");
            Aguardar(() => CentroEstudos().Aulas.Count == 12 && !CentroEstudos().IsBusy, oQue: "página 3");
            Tocar("[rolar até o fim da lista]");
            // A fourth scroll fetches an empty page. Waiting on IsBusy lets that fetch finish
            // before checking that ids still run 1 to 12, with nothing added or repeated.
            Aguardar(() => !CentroEstudos().IsBusy, oQue: "página vazia");

            Assert.Equal(Enumerable.Range(1, 12), CentroEstudos().Aulas.Select(a => a.Id));
        }

        [Fact]
        public void AulaMostraPartesMateriaisEHabilidadesETrocaDeVideo()
        {
            AbrirAula("Brasil Colônia");
            var aula = (AulaViewModel)Pagina<AulaPage>().BindingContext;

            Assert.Equal("Brasil Colônia", aula.Title);
            Assert.True(NaTela("Parte 2") && NaTela("Ler Material 1"));
            // Skill keys keep the server's order.
            Assert.Equal(new[] { "H7", "C2" }, aula.Habilidades.Select(h => h.Key));
            // Url is filled in after the page opens, with a token-bearing address for part 1's
            // video.
            Aguardar(() => aula.Url.Contains("token="), oQue: "vídeo inicial");
            Assert.Contains("Vídeo 101", Baixar(aula.Url));

            // The first URL is kept so that the wait below can detect the switch to part 2.
            string primeiro = aula.Url;
            Tocar("Parte 2");
            Aguardar(() => aula.Url != primeiro, oQue: "vídeo da parte 2");
            Assert.Contains("Vídeo 102", Baixar(aula.Url));
        }

        [Fact]
        public void MaterialEHabilidadeAbremOPdfBaixadoEASetaVolta()
        {
            AbrirAula("Brasil Colônia");
            byte[] doServidor = File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, "arquivos", "material-humanas.pdf"));

            Tocar("Ler Material 1");
            Aguardar(() => Pagina<PdfPage>()?.Title == "Brasil Colônia", oQue: "PDF do material");
            string arquivo = null;
            // Arquivo is set once the download ends. Assigning it inside the lambda keeps the path
            // for the asserts that follow.
            Aguardar(() => (arquivo = ((PdfViewModel)Pagina<PdfPage>().BindingContext).Arquivo) != null, oQue: "arquivo baixado");
            Assert.Equal(doServidor, File.ReadAllBytes(arquivo));
            Assert.True(NaTela("[PDF] " + arquivo));

            Tocar("[voltar]");
            Aguardar(() => Pagina<AulaPage>() != null, oQue: "volta à aula");
            Tocar("C2");
            // A path starting with / shows the viewer received the downloaded local file, not a
            // web address.
            Aguardar(() => NaTela("[PDF] /") && Pagina<PdfPage>().Title == "Competência 2", oQue: "PDF da competência");
            // The device back button must return to the lesson just as the arrow does.
            Plataforma.Executar(Plataforma.Voltar);
            Aguardar(() => Pagina<AulaPage>() != null, oQue: "botão voltar do aparelho");
            Tocar("H7");
            Aguardar(() => Pagina<PdfPage>()?.Title == "Habilidade 7", oQue: "PDF da habilidade");

            Tocar("[voltar]");
            // The base URL changes after returning to the lesson, so only the material's request
            // fails.
            Settings.BaseUrl = SemRede;
            Tocar("Ler Material 1");
            Aguardar(() => NaTela("Infelizmente não foi possível acessar este recurso") && Popup<AguardarPage>() == null, oQue: "sem rede, diálogo e sem espera");
        }

        [Fact]
        public void QuestoesAbremONavegadorQueASetaFecha()
        {
            AbrirAula("Brasil Colônia");

            Tocar("Questões do Enem");
            Aguardar(() => Pagina<NavegadorPage>() != null, oQue: "navegador");
            var navegador = (NavegadorPageViewModel)Pagina<NavegadorPage>().BindingContext;
            // The questions browser is titled after the lesson's first skill.
            Assert.Equal("Questões da Habilidade 7", navegador.Title);
            Assert.Contains("Área 1, aula 1", Baixar(navegador.Url));

            Tocar("[voltar]");
            // The browser closes as a modal, leaving the lesson page beneath it.
            Aguardar(() => Pagina<NavegadorPage>() == null && Pagina<AulaPage>() != null, oQue: "modal fechado");
            Tocar("[voltar]");
            Aguardar(() => Pagina<CentroEstudos>() != null, oQue: "de volta à lista");
        }

        [Fact]
        public void TokenRecusadoMostraODialogo()
        {
            AbrirAula("Brasil Colônia");
            // The lesson is already open, so only requests made after this line meet the failing
            // address.
            Settings.BaseUrl = UrlServidor + "inexistente/";

            Tocar("Parte 2");

            Aguardar(() => NaTela("Infelizmente não foi possível acessar este recurso"), oQue: "diálogo");
            Tocar("[botão] Ok");

            Tocar("[voltar]");
            // Reopening the lesson also requests a token, so it fails the same way.
            Tocar("Título: Brasil Colônia");
            Aguardar(() => NaTela("Infelizmente não foi possível acessar este recurso") && Popup<AguardarPage>() == null, oQue: "aula recusada, diálogo");
        }
    }
}
