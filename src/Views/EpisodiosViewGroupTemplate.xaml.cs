/*
 * Code-behind for a data template whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EpisodiosViewGroupTemplate : DataTemplate
    {
        public EpisodiosViewGroupTemplate()
        {
            // Applies the template content declared in the XAML.
            InitializeComponent();
        }
    }
}
