/*
 * Code-behind for a compiled XAML page that loads its layout and binds it to a fresh
 * CentroEstudosViewModel.
 */
using HoraDoEnem.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace HoraDoEnem.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CentroEstudos : ContentPage
	{
		public CentroEstudos()
		{
			InitializeComponent();
			// Each page instance creates its own view model.
			BindingContext = new CentroEstudosViewModel();
		}
	}
}
