/*
 * Checks the sponsor splash shown at startup, driven by a sponsor.json seeded among the user's
 * files. ComPatrocinio builds that file set, and Salvo reads the file back while the app rewrites
 * it from the server. One test seeds a sponsor with an image and expects the splash, the server
 * rewrite, the link opening on the device and then the guide. The other seeds a sponsor without an
 * image and expects the guide at once, while the server's version still replaces the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using HoraDoEnem.Models;
using HoraDoEnem.ViewModels;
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
            // Added to the same dictionary, so the app finds the saved sponsor at start next to
            // the user's files.
            arquivos["sponsor.json"] = JsonConvert.SerializeObject(patrocinio);
            return arquivos;
        }

        // What sponsor.json holds; null while the app is still writing it.
        static Patrocinio Salvo()
        {
            try
            {
                return JsonConvert.DeserializeObject<Patrocinio>(File.ReadAllText(Arquivo("sponsor.json")));
            }
            catch (Exception e) when (e is IOException || e is JsonException)
            {
                return null;
            }
        }

        // The app fetches the sponsor in the background while it reads the saved one, so the
        // splash may show either; both have an image here, and the server's link differs.
        [Fact]
        public void PatrocinioSalvoMostraOPatrocinadorOServidorReescreveEOLinkAbreNoAparelho()
        {
            var salvo = new Patrocinio { ImagemPatrocinador = "iVBORw0KGgo=", LinkPatrocinador = "https://patrocinio.exemplo.com.br/antigo" };
            IniciarApp(ComPatrocinio(GuidBruno, "Bruno Lima", salvo));

            Assert.NotNull(Pagina<PatrocinadorPage>());
            // The link changing to the server's value, which differs from the seeded one, shows
            // that the background fetch finished and was saved.
            Aguardar(() => Salvo()?.LinkPatrocinador == "https://patrocinador.exemplo.com.br/estudantes", oQue: "sponsor.json reescrito pelo servidor");

            // The link is read from the view model because the splash may be showing either the
            // saved sponsor or the server's.
            string link = ((PatrocinadorViewModel)Pagina<PatrocinadorPage>().BindingContext).Link;
            Tocar("O SITE");
            Aguardar(() => Launcher.OpenedAddresses.Contains(link), oQue: "link aberto");
            // The wait is extended to 12 seconds to give the splash time to move on to the guide
            // by itself.
            Aguardar(() => Pagina<MasterPage>() != null, segundos: 12, oQue: "guia depois do patrocinador");
        }

        [Fact]
        public void PatrocinioSalvoSemImagemVaiAoGuiaEOServidorReescreve()
        {
            IniciarApp(ComPatrocinio(GuidAna, "Ana Souza", new Patrocinio { LinkPatrocinador = "https://patrocinio.exemplo.com.br/antigo" }));

            Assert.NotNull(Pagina<MasterPage>());
            // The server's sponsor has no link, so a readable file with a null link marks the
            // rewrite, and Salvo returning null for a half-written file keeps the wait going.
            Aguardar(() => Salvo() != null && Salvo().LinkPatrocinador == null, oQue: "sponsor.json reescrito pelo servidor");
        }
    }
}
