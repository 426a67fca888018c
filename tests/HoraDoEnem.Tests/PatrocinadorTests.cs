using System;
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

        // The image in sponsor.json; null while the app is still writing it.
        static string ImagemSalva()
        {
            try
            {
                return JsonConvert.DeserializeObject<Patrocinio>(File.ReadAllText(Arquivo("sponsor.json")))?.ImagemPatrocinador ?? "";
            }
            catch (Exception e) when (e is IOException || e is JsonException)
            {
                return null;
            }
        }

        [Fact]
        public void PatrocinioSalvoMostraOPatrocinadorEOLinkAbreNoAparelho()
        {
            var salvo = new Patrocinio { ImagemPatrocinador = "iVBORw0KGgo=", LinkPatrocinador = "https://patrocinio.exemplo.com.br/antigo", BordaLinkPatrocinador = false };
            IniciarApp(ComPatrocinio(GuidBruno, "Bruno Lima", salvo));

            Assert.NotNull(Pagina<PatrocinadorPage>());
            Aguardar(() => ImagemSalva() == "", oQue: "sponsor.json reescrito pelo servidor");

            Tocar("ACESSE O SITE");
            Aguardar(() => Launcher.OpenedAddresses.Contains("https://patrocinio.exemplo.com.br/antigo"), oQue: "link aberto");
            Aguardar(() => Pagina<MasterPage>() != null, segundos: 12, oQue: "guia depois do patrocinador");
        }

        [Fact]
        public void PatrocinioSalvoSemImagemVaiAoGuiaEOArquivoGanhaAImagemDoServidor()
        {
            IniciarApp(ComPatrocinio(GuidAna, "Ana Souza", new Patrocinio()));

            Assert.NotNull(Pagina<MasterPage>());
            Aguardar(() => ImagemSalva()?.Length > 0, oQue: "sponsor.json com a imagem do servidor");
        }
    }
}
