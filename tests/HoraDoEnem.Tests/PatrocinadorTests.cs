using System.Collections.Generic;
using System.IO;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xunit;
using static HoraDoEnem.Tests.Ambiente;

namespace HoraDoEnem.Tests
{
    public class PatrocinadorTests
    {
        static Dictionary<string, string> ComPatrocinio(string guid, string nome, Patrocinio patrocinio)
        {
            var arquivos = Usuario(guid, nome);
            arquivos["sponsor.json"] = JsonConvert.SerializeObject(patrocinio);
            return arquivos;
        }

        static string ImagemSalva() =>
            JsonConvert.DeserializeObject<Patrocinio>(File.ReadAllText(Arquivo("sponsor.json"))).ImagemPatrocinador;

        [Fact]
        public void PatrocinioSalvoMostraOPatrocinadorEOLinkAbreNoAparelho()
        {
            var salvo = new Patrocinio { ImagemPatrocinador = "iVBORw0KGgo=", LinkPatrocinador = "https://patrocinio.exemplo.com.br/antigo", BordaLinkPatrocinador = false };
            IniciarApp(ComPatrocinio(GuidBruno, "Bruno Lima", salvo));

            Assert.NotNull(Pagina<PatrocinadorPage>());
            Aguardar(() => string.IsNullOrEmpty(ImagemSalva()), oQue: "sponsor.json reescrito pelo servidor");

            Tocar("ACESSE O SITE");
            Aguardar(() => Launcher.OpenedAddresses.Contains("https://patrocinio.exemplo.com.br/antigo"), oQue: "link aberto");
        }

        [Fact]
        public void PatrocinioSalvoSemImagemVaiAoGuiaEOArquivoGanhaAImagemDoServidor()
        {
            IniciarApp(ComPatrocinio(GuidAna, "Ana Souza", new Patrocinio()));

            Assert.NotNull(Pagina<MasterPage>());
            Aguardar(() => !string.IsNullOrEmpty(ImagemSalva()), oQue: "sponsor.json com a imagem do servidor");
        }
    }
}
