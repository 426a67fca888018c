using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    /// <summary>
    /// Runs an asynchronous action on the UI thread unless one started here is still running;
    /// a call meanwhile is dropped.
    /// </summary>
    public static class RunOnceDispatcher
    {
        static bool executando = false;

        public static void Task(Func<Task> action)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (executando)
                    return;

                executando = true;
                try
                {
                    await action();
                }
                finally
                {
                    executando = false;
                }
            });
        }
    }
}
