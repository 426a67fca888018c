/*
 * Checks the password recovery popup opened from the login screen. A known login gets a
 * confirmation that Ok closes. An empty login, an unknown login and an unreachable server each
 * show their own message, and then Cancelar closes the popup.
 */
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;

namespace HoraDoEnem.Tests
{
    public class RecuperarSenhaTests
    {
        [Fact]
        public void LoginConhecidoMostraAConfirmacaoEOkFecha()
        {
            IniciarApp();

            Tocar("Esqueci minha senha");
            Aguardar(() => Popup<RecuperarSenhaPage>() != null, oQue: "popup de recuperação");
            Digitar("[campo]", "ana@exemplo.com.br");
            Tocar("[botão] Recuperar Senha");

            Aguardar(() => NaTela("Seu pedido de recuperação de senha foi enviado com sucesso"), oQue: "confirmação");
            Tocar("[botão] Ok");
            Aguardar(() => Popup<RecuperarSenhaPage>() == null, oQue: "popup fechado");
        }

        [Fact]
        public void LoginVazioOuDesconhecidoMostraOErroECancelarFecha()
        {
            IniciarApp();
            Tocar("Esqueci minha senha");

            Tocar("[botão] Recuperar Senha");
            Aguardar(() => NaTela("Obrigatório"), oQue: "login obrigatório");

            // The typed login stays in the field, so the tap after the BaseUrl change sends the
            // same login again.
            Digitar("[campo]", "fulano");
            Tocar("[botão] Recuperar Senha");
            Aguardar(() => NaTela("Não foi possível localizar sua assinatura"), oQue: "login desconhecido");

            // With BaseUrl set to SemRede the request cannot reach the server, and the wait also
            // checks that the waiting popup was removed after the failure.
            Settings.BaseUrl = SemRede;
            Tocar("[botão] Recuperar Senha");
            Aguardar(() => NaTela("Não foi possível comunicar-se com o servidor") && Popup<AguardarPage>() == null, oQue: "sem rede, diálogo e sem espera");
            Tocar("[botão] Ok");

            // Ok closed only the error dialog, which leaves the recovery popup for Cancelar to
            // close.
            Tocar("[botão] Cancelar");
            Aguardar(() => Popup<RecuperarSenhaPage>() == null, oQue: "popup fechado");
        }
    }
}
