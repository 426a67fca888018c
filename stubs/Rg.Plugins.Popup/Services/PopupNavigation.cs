// Stand-in for Rg.Plugins.Popup.Services.PopupNavigation: a real stack of the popups shown over
// the app. Changes run on the UI thread, as the package does; a call from another thread waits
// for it there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> pilha = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (pilha) return pilha.ToList(); }
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            return NaThreadDaInterface(() =>
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));
                page.Parent = Application.Current;
                lock (pilha)
                    pilha.Add(page);
                page.SendAppearing();
            });
        }

        public Task PopAsync(bool animate = true)
        {
            return NaThreadDaInterface(() =>
            {
                PopupPage topo;
                lock (pilha)
                    topo = pilha.LastOrDefault();
                if (topo == null)
                    throw new InvalidOperationException("No Page in PopupStack");
                Remover(topo);
            });
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            return NaThreadDaInterface(() =>
            {
                if (page == null)
                    throw new ArgumentNullException(nameof(page));
                lock (pilha)
                    if (!pilha.Contains(page))
                        throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                Remover(page);
            });
        }

        void Remover(PopupPage page)
        {
            lock (pilha)
                pilha.Remove(page);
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
