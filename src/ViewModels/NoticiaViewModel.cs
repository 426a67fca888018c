/*
 * Builds the HTML for one news item by placing its title, bolded inside a paragraph, ahead of its
 * body text.
 */
using HoraDoEnem.Models;
using HoraDoEnem.Views;
using Xamarin.Forms;

namespace HoraDoEnem.ViewModels
{
    public class NoticiaViewModel : BaseViewModel
    {
        public HtmlWebViewSource Html { get; }

        public NoticiaViewModel(Noticia Noticia)
        {
            Title = "Notícias Educacionais";

            Html = new HtmlWebViewSource() { Html = "<p><b>" + Noticia.Titulo + "</b></p>" + Noticia.Texto };
        }
    }
}
