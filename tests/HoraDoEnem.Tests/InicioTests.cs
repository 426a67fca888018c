/*
 * Checks the first screen. With no saved files the app opens LoginPage. With a saved user it opens
 * MasterPage, with MenuPage as the flyout and a MainPage of three tabs that greets the user, and
 * the menu button presents the flyout. MainPage is read through Plataforma.Executar.
 */
using System.Linq;
using HoraDoEnem.Views;
using Telefone;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;

namespace HoraDoEnem.Tests
{
    public class InicioTests
    {
        [Fact]
        public void SemUsuarioSalvoAbreOLogin()
        {
            var app = IniciarApp();

            Assert.IsType<LoginPage>(Plataforma.Executar(() => app.MainPage));
            Aguardar(() => NaTela("Entrar"), oQue: "botão Entrar");
        }

        [Fact]
        public void ComUsuarioSalvoAbreOGuiaComAsTresAbasESaudaOUsuario()
        {
            var app = IniciarApp(Usuario(GuidAna, "Ana Souza"));

            var master = Assert.IsType<MasterPage>(Plataforma.Executar(() => app.MainPage));
            Assert.IsType<MenuPage>(master.Flyout);
            Assert.Equal(new[] { "Guia", "Estudos", "Apoio" }, Pagina<MainPage>().Children.Select(c => c.Title));
            Aguardar(() => NaTela("Olá, Ana Souza"), oQue: "saudação");

            Tocar("[menu]");
            Aguardar(() => master.IsPresented, oQue: "menu aberto");
        }
    }
}
