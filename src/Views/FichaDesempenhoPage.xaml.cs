/*
 * Loads the page's compiled XAML layout, then binds it to a new view model.
 */
using HoraDoEnem.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FichaDesempenhoPage : ContentPage
    {
        public FichaDesempenhoPage()
        {
            InitializeComponent();
            // Each page instance creates its own view model, so no state is shared between pages.
            BindingContext = new FichaDesempenhoViewModel();
        }
    }
}
