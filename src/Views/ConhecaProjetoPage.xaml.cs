/*
 * Builds the page from its compiled XAML, then binds it to a new view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConhecaProjetoPage : ContentPage
    {
        public ConhecaProjetoPage()
        {
            InitializeComponent();

            // Each page instance gets its own view model.
            BindingContext = new ViewModels.ConhecaProjetoViewModel();
        }
    }
}
