/*
 * Code-behind for a tabbed main page whose XAML is compiled at build time.
 */
using System.Runtime.CompilerServices;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Behaviors;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : TabbedPage
    {
        
        public MainPage()
        {
            
            // Builds the page's XAML content; named elements exist only after this call.
            InitializeComponent();
            
        }

    }

    
}
