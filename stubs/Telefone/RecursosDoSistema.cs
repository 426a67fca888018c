// Part of the phone stand-in: the system resources Forms asks the platform for (none here).
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Telefone
{
    class RecursosDoSistema : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
