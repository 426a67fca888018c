// The start: the phone stand-in run as a program. It starts the platform, points the app at the
// server named on the command line, creates App as the phone would, then shows the visible page
// as numbered lines and reads a line: "N" taps line N, "N text" types or picks text there,
// "voltar" is the phone's back button, an empty line shows the screen again, "sair" ends; "token",
// "push" and "push-aberta" deliver what the push service would.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using HoraDoEnem;
using HoraDoEnem.Models;
using Plugin.FirebasePushNotification;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Telefone
{
    static class Program
    {
        static int Main(string[] args)
        {
            string dados = Argumento(args, "--dados") ?? FileSystem.AppDataDirectory;
            string servidor = Argumento(args, "--servidor");

            Directory.CreateDirectory(dados);
            FileSystem.AppDataDirectory = dados;
            if (servidor != null)
                Settings.BaseUrl = servidor.EndsWith("/") ? servidor : servidor + "/";

            Plataforma.Iniciar();
            App app = Plataforma.Executar(() =>
            {
                var novo = new App();
                novo.SendStart();
                return novo;
            });

            int navegador = 0, lancador = 0;
            bool emSegundoPlano = false;
            while (true)
            {
                Plataforma.AguardarQuieto();
                var tela = Plataforma.Executar(() => Tela.Montar());
                Console.WriteLine();
                int n = 0;
                foreach (var linha in tela.Linhas)
                    Console.WriteLine(linha.Acao != null ? $"{++n,3}. {linha.Texto}" : $"     {linha.Texto}");

                // An address opened on the device takes the user out of the app until the next line.
                var abertos = Novos(Browser.OpenedAddresses, ref navegador).Select(e => "[navegador abriu] " + e)
                    .Concat(Novos(Launcher.OpenedAddresses, ref lancador).Select(e => "[aparelho abriu] " + e)).ToList();
                abertos.ForEach(Console.WriteLine);
                if (abertos.Count > 0 && !emSegundoPlano)
                {
                    emSegundoPlano = true;
                    Plataforma.Executar(() => app.SendSleep());
                }

                Console.Write("> ");
                string entrada = Console.ReadLine();
                if (entrada == null || entrada.Trim() == "sair")
                    return 0;
                entrada = entrada.Trim();

                if (emSegundoPlano)
                {
                    emSegundoPlano = false;
                    Plataforma.Executar(() => app.SendResume());
                }

                if (entrada == "voltar")
                {
                    if (!Plataforma.Executar(Plataforma.Voltar))
                    {
                        Console.WriteLine("(o aplicativo foi fechado)");
                        return 0;
                    }
                    continue;
                }

                string[] partes = entrada.Split(' ', 2);
                if (Entregar(partes[0], partes.Length > 1 ? partes[1] : ""))
                    continue;

                if (!int.TryParse(partes[0], out int numero))
                {
                    if (entrada != "")
                        Console.WriteLine("Use N, N texto, voltar, token VALOR, push chave=valor;..., push-aberta chave=valor;... ou sair.");
                    continue;
                }
                var tocaveis = tela.Linhas.Where(l => l.Acao != null).ToList();
                if (numero < 1 || numero > tocaveis.Count)
                {
                    Console.WriteLine($"Não há item {numero}.");
                    continue;
                }
                Plataforma.Postar(() => tocaveis[numero - 1].Acao(partes.Length > 1 ? partes[1] : null));
            }
        }

        // What the push service sends, delivered off the UI thread as the service does:
        // "token VALOR" a new token, "push chave=valor;chave=valor" a message, "push-aberta ..."
        // a message the user opened from the notification bar.
        static bool Entregar(string comando, string resto)
        {
            var push = CrossFirebasePushNotification.Current;
            var dados = resto.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => (object)p[1].Trim());
            switch (comando)
            {
                case "token": Task.Run(() => push.DeliverTokenRefresh(resto.Trim())).Wait(); return true;
                case "push": Task.Run(() => push.DeliverNotification(dados)).Wait(); return true;
                case "push-aberta": Task.Run(() => push.DeliverNotificationOpened(dados)).Wait(); return true;
                default: return false;
            }
        }

        static string[] Novos(System.Collections.Generic.List<string> lista, ref int vistos)
        {
            lock (lista)
            {
                var novos = lista.Skip(vistos).ToArray();
                vistos = lista.Count;
                return novos;
            }
        }

        static string Argumento(string[] args, string nome)
        {
            int i = Array.IndexOf(args, nome);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }
    }
}
