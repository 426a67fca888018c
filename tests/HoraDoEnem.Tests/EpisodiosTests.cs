/*
 * Covers the Hora do Enem na TV list, reached from Apoio, whose view model groups episodes by week
 * into Itens. Episodes come from the test server and are written to episodes.json. When the server
 * can't be reached, the list is rebuilt from that file, or a message is shown if there is nothing
 * saved. Tapping an episode opens VideoPage. An unusable video id, or no internet, ends in the
 * video message with no wait popup left behind.
 */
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
    public class EpisodiosTests
    {
        static EpisodiosViewModel AbrirEpisodios(Dictionary<string, string> arquivos, bool servidorFora = false)
        {
            IniciarApp(arquivos);
            if (servidorFora)
                Settings.BaseUrl = UrlServidor + "inexistente/";
            Tocar("[aba] Apoio");
            Tocar("Hora do Enem na TV");
            // Itens is set once loading finishes, whether the episodes came from the server or
            // from the saved file.
            Aguardar(() => (Pagina<ListaItensPage>()?.BindingContext as EpisodiosViewModel)?.Itens != null, oQue: "episódios carregados");
            return (EpisodiosViewModel)Pagina<ListaItensPage>().BindingContext;
        }

        static Dictionary<string, string> ComEpisodiosSalvos(params Episodio[] episodios)
        {
            var arquivos = Usuario(GuidAna, "Ana Souza");
            arquivos["episodes.json"] = JsonConvert.SerializeObject(episodios);
            return arquivos;
        }

        [Fact]
        public void EpisodiosPorSemanaSaoGravadosEAbremOVideo()
        {
            var episodios = AbrirEpisodios(Usuario(GuidAna, "Ana Souza"));

            // The server's six episodes fall into weeks 1 and 2, three each. Each group in Itens
            // carries its IdSemana and counts its own episodes.
            Assert.Equal(new[] { 1, 2 }, episodios.Itens.Select(s => s.IdSemana));
            Assert.Equal(new[] { 3, 3 }, episodios.Itens.Select(s => s.Count));
            Assert.True(NaTela("-- Semana 2 --"));
            Assert.True(NaTela("Leis de Newton | Física | Prof. Sônia Prado | ASSISTA AGORA"));
            // All six episodes are saved, not just the groups shown.
            Assert.Equal(6, JsonConvert.DeserializeObject<List<Episodio>>(File.ReadAllText(Arquivo("episodes.json"))).Count);

            // YouTube is out of reach here: the page opens and its lookup ends before the next test.
            SemInternet(() =>
            {
                Tocar("Leis de Newton");
                Aguardar(() => Pagina<VideoPage>()?.Title == "Leis de Newton" && NaTela("Não foi possível acessar o vídeo neste momento"), oQue: "página do vídeo");
            });
        }

        [Fact]
        public void SemServidorUsaOsSalvosAgrupandoCadaSequenciaDeSemana()
        {
            var episodios = AbrirEpisodios(ComEpisodiosSalvos(
                new Episodio { Id = 1, IdSemana = 1, Titulo = "A", IdVideo = "aBcDeFgHiJ1" },
                new Episodio { Id = 2, IdSemana = 1, Titulo = "B", IdVideo = "aBcDeFgHiJ1" },
                new Episodio { Id = 3, IdSemana = 2, Titulo = "C", IdVideo = "aBcDeFgHiJ1" },
                new Episodio { Id = 4, IdSemana = 1, Titulo = "D", IdVideo = "aBcDeFgHiJ1" }), servidorFora: true);

            // Grouping follows consecutive runs, not distinct weeks. Weeks 1, 1, 2, 1 give three
            // groups (1, 2, 1), and flattening them keeps the saved order A, B, C, D.
            Assert.Equal(new[] { 1, 2, 1 }, episodios.Itens.Select(s => s.IdSemana));
            Assert.Equal(new[] { "A", "B", "C", "D" }, episodios.Itens.SelectMany(s => s).Select(e => e.Titulo));
        }

        [Fact]
        public void SemServidorESemSalvosMostraAMensagem()
        {
            AbrirEpisodios(Usuario(GuidAna, "Ana Souza"), servidorFora: true);

            // With no server and no saved file the list still finishes loading, and the empty
            // message is shown.
            Assert.True(NaTela("Não há episódios disponíveis no momento"));
        }

        [Fact]
        public void VideoSemIdValidoMostraAMensagem()
        {
            // The first episode's id fails without any lookup. The second has eleven characters
            // like the ids that do reach the lookup, so it fails only once the internet is cut.
            AbrirEpisodios(ComEpisodiosSalvos(new Episodio { Id = 1, IdSemana = 1, Titulo = "Sem vídeo", IdVideo = "curto" },
                new Episodio { Id = 2, IdSemana = 1, Titulo = "Fora do ar", IdVideo = "aBcDeFgHiJ1" }), servidorFora: true);

            Tocar("Sem vídeo");

            Aguardar(() => NaTela("Não foi possível acessar o vídeo neste momento"), oQue: "mensagem do vídeo");
            // The invalid-id path must not leave the wait popup open.
            Assert.Null(Popup<AguardarPage>());

            // The dialog is dismissed and the video page closed, so the next tap lands on the
            // list.
            Tocar("[botão] Ok");
            Tocar("[voltar]");
            SemInternet(() =>
            {
                Tocar("Fora do ar");
                Aguardar(() => NaTela("Não foi possível acessar o vídeo neste momento") && Popup<AguardarPage>() == null, oQue: "sem rede, mensagem do vídeo");
            });
        }
    }
}
