/*
 * Code-behind for a compiled XAML page that builds its controls and binds them to a view model.
 */
using HoraDoEnem.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuiaProgramacao : ContentPage
    {
        public GuiaProgramacao()
        {
            InitializeComponent();
            // Each construction of the page creates its own new view model.
            BindingContext = new GuiaProgramacaoViewModel();
        }
    }
}
