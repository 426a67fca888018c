/*
 * Drives the running app through its side menu and checks that each entry and each social icon
 * opens the expected destination and closes the menu. Each test starts the app with a stored user
 * and then repeats one cycle: tap the menu button, wait until the flyout reports it is presented,
 * tap an entry, and wait for the result. Escolher adds a last step that taps back and waits for
 * MainPage, so the next entry starts from the same screen. The privacy test also changes the
 * server address partway through to force the fallback text.
 */
using System;
using HoraDoEnem.Models;
using HoraDoEnem.ViewModels;
using HoraDoEnem.Views;
using Telefone;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;

namespace HoraDoEnem.Tests
{
    public class MenuTests
    {
        /// <summary>
        /// The cast throws if the main page is not a FlyoutPage, which every caller here relies on
        /// after starting with a stored user.
        /// </summary>
        static bool MenuAberto() => ((FlyoutPage)Application.Current.MainPage).IsPresented;

        static void Escolher(string entrada, Func<bool> abriu)
        {
            Tocar("[menu]");
            // Waiting for the open flag first keeps the entry tap from being sent to a menu that
            // is not yet shown.
            Aguardar(MenuAberto, oQue: "menu aberto");
            Tocar(entrada);
            // Both the target page and a closed menu are required, so an entry that opens its page
            // but leaves the flyout presented still fails the wait.
            Aguardar(() => abriu() && !MenuAberto(), oQue: entrada);
            Tocar("[voltar]");
            Aguardar(() => Pagina<MainPage>() != null, oQue: "volta de " + entrada);
        }

        [Fact]
        public void CadaEntradaAbreSuaPaginaEFechaOMenu()
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));

            Escolher("Calendário & Agenda", () => Pagina<CalendarioPage>() != null);
            Escolher("Ficha de Acompanhamento", () => Pagina<FichaDesempenhoPage>() != null);
            // Notícias and the TV entry share ListaItensPage, so the check tells them apart by the
            // type of the binding context.
            Escolher("Notícias", () => Pagina<ListaItensPage>()?.BindingContext is NoticiasViewModel);
            Escolher("Duelo Enem", () => Pagina<DueloPage>() != null);
            Escolher("Hora do Enem na TV", () => Pagina<ListaItensPage>()?.BindingContext is EpisodiosViewModel);
            Escolher("Política de Privacidade", () => Pagina<PoliticaPrivacidadePage>() != null);
        }

        [Fact]
        public void LinksSociaisFechamOMenuEAbremNoNavegador()
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));

            foreach (var (icone, endereco) in new[] {
                ("[twitter]", "https://twitter.com/vallavo"), ("[facebook]", "https://www.facebook.com/vallavo"),
                ("[instagram]", "https://www.instagram.com/vallavo"), ("[youtube]", "https://youtube.com/user/vallavo"),
                ("[linkedin]", "https://www.linkedin.com/company/vallavo") })
            {
                Tocar("[menu]");
                Aguardar(MenuAberto, oQue: "menu aberto");
                Tocar(icone);
                // No back step follows, so each loop pass reopens the menu before tapping the next
                // icon.
                Aguardar(() => !MenuAberto() && Browser.OpenedAddresses.Contains(endereco), oQue: icone);
            }
        }

        [Fact]
        public void PoliticaDePrivacidadeVemDoServidorOuDaCopiaDoAplicativo()
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));
            // On the first visit the policy text comes from the test server, and that text differs
            // from the app's own copy.
            Escolher("Política de Privacidade", () => NaTela("[página] Política de Privacidade Usamos seu login"));

            // Pointing BaseUrl at a path the server does not serve makes the fetch fail, so the
            // second visit must show the app's copy.
            Settings.BaseUrl = UrlServidor + "inexistente/";
            Escolher("Política de Privacidade", () => NaTela("[página] Política de Privacidade Os dados informados no aplicativo"));
        }
    }
}
