/*
 * Displays one Noticia by building the XAML view, then setting a NoticiaViewModel wrapping that
 * item as the binding source for the XAML bindings.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using HoraDoEnem.ViewModels;
using HoraDoEnem.Models;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoticiaPage : ContentPage
    {
        public NoticiaPage (Noticia Noticia)
        {
            InitializeComponent ();

            BindingContext = new NoticiaViewModel(Noticia);
        }
    }
}
