/*
 * Supplies the flyout menu. It holds a fixed list of six entries built in the constructor, five
 * commands that close the flyout and open a social profile in the browser, and a selected-item
 * property that turns a tap into navigation. Selecting an entry closes the flyout, resets the
 * selection, and pushes the page matching the entry's IdMenu onto the navigation stack of the root
 * page's Detail. The selection logic runs inside a lambda passed to RunOnceDispatcher.Task.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class MenuViewModel : BaseViewModel
    {
        /// <summary>
        /// Each link command first hides the flyout by clearing IsPresented on the main page, then
        /// opens its address with the system-preferred browser mode.
        /// </summary>
        public ICommand AbrirTweeter { get; } = new Command(
            async () => {
                (Application.Current.MainPage as MasterDetailPage).IsPresented = false;
                await Browser.OpenAsync("https://twitter.com/vallavo", BrowserLaunchMode.SystemPreferred);
            }
        );

        public ICommand AbrirFacebook { get; } = new Command(
            async () => {
                (Application.Current.MainPage as MasterDetailPage).IsPresented = false;
                await Browser.OpenAsync("https://www.facebook.com/vallavo", BrowserLaunchMode.SystemPreferred);
            }
        );

        public ICommand AbrirInstagram { get; } = new Command(
            async () => {
                (Application.Current.MainPage as MasterDetailPage).IsPresented = false;
                await Browser.OpenAsync("https://www.instagram.com/vallavo", BrowserLaunchMode.SystemPreferred);
            }
        );

        public ICommand AbrirYoutube { get; } = new Command(
            async () => {
                (Application.Current.MainPage as MasterDetailPage).IsPresented = false;
                await Browser.OpenAsync("https://youtube.com/user/vallavo", BrowserLaunchMode.SystemPreferred);
            }
        );

        public ICommand AbrirLinkedin { get; } = new Command(
            async () => {
                (Application.Current.MainPage as MasterDetailPage).IsPresented = false;
                await Browser.OpenAsync("https://www.linkedin.com/company/vallavo", BrowserLaunchMode.SystemPreferred);
            }
        );

        /// <summary>
        /// Filled once in the constructor; the order of the Add calls is the list order the view
        /// binds to.
        /// </summary>
        public List<ItemMenu> MenuItems { get; set; } = new List<ItemMenu>();

        object selectedItem;
        /// <summary>
        /// The setter hands all its work to RunOnceDispatcher.Task, so the getter keeps returning
        /// the previous value until that lambda runs.
        /// </summary>
        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                RunOnceDispatcher.Task(async () => {
                    // Ignores an assignment equal to the current value.
                    if (!object.Equals(selectedItem, value))
                    {
                        selectedItem = value;
                        if (value != null)
                        {
                            // The selection is cleared right away, through both the property and
                            // the field, so a later tap on the same entry still counts as a
                            // change.
                            SelectedItem = null;
                            selectedItem = null;

                            (Application.Current.MainPage as MasterDetailPage).IsPresented = false;

                            // Picks the page from IdMenu; an id with no case here only closes the
                            // flyout. For example, CalendarioAgenda pushes CalendarioPage, while
                            // Noticias and HoraDoEnemNaTV both reuse ListaItensPage with a
                            // different view model.
                            switch ((value as ItemMenu).IdMenu)
                            {
                                case ItemMenu.Type.FichaDesempenho:
                                    await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new FichaDesempenhoPage());
                                    break;
                                case ItemMenu.Type.Noticias:
                                    await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new ListaItensPage(new NoticiasViewModel()));
                                    break;
                                case ItemMenu.Type.DueloEnem:
                                    await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new DueloPage());
                                    break;
                                case ItemMenu.Type.HoraDoEnemNaTV:
                                    await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new ListaItensPage(new EpisodiosViewModel()));
                                    break;
                                case ItemMenu.Type.CalendarioAgenda:
                                    await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new CalendarioPage());
                                    break;
                                case ItemMenu.Type.PoliticaDePrivacidade:
                                    await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new PoliticaPrivacidadePage());
                                    break;
                            }                            
                        }
                        // Raised after navigation so the bound list sees the cleared selection.
                        OnPropertyChanged(nameof(SelectedItem));
                    }
                });
                
            }
        }

        /// <summary>
        /// Adds six entries, each pairing a menu id with an icon glyph and a caption. Every id
        /// matches a case handled in SelectedItem.
        /// </summary>
        public MenuViewModel()
        {
            MenuItems.Add(new ItemMenu() { 
                IdMenu = ItemMenu.Type.CalendarioAgenda,  Icon = "\uf073", Texto = "Calendário & Agenda"
            });
            MenuItems.Add(new ItemMenu() { 
                IdMenu = ItemMenu.Type.FichaDesempenho,  Icon = "\uf201", Texto = "Ficha de Acompanhamento"
            });
            MenuItems.Add(new ItemMenu() { 
                IdMenu = ItemMenu.Type.Noticias, Icon = "\uf1ea", Texto = "Notícias"
            });
            MenuItems.Add(new ItemMenu() { 
                IdMenu = ItemMenu.Type.DueloEnem, Icon = "\uf522", Texto = "Duelo Enem"
            });
            MenuItems.Add(new ItemMenu() { 
                IdMenu = ItemMenu.Type.HoraDoEnemNaTV, Icon = "\uf26c", Texto = "Hora do Enem na TV"
            });
            MenuItems.Add(new ItemMenu() { 
                IdMenu = ItemMenu.Type.PoliticaDePrivacidade, Icon = "\uf573", Texto = "Política de Privacidade"
            });
        }
    }
}
