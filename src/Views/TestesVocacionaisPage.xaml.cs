/*
 * Builds the vocational tests page from compiled XAML and binds it to a new view model.
 */
using HoraDoEnem.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestesVocacionaisPage : ContentPage
    {
        public TestesVocacionaisPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model, so no state is shared between pages.
            BindingContext = new TestesVocacionaisViewModel();
        }
    }
}
