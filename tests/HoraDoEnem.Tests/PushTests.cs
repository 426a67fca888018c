/*
 * Exercises the app's push-notification handling through the Firebase push plugin's test hooks. It
 * covers the topic subscription at each start, a refreshed token reaching the server only when a
 * user is stored, and the dialog built from a message's title and body. Entregar hands a message
 * to the plugin either as received or as opened from the tray. Fechar taps Ok and waits for the
 * dialog popup to leave, so each delivery starts with no dialog on screen. The last test checks
 * that the waiting popup shown while the browser is open goes away when the app sleeps and
 * resumes.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using HoraDoEnem.Views;
using Plugin.FirebasePushNotification;
using Telefone;
using Xamarin.Essentials;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;

namespace HoraDoEnem.Tests
{
    public class PushTests
    {
        // The push service delivers off the UI thread.
        static void Entregar(Dictionary<string, object> dados, bool aberta = false) =>
            Task.Run(() =>
            {
                if (aberta)
                    CrossFirebasePushNotification.Current.DeliverNotificationOpened(dados);
                else
                    CrossFirebasePushNotification.Current.DeliverNotification(dados);
            }).Wait();

        static void Fechar()
        {
            Tocar("[botão] Ok");
            Aguardar(() => Popup<DialogoPage>() == null, oQue: "diálogo fechado");
        }

        [Fact]
        public void CadaInicioAssinaOTopicoETokenNovoComUsuarioVaiAoServidor()
        {
            IniciarApp();
            Assert.Contains("app_horadoenem", CrossFirebasePushNotification.Current.SubscribedTopics);
            // This token is refreshed while no user is stored, and the final assertion checks that
            // it never reached the server.
            Task.Run(() => CrossFirebasePushNotification.Current.DeliverTokenRefresh("sem-usuario")).Wait();

            // Restarting with a stored user must subscribe to the topic again, which is what "each
            // start" in the test name refers to.
            IniciarApp(Usuario(GuidAna, "Ana Souza"));
            Assert.Contains("app_horadoenem", CrossFirebasePushNotification.Current.SubscribedTopics);
            Task.Run(() => CrossFirebasePushNotification.Current.DeliverTokenRefresh("token-novo-da-ana")).Wait();

            // The test server keys tokens by user id, so a match proves the new token was sent for
            // that user.
            Aguardar(() => ServidorEmTeste.TokensPush.TryGetValue(GuidAna, out var token) && token == "token-novo-da-ana", oQue: "token no servidor");
            Assert.DoesNotContain("sem-usuario", ServidorEmTeste.TokensPush.Values);
        }

        [Fact]
        public void MensagemComCorpoMostraODialogoComTituloECorpo()
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));

            Entregar(new Dictionary<string, object> { { "title", "Aviso" }, { "body", "Prova amanhã" } });

            Aguardar(() => NaTela("== DialogoPage ==") && NaTela("Aviso") && NaTela("Prova amanhã"), oQue: "diálogo");
            Fechar();

            Entregar(new Dictionary<string, object> { { "title", "Aberta" }, { "body", "Tocada na barra" } }, aberta: true);
            Aguardar(() => NaTela("Aberta") && NaTela("Tocada na barra"), oQue: "diálogo da mensagem aberta");
        }

        [Fact]
        public void ChavesSimplesVencemAsDoApsESemCorpoNadaAparece()
        {
            IniciarApp(Usuario(GuidAna, "Ana Souza"));

            // When both plain and aps.alert keys are present, the plain title and body are shown.
            Entregar(new Dictionary<string, object> { { "aps.alert.title", "Do aps" }, { "title", "Simples" }, { "aps.alert.body", "Corpo aps" }, { "body", "Corpo simples" } });
            Aguardar(() => NaTela("Simples") && NaTela("Corpo simples"), oQue: "chaves simples");
            Assert.False(NaTela("Do aps") || NaTela("Corpo aps"));
            Fechar();

            // With only aps.alert keys present, those are used for the title and body.
            Entregar(new Dictionary<string, object> { { "aps.alert.title", "Só aps" }, { "aps.alert.body", "Corpo só aps" } }, aberta: true);
            Aguardar(() => NaTela("Só aps") && NaTela("Corpo só aps"), oQue: "chaves do aps");
            Fechar();

            Entregar(new Dictionary<string, object> { { "title", "Sem corpo" } });
            Entregar(new Dictionary<string, object> { { "title", "Sem corpo" } }, aberta: true);
            // Nothing appears to wait for, so the test lets the platform settle first; any late
            // dialog would already be up before the check that there is none.
            Plataforma.AguardarQuieto();
            Assert.Null(Popup<DialogoPage>());
        }

        [Fact]
        public void MaisInformacoesAbreOSiteEAVoltaAoAppTiraAEspera()
        {
            var app = IniciarApp();

            Tocar("Mais informações");

            Aguardar(() => Popup<AguardarNavegadorPage>() != null && Browser.OpenedAddresses.Contains("https://horadoenem.example"), oQue: "espera e navegador");
            // Sleep followed by resume, each run through Plataforma, stands for the return from
            // the browser that must remove the waiting popup.
            Plataforma.Executar(() => app.SendSleep());
            Plataforma.Executar(() => app.SendResume());
            Aguardar(() => Popup<AguardarNavegadorPage>() == null, oQue: "espera removida na volta");
        }
    }
}
