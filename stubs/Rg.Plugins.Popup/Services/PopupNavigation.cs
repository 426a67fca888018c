// Stand-in for Rg.Plugins.Popup.Services.PopupNavigation: a real stack of the popups shown over
// the app. The stack changes at the call, from any thread; the page's own events follow on the
// UI thread, which the returned task waits for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// Unlike the library's navigation, this one raises no Pushing, Pushed, Popping or Popped
    /// events.
    /// </summary>
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> pilha = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (pilha) return pilha.ToList(); }
        }

        /// <summary>
        /// The animate flag is ignored in this stub, so the page shows at once, whereas
        /// Rg.Plugins.Popup plays the popup's animation when it is true.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            lock (pilha)
            {
                if (pilha.Contains(page))
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before to push it again");
                pilha.Add(page);
            }
            return NaThreadDaInterface(() =>
            {
                page.Parent = Application.Current;
                page.SendAppearing();
            });
        }

        public Task PopAsync(bool animate = true)
        {
            PopupPage topo;
            lock (pilha)
            {
                topo = pilha.LastOrDefault() ?? throw new IndexOutOfRangeException("No Page in PopupStack");
                pilha.Remove(topo);
            }
            return NaThreadDaInterface(() => Fechar(topo));
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            if (page == null)
                throw new ArgumentNullException(nameof(page));
            lock (pilha)
            {
                if (!pilha.Remove(page))
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
            }
            return NaThreadDaInterface(() => Fechar(page));
        }

        static void Fechar(PopupPage page)
        {
            page.SendDisappearing();
            page.Parent = null;
        }

        static Task NaThreadDaInterface(Action acao)
        {
            if (!Device.IsInvokeRequired)
            {
                try
                {
                    acao();
                    return Task.CompletedTask;
                }
                catch (Exception ex)
                {
                    return Task.FromException(ex);
                }
            }
            return Device.InvokeOnMainThreadAsync(acao);
        }
    }
}
