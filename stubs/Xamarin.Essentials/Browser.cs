// Stand-in for Xamarin.Essentials.Browser: there is no browser here, so it records the address.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static List<string> OpenedAddresses { get; } = new List<string>();

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            lock (OpenedAddresses)
                OpenedAddresses.Add(uri);
            return Task.CompletedTask;
        }
    }
}
