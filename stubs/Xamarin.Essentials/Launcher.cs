// Stand-in for Xamarin.Essentials.Launcher: the device opens nothing here, so it records the address.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static List<string> OpenedAddresses { get; } = new List<string>();

        public static Task OpenAsync(Uri uri)
        {
            lock (OpenedAddresses)
                OpenedAddresses.Add(uri.ToString());
            return Task.CompletedTask;
        }
    }
}
