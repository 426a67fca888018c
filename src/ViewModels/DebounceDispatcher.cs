using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    /// <summary>
    /// Runs an action on the UI thread once no further call from the same place has come for the
    /// interval; each call restarts the wait, so a burst of taps runs the action once.
    /// </summary>
    public static class DebounceDispatcher
    {
        static readonly Dictionary<MethodInfo, Timer> pendentes = new Dictionary<MethodInfo, Timer>();

        public static void Debounce(Action action, int interval = 300)
        {
            lock (pendentes)
            {
                if (pendentes.TryGetValue(action.Method, out Timer anterior))
                    anterior.Dispose();

                Timer timer = null;
                timer = new Timer(_ =>
                {
                    lock (pendentes)
                    {
                        if (!pendentes.TryGetValue(action.Method, out Timer atual) || atual != timer)
                            return;
                        pendentes.Remove(action.Method);
                        timer.Dispose();
                    }
                    Device.BeginInvokeOnMainThread(action);
                });
                pendentes[action.Method] = timer;
                timer.Change(interval, Timeout.Infinite);
            }
        }
    }
}
