// Stand-in for Xamarin.Essentials.FileSystem: the app's data folder, which the host picks.
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "HoraDoEnem");
    }
}
