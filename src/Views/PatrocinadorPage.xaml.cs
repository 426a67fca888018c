/*
 * Builds the compiled XAML page and gives it a new PatrocinadorViewModel to bind to.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PatrocinadorPage : ContentPage
    {
        public PatrocinadorPage()
        {
            InitializeComponent();

            // Each page instance gets its own view model instance.
            BindingContext = new ViewModels.PatrocinadorViewModel();
        }
    }
}
