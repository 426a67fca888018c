/*
 * Constructs a page, derived from LandscapeContentPage, whose XAML bindings use a PdfViewModel
 * built from the constructor's title and URL arguments.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using HoraDoEnem.ViewModels;
using HoraDoEnem.Controls;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfPage : LandscapeContentPage
    {
        public PdfPage(string Title, string Url)
        {
            InitializeComponent();

            BindingContext = new PdfViewModel(Title, Url);
        }
    }
}
