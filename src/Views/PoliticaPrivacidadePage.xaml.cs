/*
 * Builds the page's compiled XAML layout, then binds it to a fresh PoliticaPrivacidadeViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using HoraDoEnem.ViewModels;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PoliticaPrivacidadePage : ContentPage
    {
        public PoliticaPrivacidadePage() 
        {
            InitializeComponent();

            // Each construction of the page creates its own view model instance.
            this.BindingContext = new PoliticaPrivacidadeViewModel();
        }
    }
}
