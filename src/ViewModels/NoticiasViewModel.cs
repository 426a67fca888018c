/*
 * Loads the news list for the signed-in user and opens a chosen item. When the page appears, it
 * reads the user's Guid from user.json, fetches the list from the remote service and caches it in
 * news.json. If the request or the write throws, it falls back to that cache. IsEmpty and IsFilled
 * are set as opposites so the view can switch between the list and EmptyMessage. Selecting an item
 * fetches its full content and pushes a NoticiaPage onto the Detail navigation of the root page.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using HoraDoEnem.Models;
using HoraDoEnem.Extensions;
using HoraDoEnem.Views;
using Xamarin.Essentials;
using System;
using Refit;
using System.Net.Http;
using Rg.Plugins.Popup.Pages;

namespace HoraDoEnem.ViewModels
{
    public class NoticiasViewModel : BaseViewModel
    {
        public bool IsGroupingEnabled { get; }
        List<Noticia> itens;
        public List<Noticia> Itens {
            get => itens;
            set => SetProperty(ref itens, value);
        }

        bool isFilled;
        public bool IsFilled {
            get => isFilled;
            set => SetProperty(ref isFilled, value);
        }

        bool isEmpty;
        public bool IsEmpty {
            get => isEmpty;
            set => SetProperty(ref isEmpty, value);
        }

        public Command PageAppearingCommand { get; }

        public Command ItemAppearingCommand { get; }

        Noticia selectedItem;
        public Noticia SelectedItem
        {
            get => selectedItem;
            set
            {
                // The selection work runs in the lambda given to DebounceDispatcher.Debounce; only
                // a changed, non-null value triggers a fetch.
                DebounceDispatcher.Debounce(async () => {
                    if (!Object.Equals(selectedItem, value))
                    {
                        selectedItem = value;
                        if (value != null)
                        {
                            await AguardarPage.Show("Aguarde um momento");

                            string CaminhoArquivo = System.IO.Path.Combine(FileSystem.AppDataDirectory, "user.json");
                            Usuario usuario = Newtonsoft.Json.JsonConvert.DeserializeObject<Usuario>(
                                System.IO.File.ReadAllText(CaminhoArquivo)
                            );
                            Noticia noticia = null;

                            try {
                                // The selected entry's Origem, Numero, Nivel and Ordem, together
                                // with the user's Guid, identify the item whose full content is
                                // requested.
                                noticia = await RestApi.Service.GetNew(usuario.Guid, value.Origem, value.Numero, value.Nivel, value.Ordem);
                                await ((FlyoutPage)RootPage).Detail.Navigation.PushAsync(new NoticiaPage(noticia));
                            } catch (System.Exception) {
                                DialogoPage.Show("Infelizmente não foi possível comunicar-se com o servidor para acessar este conteúdo");
                            }

                            // Clearing the selection afterwards lets the same item be opened
                            // again.
                            SelectedItem = null;
                            await AguardarPage.Hide();
                        }
                        OnPropertyChanged(nameof(SelectedItem));
                    }
                });
            }
        }

        public string EmptyMessage { get; } = "Não há notícias disponíveis no momento";
        public DataTemplate ItemTemplate { get; } = new NoticiaViewTemplate();

        public NoticiasViewModel()
        {
            Title = "Notícias";

            PageAppearingCommand = new Command(OnPageAppearing);
        }

        async void OnPageAppearing(object obj)
        {
            await AguardarPage.Show("Aguarde um momento");

            // user.json is written by the login flow, and its Guid is sent with the news request.
            string CaminhoArquivo = System.IO.Path.Combine(FileSystem.AppDataDirectory, "user.json");

            Usuario usuario = Newtonsoft.Json.JsonConvert.DeserializeObject<Usuario>(
                System.IO.File.ReadAllText(CaminhoArquivo)
            );

            CaminhoArquivo = System.IO.Path.Combine(FileSystem.AppDataDirectory, "news.json");

            List<Noticia> noticias = null;
            
            try {
                noticias = await RestApi.Service.GetNews(usuario.Guid);

                System.IO.File.WriteAllText(
                    CaminhoArquivo,
                    Newtonsoft.Json.JsonConvert.SerializeObject(noticias)
                );
            } catch (System.Exception) {
                // Without an earlier cache file, noticias stays null, which counts as empty below.
                if(System.IO.File.Exists(CaminhoArquivo)) {
                    noticias = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Noticia>>(
                        System.IO.File.ReadAllText(CaminhoArquivo)
                    );
                }
            }

            // Null and an empty list both count as empty. For example, a fetched list of 3 items
            // gives IsEmpty false and IsFilled true.
            IsEmpty = noticias == null || noticias.Count == 0;
            IsFilled = !IsEmpty;

            // Assigned after the flags, so Itens is null when nothing could be loaded.
            Itens = noticias;

            await AguardarPage.Hide();
        }
    }
}
