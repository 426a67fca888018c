/*
 * A popup dialog with an optional title, a body text shown as HTML when the extension says it is
 * HTML, an optional trailing text and buttons labelled from a string array. The shorter
 * constructors chain to the full one, Show builds the dialog and pushes it onto the popup stack,
 * and Hide removes it. A button click is turned back into the index of its label and passed to the
 * callback.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using HoraDoEnem.Extensions;

namespace HoraDoEnem.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DialogoPage : PopupPage
	{
		public delegate void OnButtonClickedDelegate(int Index);
		private OnButtonClickedDelegate OnButtonClickedDelegateFunction = null;
		private string[] Botoes;


		public DialogoPage(string Texto) : this("", Texto) { }

		/// <summary>
		/// With only a title and text, one "Ok" button is shown, and its callback pops the top of
		/// the popup stack.
		/// </summary>
		public DialogoPage(string Titulo, string Texto) : this(Titulo, Texto, new string[] { "Ok" }, async (i) =>
		{
			await PopupNavigation.Instance.PopAsync();
		}, "") { }

		public DialogoPage(string Texto, string[] Botoes, OnButtonClickedDelegate OnButtonClickedDelegate, string Postexto = "") : this("", Texto, Botoes, OnButtonClickedDelegate, Postexto) { }

		public DialogoPage(string Titulo, string Texto, string[] Botoes, OnButtonClickedDelegate OnButtonClickedDelegate, string Postexto = "")
		{
			this.Botoes = Botoes;
			this.OnButtonClickedDelegateFunction = OnButtonClickedDelegate;

			InitializeComponent();

			if (!string.IsNullOrEmpty(Titulo))
				this.Titulo.Text = Titulo;
			else
				this.Titulo.IsVisible = false;

			if (!string.IsNullOrEmpty(Postexto))
				this.Postexto.Text = Postexto;
			else
				this.Postexto.IsVisible = false;

			if (Texto.IsHTML())
				this.Texto.TextType = TextType.Html;

			this.Texto.Text = Texto;

			var j = 0;
			// Each StackLayout child of mainLayout, in order, takes the next label and is made
			// visible. With labels {"Sim","Não"} and three such layouts, the first two are shown
			// and the third keeps its XAML state. Labels beyond the number of layouts are ignored.
			foreach (var i in mainLayout.Children)
			{
				if (i is StackLayout && j < Botoes.Length)
				{
					((StackLayout)i).IsVisible = true;
					((Button)(((StackLayout)i).Children[0])).Text = Botoes[j];
					j++;
				}
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true swallows the back button, so the dialog closes only through its
			// buttons or Hide.
			return true;
		}

		private void OnButtonClicked(object sender, EventArgs e)
		{
			// The index is found by the label text, so duplicate labels all report the first one's
			// index.
			var r = Botoes.IndexOf(((Button)sender).Text);

			OnButtonClickedDelegateFunction?.Invoke(r);
		}

		public static async Task<DialogoPage> Show(string Texto, string Titulo = null, string[] Botoes = null, OnButtonClickedDelegate OnButtonClickedDelegate = null, string Postexto = null)
		{
			if (Botoes == null) Botoes = new string[] { "Ok" };
			if (OnButtonClickedDelegate == null)
				OnButtonClickedDelegate = async (i) =>
			{
				await PopupNavigation.Instance.PopAsync();
			};

			var dialog = new DialogoPage(Titulo, Texto, Botoes, OnButtonClickedDelegate, Postexto);

			await PopupNavigation.Instance.PushAsync(dialog);

			return dialog;
		}

		public static async Task Hide(DialogoPage dialog = null)
		{
			if (dialog != null)
			{
				// A dialog passed in is removed only if it is still on the stack. Otherwise the
				// first DialogoPage on the stack is removed.
				if (PopupNavigation.Instance.PopupStack.Any(c => c == dialog))
					await PopupNavigation.Instance.RemovePageAsync(dialog);
			}
			else
			{
				dialog = (DialogoPage)PopupNavigation.Instance.PopupStack.FirstOrDefault(c => c is DialogoPage);

				if (dialog != null) await PopupNavigation.Instance.RemovePageAsync(dialog);
			}
		}
	}
}
