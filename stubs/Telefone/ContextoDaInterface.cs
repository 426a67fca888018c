// Part of the phone stand-in: the SynchronizationContext of its UI thread, so that awaits started
// there resume there.
using System.Threading;

namespace Telefone
{
    class ContextoDaInterface : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => Plataforma.Postar(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Plataforma.Executar(() => d(state));

        public override SynchronizationContext CreateCopy() => this;
    }
}
