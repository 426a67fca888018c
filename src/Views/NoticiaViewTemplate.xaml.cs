/*
 * A data template whose item layout is defined in compiled XAML and loaded by InitializeComponent
 * in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticiaViewTemplate : DataTemplate
    {
        public NoticiaViewTemplate()
        {
            InitializeComponent();
        }
    }
}
