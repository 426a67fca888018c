// Part of the phone stand-in: the services Forms asks of its platform (Android here).
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Telefone
{
    class ServicosDaPlataforma : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !Plataforma.NaThreadDaInterface;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here, whatever the system's setting; on a device this follows the light or
        /// dark theme the user chose.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Plataforma.Postar(action);

        public Ticker CreateTicker() => new Relogio();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: case NamedSize.Caption: return 12;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) =>
            http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new ArmazenamentoIsolado();

        /// <summary>
        /// Nothing opens here: the Launcher in these stubs only records the address, and Program
        /// prints it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Xamarin.Essentials.Launcher.OpenAsync(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Plataforma.Postar(() =>
            {
                if (!callback())
                    timer.Dispose();
            }, contaComoAtividade: false), null, interval, interval);
        }

        public void QuitApplication() => Environment.Exit(0);

        // Text is measured at about 7 units a character and 20 a line; other views at 40 by 40.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string texto = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
            if (texto == null)
                return new SizeRequest(new Size(40, 40));
            double largura = Math.Min(texto.Length * 7, double.IsInfinity(widthConstraint) ? double.MaxValue : widthConstraint);
            return new SizeRequest(new Size(largura, 20));
        }
    }
}
