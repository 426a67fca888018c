/*
 * Base class for view models. SetProperty raises PropertyChanged only when a value actually
 * changes, and the busy flag and the title use it. BackMenuCommand pops the current page off the
 * flyout's detail stack; the pop is debounced so that a burst of taps pops only one page.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool isBusy = false;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        string title = string.Empty;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        /// <summary>
        /// The app's main page: the flyout page once signed in.
        /// </summary>
        public Page RootPage => Application.Current.MainPage;

        /// <summary>
        /// The back arrow of a page pushed on the flyout's detail: returns to the page below.
        /// </summary>
        public Command BackMenuCommand
        {
            get
            {
                // Every read builds a new Command, but the debounce is keyed on the lambda's
                // method, so taps that go through different instances still collapse into one pop.
                // RootPage must be a FlyoutPage when this runs, or the cast throws.
                return new Command(() =>
                {
                    DebounceDispatcher.Debounce(async () =>
                    {
                        await ((FlyoutPage)RootPage).Detail.Navigation.PopAsync();
                    });
                });
            }
        }

        /// <summary>
        /// Returns false and raises nothing when the new value equals the old one by
        /// EqualityComparer&lt;T&gt;.Default; otherwise it stores the value and raises
        /// PropertyChanged with the caller's name, for example "IsBusy".
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
