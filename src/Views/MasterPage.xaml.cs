/*
 * Code-behind for a master-detail page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : MasterDetailPage
    {
        public MasterPage()
        {
            // Loads the XAML-declared content, so its elements exist only after this call.
            InitializeComponent();
        }
    }
}
