/*
 * Xamarin.Forms page that builds its XAML layout, then binds it to a fresh DueloViewModel.
 */
namespace HoraDoEnem.Views {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DueloPage : ContentPage {
        
        public DueloPage() {
            this.InitializeComponent();
            // Each page instance gets its own view model, so no state is shared between pages.
            this.BindingContext = new ViewModels.DueloViewModel();
        }
    }
}
