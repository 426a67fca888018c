/*
 * Loads bundled HTML into Html each time the page appears, behind a wait overlay.
 */
using System;
using System.Windows.Input;
using HoraDoEnem.Extensions;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class ConhecaProjetoViewModel : BaseViewModel
    {
        public ICommand PageAppearingCommand { get; }
        private HtmlWebViewSource html;
        public HtmlWebViewSource Html
        {
            get { return html; }
            set { SetProperty(ref html, value); }
        }

        public ConhecaProjetoViewModel()
        {
            Title = "Conheça o Projeto";
            PageAppearingCommand = new Command(OnPageAppearingCommand);
        }

        private async void OnPageAppearingCommand(object obj)
        {
            await AguardarPage.Show("Aguarde um momento");

            // A new HtmlWebViewSource is built on every appearance, so the content is read from
            // the resource again each time and Html raises a change notification.
            Html = new HtmlWebViewSource
            {
                Html = "".FromResource("Html/conheca-o-projeto.html")
            };

            await AguardarPage.Hide();
        }
    }
}
