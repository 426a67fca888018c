/*
 * Builds a compiled XAML page whose bindings resolve against the object the caller supplies.
 */
using Octane.Xamarin.Forms.VideoPlayer;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListaItensPage : ContentPage
    {
        public ListaItensPage(System.Object BindingContext)
        {
            InitializeComponent();
            // The parameter shadows the inherited property, so "this." is required to assign the
            // page's context.
            this.BindingContext = BindingContext;
        }
    }
}
