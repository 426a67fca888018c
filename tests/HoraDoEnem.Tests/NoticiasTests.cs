/*
 * Checks the news list reached from the Apoio tab in three cases: server up, server down with a
 * saved list, and server down with nothing saved. AbrirNoticias starts the app with the given
 * stored files and can break the server address. It then opens the list and waits until the list
 * page is shown and the waiting popup is gone, so the assertions run only after loading ends.
 */
using System.Collections.Generic;
using System.IO;
using HoraDoEnem.Models;
using HoraDoEnem.ViewModels;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;

namespace HoraDoEnem.Tests
{
    public class NoticiasTests
    {
        static void AbrirNoticias(Dictionary<string, string> arquivos, bool servidorFora = false)
        {
            IniciarApp(arquivos);
            // BaseUrl is changed after start, so the list request made after the tap goes to a
            // path the server does not serve.
            if (servidorFora)
                Settings.BaseUrl = UrlServidor + "inexistente/";
            Tocar("[aba] Apoio");
            Tocar("Notícias Educacionais");
            Aguardar(() => Pagina<ListaItensPage>() != null && Popup<AguardarPage>() == null, oQue: "notícias carregadas");
        }

        [Fact]
        public void ListaDoServidorEGravadaEAMateriaAbreComOTituloEmNegrito()
        {
            AbrirNoticias(Usuario(GuidAna, "Ana Souza"));

            Assert.True(NaTela("Inscrições abertas para o Enem | LEIA MAIS"));
            // The list fetched from the server is also written to news.json, and the count checks
            // that all four served items were saved.
            Assert.Equal(4, JsonConvert.DeserializeObject<List<Noticia>>(File.ReadAllText(Arquivo("news.json"))).Count);

            Tocar("Temas de redação mais cobrados");

            Aguardar(() => Pagina<NoticiaPage>() != null, oQue: "matéria");
            // The article HTML puts the title, in bold, in its own paragraph ahead of the body
            // paragraph.
            Assert.Equal("<p><b>Temas de redação mais cobrados</b></p><p>Cidadania, meio ambiente e tecnologia estão entre os temas mais frequentes das últimas edições.</p>",
                ((NoticiaViewModel)Pagina<NoticiaPage>().BindingContext).Html.Html);
        }

        [Fact]
        public void SemServidorUsaAListaSalvaEAMateriaQueFalhaMostraODialogo()
        {
            var arquivos = Usuario(GuidAna, "Ana Souza");
            // One saved item gives the offline path something to show, and tapping it then forces
            // an article fetch that fails.
            arquivos["news.json"] = JsonConvert.SerializeObject(new[] { new Noticia { Titulo = "Notícia guardada", Origem = "MEC", Numero = 101, Nivel = 1, Ordem = 1 } });

            AbrirNoticias(arquivos, servidorFora: true);

            Assert.True(NaTela("Notícia guardada"));
            Tocar("Notícia guardada");
            Aguardar(() => NaTela("Infelizmente não foi possível comunicar-se com o servidor para acessar este conteúdo"), oQue: "diálogo");
            // A failed article fetch shows only the dialog and pushes no article page.
            Assert.Null(Pagina<NoticiaPage>());
        }

        [Fact]
        public void SemServidorESemListaSalvaMostraAMensagem()
        {
            AbrirNoticias(Usuario(GuidAna, "Ana Souza"), servidorFora: true);

            Assert.True(NaTela("Não há notícias disponíveis no momento"));
        }
    }
}
