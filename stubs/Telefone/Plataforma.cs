// Stand-in for the phone's platform: one UI thread with its SynchronizationContext, the Forms
// platform services, and what a phone's renderers do for the app: Appearing and Disappearing for
// the page that becomes visible, the screen's size, and the page loads of web views.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Telefone
{
    public static class Plataforma
    {
        static readonly BlockingCollection<(Action acao, bool atividade)> fila = new BlockingCollection<(Action, bool)>();
        static Thread thread;
        static List<Page> visiveis = new List<Page>();
        static readonly HashSet<WebView> navegadores = new HashSet<WebView>();

        // Exceptions that reached the UI thread, in order.
        public static List<Exception> Erros { get; } = new List<Exception>();

        public static DateTime UltimaAtividade { get; private set; } = DateTime.UtcNow;

        public static int Pendentes => fila.Count;

        public static bool NaThreadDaInterface => Thread.CurrentThread == thread;

        public static void Iniciar()
        {
            if (thread != null)
                return;

            Device.PlatformServices = new ServicosDaPlataforma();
            Device.Info = new InfoDoAparelho();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new List<string>());
            DependencyService.Register<ISystemResourcesProvider, RecursosDoSistema>();

            thread = new Thread(Laco) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public static void Postar(Action acao) => Postar(acao, true);

        public static void Postar(Action acao, bool contaComoAtividade) => fila.Add((acao, contaComoAtividade));

        // Runs the function on the UI thread and returns its result to the caller.
        public static T Executar<T>(Func<T> funcao)
        {
            if (NaThreadDaInterface)
                return funcao();

            var resultado = new TaskCompletionSource<T>();
            Postar(() =>
            {
                try
                {
                    resultado.SetResult(funcao());
                }
                catch (Exception ex)
                {
                    resultado.SetException(ex);
                }
            });
            return resultado.Task.GetAwaiter().GetResult();
        }

        public static void Executar(Action acao) => Executar(() => { acao(); return true; });

        // Waits until the UI thread has been quiet for half a second, or 15 seconds at most.
        public static void AguardarQuieto()
        {
            var limite = DateTime.UtcNow.AddSeconds(15);
            while (DateTime.UtcNow < limite && (Pendentes > 0 || DateTime.UtcNow - UltimaAtividade < TimeSpan.FromMilliseconds(500)))
                Thread.Sleep(50);
        }

        static void Laco()
        {
            SynchronizationContext.SetSynchronizationContext(new ContextoDaInterface());
            foreach (var (acao, atividade) in fila.GetConsumingEnumerable())
            {
                try
                {
                    acao();
                    AtualizarTela();
                }
                catch (Exception ex)
                {
                    lock (Erros)
                        Erros.Add(ex);
                    Console.Error.WriteLine("[erro na thread da interface] " + ex);
                }
                if (atividade)
                    UltimaAtividade = DateTime.UtcNow;
            }
        }

        // The phone's back button: a popup first, then a modal page, then the open menu, then the
        // app's own pages.
        // Returns false when nothing handles it, and the phone would close the app.
        public static bool Voltar()
        {
            var popups = Rg.Plugins.Popup.Services.PopupNavigation.Instance;
            var modais = Application.Current.MainPage.Navigation.ModalStack;
            if (popups.PopupStack.Count > 0)
            {
                if (!popups.PopupStack.Last().SendBackButtonPressed())
                    popups.PopAsync();
            }
            else if (modais.Count > 0)
            {
                if (!modais.Last().SendBackButtonPressed())
                    Application.Current.MainPage.Navigation.PopModalAsync();
            }
            else if (Application.Current.MainPage is FlyoutPage flyout && flyout.IsPresented)
            {
                flyout.IsPresented = false;
            }
            else
            {
                return Application.Current.MainPage.SendBackButtonPressed();
            }
            return true;
        }

        // The pages shown now, from the outermost (a modal page, or the main page) to the one
        // inside it that the user sees (the detail of a flyout, the current page of a navigation,
        // the selected tab).
        public static List<Page> PaginasVisiveis()
        {
            var lista = new List<Page>();
            var app = Application.Current;
            if (app?.MainPage == null)
                return lista;

            var modais = app.MainPage.Navigation.ModalStack;
            Page pagina = modais.Count > 0 ? modais[modais.Count - 1] : app.MainPage;
            while (pagina != null)
            {
                lista.Add(pagina);
                pagina = pagina is FlyoutPage flyout ? flyout.Detail
                    : pagina is NavigationPage navegacao ? navegacao.CurrentPage
                    : pagina is MultiPage<Page> abas ? abas.CurrentPage
                    : null;
            }
            return lista;
        }

        static readonly HashSet<BindableObject> observados = new HashSet<BindableObject>();
        static bool atualizando, deNovo;

        // As a phone's renderers do, the page events follow at once a change of the page shown: a
        // new main page, a push or pop, a modal page, another tab or flyout detail.
        static void Observar(BindableObject objeto)
        {
            if (!observados.Add(objeto))
                return;
            objeto.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "MainPage" || e.PropertyName == "CurrentPage" || e.PropertyName == "Detail")
                    AtualizarTela();
            };
            if (objeto is Application app)
            {
                app.ModalPushed += (s, e) => AtualizarTela();
                app.ModalPopped += (s, e) => AtualizarTela();
            }
        }

        static void AtualizarTela()
        {
            if (!NaThreadDaInterface)
            {
                Postar(AtualizarTela);
                return;
            }
            if (atualizando)
            {
                deNovo = true;
                return;
            }
            atualizando = true;
            try
            {
                do
                {
                    deNovo = false;
                    EnviarEventos();
                }
                while (deNovo);
            }
            finally
            {
                atualizando = false;
            }
        }

        static void EnviarEventos()
        {
            if (Application.Current != null)
                Observar(Application.Current);
            var agora = PaginasVisiveis();
            agora.ForEach(Observar);
            var antes = visiveis;
            visiveis = agora;

            foreach (var pagina in Enumerable.Reverse(antes).Where(p => !agora.Contains(p)))
                pagina.SendDisappearing();

            if (agora.Count > 0 && agora[0].Bounds.Size != Device.Info.ScaledScreenSize)
                agora[0].Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));

            foreach (var pagina in agora.Where(p => !antes.Contains(p)))
                pagina.SendAppearing();

            if (agora.Count > 0)
                LigarNavegadores(agora[agora.Count - 1]);
        }

        // A web view loads its address as soon as it is shown or gets a new one: Navigating, then,
        // once loaded, Navigated.
        static void LigarNavegadores(Element elemento)
        {
            if (elemento is WebView web && navegadores.Add(web))
            {
                web.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == WebView.SourceProperty.PropertyName)
                        Navegar(web);
                };
                Navegar(web);
            }
            foreach (var filho in ((IElementController)elemento).LogicalChildren)
                LigarNavegadores(filho);
        }

        static void Navegar(WebView web)
        {
            if (!(web.Source is UrlWebViewSource fonte) || string.IsNullOrEmpty(fonte.Url) || fonte.Url == "about:blank")
                return;
            web.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, fonte, fonte.Url));
            Postar(() => web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, fonte, fonte.Url, WebNavigationResult.Success)));
        }
    }
}
