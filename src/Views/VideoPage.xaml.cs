/*
 * Builds the page's markup, then binds it to a view model made from the given title and URL.
 */
using HoraDoEnem.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoPage
    {
        public VideoPage(string Title, string Url)
        {
            InitializeComponent();
            // Placed after InitializeComponent so the markup-built VideoParent already exists when
            // the view model receives it.
            BindingContext = new VideoViewModel(Title, Url, VideoParent);
        }
    }
}
