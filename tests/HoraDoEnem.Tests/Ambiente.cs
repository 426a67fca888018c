using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using HoraDoEnem;
using HoraDoEnem.Models;
using HoraDoEnem.Services;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using Telefone;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AspNetCore.Builder;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HoraDoEnem.Tests
{
    /// <summary>
    /// The phone stand-in and the backend stand-in, started once for all tests; each test starts
    /// the app afresh on a data folder of its own, as a new install would.
    /// </summary>
    public static class Ambiente
    {
        public const string GuidAna = "3f2b8c1e-5d4a-4e8f-9b7c-2a1d6e0f4c91";
        public const string GuidBruno = "8a7e4d2c-1b3f-4a6e-8d5c-7f9e0b2a3c14";

        static readonly object trava = new object();
        static Servidor.Servidor servidor;

        public static Servidor.Servidor ServidorEmTeste
        {
            get
            {
                lock (trava)
                {
                    if (servidor == null)
                    {
                        Plataforma.Iniciar();
                        servidor = new Servidor.Servidor(new[] { "--urls", "http://127.0.0.1:0" });
                        // The sponsor comes over a phone's network, after the app has read its
                        // saved copy at start, as the app expects; loopback would race that read.
                        servidor.Aplicacao.Use(async (contexto, proximo) =>
                        {
                            if (contexto.Request.Path == "/patrocinio")
                                await System.Threading.Tasks.Task.Delay(200);
                            await proximo();
                        });
                        servidor.Aplicacao.StartAsync().GetAwaiter().GetResult();
                    }
                    return servidor;
                }
            }
        }

        public static string UrlServidor => ServidorEmTeste.Aplicacao.Urls.First().TrimEnd('/') + "/";

        // An address where nothing listens, as the backend is for a phone with no network.
        public const string SemRede = "http://127.0.0.1:1/";

        /// <summary>
        /// Runs the steps with every connection outside this machine refused (YouTube's), as on a
        /// phone with no network.
        /// </summary>
        public static void SemInternet(Action passos)
        {
            var anterior = System.Net.Http.HttpClient.DefaultProxy;
            System.Net.Http.HttpClient.DefaultProxy = new System.Net.WebProxy(SemRede, BypassOnLocal: true);
            try
            {
                passos();
            }
            finally
            {
                System.Net.Http.HttpClient.DefaultProxy = anterior;
            }
        }

        /// <summary>
        /// Starts the app on a new data folder holding the given files.
        /// </summary>
        public static App IniciarApp(Dictionary<string, string> arquivos = null)
        {
            // What the previous test left running ends first, as the phone closes an app.
            Plataforma.AguardarQuieto();
            Settings.BaseUrl = UrlServidor;
            string pasta = Path.Combine(Path.GetTempPath(), "horadoenem-testes", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(pasta);
            foreach (var arquivo in arquivos ?? new Dictionary<string, string>())
                File.WriteAllText(Path.Combine(pasta, arquivo.Key), arquivo.Value);
            FileSystem.AppDataDirectory = pasta;

            Plataforma.Executar(() =>
            {
                foreach (var popup in PopupNavigation.Instance.PopupStack)
                    PopupNavigation.Instance.RemovePageAsync(popup);
            });
            CrossFirebasePushNotification.Reset();
            DependencyService.Register<INotificationManager, NotificationManager>();
            lock (Browser.OpenedAddresses) Browser.OpenedAddresses.Clear();
            lock (Launcher.OpenedAddresses) Launcher.OpenedAddresses.Clear();
            lock (Plataforma.Erros) Plataforma.Erros.Clear();

            return Plataforma.Executar(() => new App());
        }

        public static Dictionary<string, string> Usuario(string guid, string nome) =>
            new Dictionary<string, string> { { "user.json", $"{{\"Guid\":\"{guid}\",\"Nome\":\"{nome}\"}}" } };

        public static string Arquivo(string nome) => Path.Combine(FileSystem.AppDataDirectory, nome);

        /// <summary>
        /// Waits until the condition, read on the UI thread, holds; fails after the time limit.
        /// </summary>
        public static void Aguardar(Func<bool> condicao, int segundos = 10, string oQue = null)
        {
            var limite = DateTime.UtcNow.AddSeconds(segundos);
            string primeira = null;
            while (!Plataforma.Executar(condicao))
            {
                primeira ??= TextoDaTela();
                if (DateTime.UtcNow > limite)
                    throw new TimeoutException("Não aconteceu: " + (oQue ?? "condição") + "\nTela no início:\n" + primeira + "\nTela:\n" + TextoDaTela()
                        + (Plataforma.Erros.Count > 0 ? "\nErros: " + string.Join("\n", Plataforma.Erros) : ""));
                Thread.Sleep(20);
            }
        }

        public static List<string> Tela() => Plataforma.Executar(() => Telefone.Tela.Montar().Linhas.Select(l => l.Texto).ToList());

        public static string TextoDaTela() => string.Join("\n", Tela());

        public static bool NaTela(string texto) => Tela().Any(l => l.Contains(texto));

        /// <summary>
        /// Waits for a line holding the text and acts on it as the user would: a tap, or, with a
        /// value, typing it or picking it.
        /// </summary>
        public static void Tocar(string texto, string valor = null, int vez = 1)
        {
            Telefone.Tela.Linha linha = null;
            Aguardar(() => (linha = Telefone.Tela.Montar().Linhas.Where(l => l.Acao != null && l.Texto.Contains(texto)).Skip(vez - 1).FirstOrDefault()) != null,
                oQue: "linha tocável com \"" + texto + "\"");
            Plataforma.Executar(() => linha.Acao(valor));
        }

        public static void Digitar(string campo, string valor) => Tocar(campo, valor);

        /// <summary>
        /// What the server sends for an address the app hands a web view.
        /// </summary>
        public static string Baixar(string url) => new System.Net.Http.HttpClient().GetStringAsync(url).GetAwaiter().GetResult();

        public static T Pagina<T>() where T : Page => Plataforma.Executar(() => Plataforma.PaginasVisiveis().OfType<T>().LastOrDefault());

        public static T Popup<T>() where T : Page => Plataforma.Executar(() => PopupNavigation.Instance.PopupStack.OfType<T>().LastOrDefault());
    }
}
