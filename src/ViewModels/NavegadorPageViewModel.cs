/*
 * Holds a title and address for an embedded browser page and ties its navigation events to the
 * shared waiting popup: starting a navigation shows the popup and finishing one hides it. The back
 * command pops the top modal page from the Detail navigation of the current main page, which is
 * cast to MasterPage.
 */
using System;
using System.Windows.Input;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class NavegadorPageViewModel : BaseViewModel
    {
        string texto = "";
        string url = "";

        public ICommand PageAppearingCommand { get; }
        public ICommand NavigatingCommand { get; }
        public ICommand NavigatedCommand { get; }

        public String Texto { 
            get => texto;
            set => SetProperty(ref texto, value);
        }

        public String Url { 
            get => url;
            set => SetProperty(ref url, value);
        }

        /// <summary>
        /// A new Command instance is built each time this property is read.
        /// </summary>
        public Command BackMenuCommand
        {
            get
            {
                return new Command(() =>
                {
                    DebounceDispatcher.Debounce(async () => {
                        await ((MasterPage)Application.Current.MainPage).Detail.Navigation.PopModalAsync();
                    });
                });
            }
        }

        public NavegadorPageViewModel(string Titulo, string Url)
        {
            Title = Titulo;
            this.Url = Url;

            PageAppearingCommand = new Command(OnPageAppearingCommand);
            NavigatingCommand = new Command(OnNavigatingCommand);
            NavigatedCommand = new Command(OnNavigatedCommand);
        }

        async void OnPageAppearingCommand(object obj)
        {
            
        }

        /// <summary>
        /// Paired with OnNavigatedCommand: each navigation start shows the waiting popup and its
        /// completion hides it.
        /// </summary>
        async void OnNavigatingCommand(object obj)
        {
            await AguardarPage.Show("Aguarde um momento");
        }

        async void OnNavigatedCommand(object obj)
        {
            await AguardarPage.Hide();
        }
    }
}
