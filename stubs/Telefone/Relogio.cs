// Part of the phone stand-in: the animation ticker, signalled about 60 times a second on the UI
// thread while Forms has it enabled.
using System.Threading;
using Xamarin.Forms.Internals;

namespace Telefone
{
    class Relogio : Ticker
    {
        Timer timer;

        protected override void EnableTimer()
        {
            timer = new Timer(_ => Plataforma.Postar(() => SendSignals(), false), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
