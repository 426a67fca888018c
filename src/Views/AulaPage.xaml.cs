/*
 * Builds the compiled-XAML page and binds a view model made from the given Id and Video.
 */
using HoraDoEnem.Controls;
using HoraDoEnem.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AulaPage : ContentPage
    {
        public AulaPage(int Id)
        {
            InitializeComponent();
            // Runs after InitializeComponent, which assigns the page's named elements, so Video is
            // set here.
            BindingContext = new AulaViewModel(Id, Video);
        }
    }
}
