/*
 * Code-behind for a second data template, also compiled from its XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EpisodiosViewTemplate : DataTemplate
    {
        public EpisodiosViewTemplate()
        {
            // Loads the template content declared in the XAML.
            InitializeComponent();
        }
    }
}
