/*
 * Drives LoginPage through its two fields and the Entrar button. A successful sign-in writes
 * user.json and sponsor.json and registers the push token with the test server. It then shows the
 * sponsor screen, which later gives way to MasterPage, or goes straight to MasterPage when the
 * sponsor image is empty. Empty fields, a wrong password, a server error status and no network are
 * each checked through LoginViewModel's error properties or the dialog. user.json must stay absent
 * after each of these failures.
 */
using System.IO;
using HoraDoEnem.Models;
using HoraDoEnem.ViewModels;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Plugin.FirebasePushNotification;
using Telefone;
using Xamarin.Forms;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;

namespace HoraDoEnem.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// A null argument skips that field and leaves its text as it was, so a test can resubmit
        /// after changing only one field.
        /// </summary>
        static void Entrar(string login, string senha)
        {
            if (login != null)
                Digitar("(Login ou e-mail)", login);
            if (senha != null)
                Digitar("(Senha)", senha);
            Tocar("Entrar");
        }

        [Fact]
        public void EntrarGravaOUsuarioEnviaOTokenEMostraOPatrocinadorAntesDoGuia()
        {
            IniciarApp();

            Entrar("bruno", "prova123");

            Aguardar(() => Pagina<PatrocinadorPage>() != null, oQue: "tela do patrocinador");
            var usuario = JsonConvert.DeserializeObject<Usuario>(File.ReadAllText(Arquivo("user.json")));
            Assert.Equal(GuidBruno, usuario.Guid);
            // The token the test server stored for this user must equal the device's push token.
            Assert.Equal(CrossFirebasePushNotification.Current.Token, ServidorEmTeste.TokensPush[GuidBruno]);
            Assert.False(string.IsNullOrEmpty(JsonConvert.DeserializeObject<Patrocinio>(File.ReadAllText(Arquivo("sponsor.json"))).ImagemPatrocinador));

            var patrocinador = (PatrocinadorViewModel)Pagina<PatrocinadorPage>().BindingContext;
            Assert.Equal("CONHEÇA O PATROCINADOR", patrocinador.Texto);
            Assert.Equal(Color.FromHex("#E81D31"), patrocinador.Cor);
            // The border uses the same colour as the sponsor text.
            Assert.Equal(patrocinador.Cor, patrocinador.CorBorda);
            Assert.True(NaTela("CONHEÇA O PATROCINADOR"));

            // The sponsor screen stays for a while, so this wait allows twelve seconds before the
            // guide appears.
            Aguardar(() => Pagina<MasterPage>() != null, segundos: 12, oQue: "guia depois do patrocinador");
        }

        [Fact]
        public void UsuarioSemPatrocinioVaiDiretoAoGuia()
        {
            IniciarApp();

            Entrar("ana", "enem2026");

            Aguardar(() => Pagina<MasterPage>() != null, oQue: "guia");
            Aguardar(() => NaTela("Olá, Ana Souza"), oQue: "saudação");
            // sponsor.json is written even for a user without a sponsor, but its image is empty.
            Assert.True(string.IsNullOrEmpty(JsonConvert.DeserializeObject<Patrocinio>(File.ReadAllText(Arquivo("sponsor.json"))).ImagemPatrocinador));
        }

        [Fact]
        public void CamposVaziosMostramObrigatorioSobCadaUm()
        {
            IniciarApp();
            var login = (LoginViewModel)Pagina<LoginPage>().BindingContext;

            Entrar(null, null);
            // With both fields empty, each shows Obrigatório.
            Aguardar(() => login.ErroLogin == "Obrigatório" && login.ErroSenha == "Obrigatório", oQue: "dois erros");

            Entrar("ana", null);
            Aguardar(() => login.ErroSenha == "Obrigatório", oQue: "erro da senha");
            // A filled field resets its error to an empty string, not to null.
            Assert.Equal("", login.ErroLogin);

            // The login field now shows ana, so it is found by that text and emptied.
            Digitar("ana", "");
            Entrar(null, "enem2026");
            Aguardar(() => login.ErroLogin == "Obrigatório", oQue: "erro do login");
            Assert.Equal("", login.ErroSenha);
            Assert.False(File.Exists(Arquivo("user.json")));
        }

        [Fact]
        public void SenhaErradaMostraCredenciaisInvalidasEOutroStatusVaiAoDialogo()
        {
            IniciarApp();
            var login = (LoginViewModel)Pagina<LoginPage>().BindingContext;

            Entrar("ana", "errada");
            // A 403 becomes an error under the login field rather than a dialog.
            Aguardar(() => login.ErroLogin == "Nome de usuário ou senha inválidos", oQue: "403 como credenciais inválidas");
            Assert.Null(Popup<DialogoPage>());

            Settings.BaseUrl = UrlServidor + "inexistente/";
            // The fields still hold the last attempt, and only the base URL has changed. Any
            // status other than 403 goes to the dialog with its code.
            Tocar("Entrar");
            Aguardar(() => NaTela("Não foi possível comunicar-se com o servidor (404)"), oQue: "diálogo com o código");
            Assert.False(File.Exists(Arquivo("user.json")));

            Tocar("[botão] Ok");
            Settings.BaseUrl = SemRede;
            Tocar("Entrar");
            // Without a network there is no status, so the message has no code, and the wait popup
            // must still close.
            Aguardar(() => NaTela("Não foi possível comunicar-se com o servidor") && Popup<AguardarPage>() == null, oQue: "sem rede, diálogo sem código e sem espera");
        }

        [Fact]
        public void OlhoMostraEOcultaASenha()
        {
            IniciarApp();
            Digitar("(Senha)", "enem2026");
            // The hidden password shows one bullet per character: eight for enem2026.
            Assert.True(NaTela("••••••••"));

            Tocar("[mostrar senha]");
            // The same control toggles, and its label switches to ocultar while the password is
            // shown.
            Aguardar(() => NaTela("[campo] enem2026") && NaTela("[ocultar senha]"), oQue: "senha à mostra");

            Tocar("[ocultar senha]");
            Aguardar(() => NaTela("••••••••"), oQue: "senha oculta");
        }
    }
}
