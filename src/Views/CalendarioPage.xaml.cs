/*
 * Builds the page's compiled XAML layout, then binds it to a fresh CalendarioViewModel.
 */
using HoraDoEnem.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarioPage : ContentPage
    {

        public CalendarioPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model, so no state is shared between pages.
            BindingContext = new CalendarioViewModel();
        }

    }
}
