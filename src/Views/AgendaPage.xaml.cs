/*
 * Loads the agenda page's compiled XAML, then binds it to a view model built from an optional
 * date.
 */
using System;
using HoraDoEnem.ViewModels;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaPage
    {
        public AgendaPage(DateTime? Data = null)
        {
            InitializeComponent();

            // Set after InitializeComponent so the XAML-declared bindings exist; a null date is
            // passed on unchanged.
            BindingContext = new AgendaViewModel(Data);
        }
    }
}
