using Xamarin.Forms;

namespace HoraDoEnem.Controls
{
    /// <summary>
    /// A page meant to be read in landscape as well, for videos and documents.
    /// </summary>
    public class LandscapeContentPage : ContentPage
    {
    }
}
