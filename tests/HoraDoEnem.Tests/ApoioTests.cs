/*
 * Drives the Apoio tab end to end through the Ambiente helpers. Each test starts the app with a
 * saved user and taps its way to a card or button. It then waits for the page, in-app browser or
 * dialog that should follow. Browser pages are checked against the text Baixar fetches from the
 * view model's Url. Offline cases wrap the taps in SemInternet or point Settings.BaseUrl at a path
 * under UrlServidor that the server answers with 404 (as LoginTests shows), and then expect the
 * error dialog instead of a page.
 */
using System.Linq;
using HoraDoEnem.Models;
using HoraDoEnem.ViewModels;
using HoraDoEnem.Views;
using Telefone;
using Xamarin.Forms;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;

namespace HoraDoEnem.Tests
{
    public class ApoioTests
    {
        /// <summary>
        /// A saved user makes the app skip login and open the main tabs (see InicioTests), and the
        /// tap then switches to Apoio. Every test in this class starts here.
        /// </summary>
        static void AbrirApoio()
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));
            Tocar("[aba] Apoio");
        }

        /// <summary>
        /// This returns null while no NavegadorPage is on screen, so the waits can poll it before
        /// the browser opens. The cast throws if the page's BindingContext is of another type.
        /// </summary>
        static NavegadorPageViewModel Navegador() => (NavegadorPageViewModel)Pagina<NavegadorPage>()?.BindingContext;

        // Opens the in-app browser with the line's tap, checks its title and the page the server
        // sends for its address, and closes it with its back arrow.
        static void AbreNoNavegador(string linha, string titulo, string conteudo, int vez = 1)
        {
            Tocar(linha, vez: vez);
            // Matching the expected title confirms that the tapped line opened its own page, not
            // just any browser.
            Aguardar(() => Navegador()?.Title == titulo, oQue: "navegador " + titulo);
            // The fetched text comes from the test server for the address the view model holds,
            // which ties the address to the tapped entry.
            Assert.Contains(conteudo, Baixar(Navegador().Url));
            Tocar("[voltar]");
            // Waiting for the page to leave keeps the next call from matching this browser's title
            // or tapping beneath it.
            Aguardar(() => Pagina<NavegadorPage>() == null, oQue: "navegador fechado");
        }

        [Fact]
        public void MinitestesAbremNoNavegadorComONomeDoUsuario()
        {
            AbrirApoio();

            // The expected text carries the signed-in user's name, so the address must identify
            // the user that AbrirApoio started with.
            AbreNoNavegador("Minitestes Enem Online", "Miniteste Enem Online", "Ana Souza, escolha uma área");
        }

        [Fact]
        public void CartoesAbremSuasPaginasEASetaVolta()
        {
            AbrirApoio();

            // Each card's page is awaited before [voltar], so every tap starts from the Apoio tab
            // again.
            Tocar("Duelo Enem");
            Aguardar(() => Pagina<DueloPage>() != null, oQue: "Duelo");
            Tocar("[voltar]");
            Tocar("Notícias Educacionais");
            // Notícias and Hora do Enem na TV both use ListaItensPage, so only the BindingContext
            // type tells them apart.
            Aguardar(() => Pagina<ListaItensPage>()?.BindingContext is NoticiasViewModel, oQue: "Notícias");
            Tocar("[voltar]");
            Tocar("Testes Vocacionais");
            Aguardar(() => Pagina<TestesVocacionaisPage>() != null, oQue: "Testes");
            Tocar("[voltar]");
            Tocar("Dicas e Atalhos");
            Aguardar(() => Pagina<DicasPage>() != null, oQue: "Dicas");
            Tocar("[voltar]");
            Tocar("Hora do Enem na TV");
            Aguardar(() => Pagina<ListaItensPage>()?.BindingContext is EpisodiosViewModel, oQue: "TV");
            Tocar("[voltar]");
            Tocar("Conheça o Projeto");
            // This card has no page type of its own to check, so it is recognised by the panel
            // text, with its heading and opening words.
            Aguardar(() => NaTela("[página] Conheça o Projeto O Hora do Enem prepara"), oQue: "Conheça o Projeto");
            Tocar("[voltar]");
            Aguardar(() => Pagina<AreaApoio>() != null, oQue: "de volta ao Apoio");
        }

        [Fact]
        public void UltimaAulaAbreOVideoDoEpisodioDoServidor()
        {
            AbrirApoio();

            // Without internet the video itself can't load, so the error message appears. The page
            // title still has to name the episode the test server reports as the latest.
            SemInternet(() =>
            {
                Tocar("Assista a última aula");
                Aguardar(() => Pagina<VideoPage>()?.Title == "Episódio exibido em 11/12" && NaTela("Não foi possível acessar o vídeo neste momento"), oQue: "vídeo do último episódio");
            });
        }

        [Fact]
        public void TutorialSemRedeMostraODialogoETiraAEspera()
        {
            AbrirApoio();

            SemInternet(() =>
            {
                Tocar("[imagem]");
                // Both conditions must hold at once: the dialog is shown and the AguardarPage
                // popup is gone. The failure path therefore has to remove the wait popup.
                Aguardar(() => NaTela("Infelizmente não foi possível acessar este recurso") && Popup<AguardarPage>() == null, oQue: "sem rede, diálogo e sem espera");
            });
        }

        [Fact]
        public void DicasAbremCadaPaginaNoNavegador()
        {
            AbrirApoio();
            Tocar("Dicas e Atalhos");

            // AbreNoNavegador waits for each browser to close, so the four buttons are tapped in
            // turn on the same Dicas page.
            AbreNoNavegador("[botão] Dicas", "Dicas", "Leia o enunciado");
            AbreNoNavegador("[botão] Informações", "Informações", "documento com foto");
            AbreNoNavegador("[botão] Matrizes do ENEM", "Matrizes do ENEM", "competências e habilidades");
            AbreNoNavegador("[botão] Sites Úteis", "Site Úteis", "provas anteriores");
        }

        [Fact]
        public void TestesVocacionaisAbremCadaTesteNoNavegador()
        {
            AbrirApoio();
            Tocar("Testes Vocacionais");

            // All four buttons share the same label, and vez picks which match is tapped, counted
            // from 1.
            AbreNoNavegador("[botão] Abrir", "Perfil de Personalidade", "Ana Souza, responda", vez: 1);
            AbreNoNavegador("[botão] Abrir", "Inventário de Interesses", "atividades de que você mais gosta", vez: 2);
            AbreNoNavegador("[botão] Abrir", "Sondagem de Aptidões", "suas habilidades em cada área", vez: 3);
            AbreNoNavegador("[botão] Abrir", "Raciocinio Lógico", "sequências", vez: 4);
        }

        [Fact]
        public void TokenRecusadoNasDicasMostraODialogo()
        {
            AbrirApoio();
            Tocar("Dicas e Atalhos");
            // The base URL changes only after the Dicas page is open, so the page itself loads and
            // only the button's request fails.
            Settings.BaseUrl = UrlServidor + "inexistente/";

            Tocar("[botão] Matrizes do ENEM");

            Aguardar(() => NaTela("Infelizmente não foi possível acessar este recurso"), oQue: "diálogo");
            // A refused request must leave no browser behind the dialog.
            Assert.Null(Pagina<NavegadorPage>());
        }

        [Fact]
        public void SaibaMaisDoDueloMostraOPainel()
        {
            AbrirApoio();
            Tocar("Duelo Enem");
            Aguardar(() => Pagina<DueloPage>() != null, oQue: "Duelo");
            // No panel is shown before Saiba mais is tapped, so the wait below proves that the tap
            // opened it.
            Assert.False(NaTela("[página]"));

            Tocar("Saiba mais");

            Aguardar(() => NaTela("[página] Duelo Enem No Duelo Enem, estudantes resolvem"), oQue: "painel do Saiba mais");
        }
    }
}
