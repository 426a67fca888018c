namespace HoraDoEnem.Models
{
    public static class Settings
    {
        /// <summary>
        /// The backend's address, ending in "/"; pages are built on it as BaseUrl + "usuario/...".
        /// </summary>
        public static string BaseUrl { get; set; } = "https://horadoenem.example/";
    }
}
