/*
 * Code-behind for a page that builds its compiled XAML layout and binds it to a view model.
 */
using HoraDoEnem.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DicasPage : ContentPage
    {
        public DicasPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model for the XAML bindings.
            BindingContext = new DicasViewModel();
        }
    }
}
