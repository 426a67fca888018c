// Part of the phone stand-in: the screen and touch, as text. Lists what the visible page shows
// as lines, numbering those that can be touched: tapped, typed into or picked from.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using HoraDoEnem.Controls;
using Octane.Xamarin.Forms.VideoPlayer;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Telefone
{
    public class Tela
    {
        public class Linha
        {
            public string Texto;
            // Called with null for a tap, or with the text typed or picked.
            public Action<string> Acao;
        }

        static readonly Dictionary<char, string> icones = new Dictionary<char, string>
        {
            { '\uf0c9', "[menu]" }, { '\uf0d9', "[voltar]" }, { '\uf06e', "[mostrar senha]" },
            { '\uf070', "[ocultar senha]" }, { '\uf067', "[+]" }, { '\uf099', "[twitter]" },
            { '\uf09a', "[facebook]" }, { '\uf16d', "[instagram]" }, { '\uf167', "[youtube]" },
            { '\uf08c', "[linkedin]" }
        };

        public List<Linha> Linhas { get; } = new List<Linha>();

        // Builds the lines of what is shown now; call it on the UI thread.
        public static Tela Montar()
        {
            var tela = new Tela();
            var popups = PopupNavigation.Instance.PopupStack;
            var visiveis = Plataforma.PaginasVisiveis();
            if (visiveis.Count == 0)
                return tela;

            Page pagina = visiveis[visiveis.Count - 1];
            var flyout = visiveis.OfType<FlyoutPage>().FirstOrDefault();
            var abas = visiveis.OfType<TabbedPage>().LastOrDefault();
            if (popups.Count > 0)
            {
                pagina = popups[popups.Count - 1];
                abas = null;
            }
            else if (flyout != null && flyout.IsPresented)
            {
                pagina = flyout.Flyout;
                abas = null;
            }

            tela.Linhas.Add(new Linha { Texto = "== " + (string.IsNullOrEmpty(pagina.Title) ? pagina.GetType().Name : pagina.Title) + " ==" });
            tela.Percorrer(pagina);

            if (abas != null)
                foreach (var aba in abas.Children)
                    tela.Linhas.Add(new Linha
                    {
                        Texto = "[aba] " + aba.Title + (aba == abas.CurrentPage ? " (atual)" : ""),
                        Acao = _ => abas.CurrentPage = aba
                    });
            return tela;
        }

        void Percorrer(Element elemento)
        {
            if (elemento is VisualElement visual && !visual.IsVisible)
                return;

            // Views of other types, such as switches or sliders, add no line of their own here and
            // only their logical children are walked, though a phone would draw them.
            switch (elemento)
            {
                case Label label:
                    MostrarLabel(label);
                    break;
                case Button botao:
                    Adicionar("[botão] " + botao.Text, _ => botao.SendClicked());
                    break;
                case Entry campo:
                    string valor = campo.IsPassword ? new string('•', campo.Text?.Length ?? 0) : campo.Text;
                    Adicionar("[campo] " + (string.IsNullOrEmpty(valor) ? "(" + campo.Placeholder + ")" : valor) + (campo.IsEnabled ? "" : " (bloqueado)"),
                        texto => { if (texto != null && campo.IsEnabled) campo.Text = texto; });
                    break;
                case Editor editor:
                    Adicionar("[texto] " + (string.IsNullOrEmpty(editor.Text) ? "(" + editor.Placeholder + ")" : editor.Text),
                        texto => { if (texto != null) editor.Text = texto; });
                    break;
                case Picker lista:
                    Adicionar("[lista] " + (lista.SelectedIndex >= 0 ? lista.Items[lista.SelectedIndex] : "(nada escolhido)")
                        + " — opções: " + string.Join(" | ", lista.Items.Select(i => i == "" ? "(vazio)" : i)),
                        texto =>
                        {
                            if (texto == null)
                                return;
                            int indice = lista.Items.IndexOf(texto == "(vazio)" ? "" : texto);
                            if (indice >= 0)
                                lista.SelectedIndex = indice;
                        });
                    break;
                case ListView listView:
                    MostrarListView(listView);
                    break;
                case CollectionView colecao:
                    MostrarColecao(colecao);
                    break;
                // A web view is not rendered: its address, or its HTML with the tags stripped,
                // stands for the page, and none of its links can be touched.
                case WebView web:
                    if (web.Source is UrlWebViewSource url)
                        Adicionar("[página] " + url.Url, null);
                    else if (web.Source is HtmlWebViewSource html)
                        Adicionar("[página] " + SemTags(html.Html), null);
                    break;
                case PDFView pdf:
                    Adicionar("[PDF] " + (pdf.Uri ?? "(carregando)"), null);
                    break;
                // An image gets a line only when it carries a gesture, and then with no hint of
                // the picture; a phone shows every visible image.
                case Image imagem when imagem.GestureRecognizers.Count > 0:
                    Adicionar("[imagem]", Toque(imagem));
                    break;
                // The video is only named by its source; nothing plays.
                case VideoPlayer video:
                    Adicionar("[vídeo] " + (video.Source?.ToString() ?? "(sem vídeo)"), null);
                    break;
            }

            foreach (var filho in ((IElementController)elemento).LogicalChildren)
                Percorrer(filho);
        }

        void MostrarLabel(Label label)
        {
            string texto = label.FormattedText != null
                ? string.Concat(label.FormattedText.Spans.Select(s => s.Text))
                : label.TextType == TextType.Html ? SemTags(label.Text) : label.Text;
            texto = ComIcones(texto);
            if (!string.IsNullOrWhiteSpace(texto) && texto.Trim() != "[ícone]")
                Adicionar(texto, Toque(label));

            if (label.FormattedText != null)
                foreach (var span in label.FormattedText.Spans.Where(s => s.GestureRecognizers.Count > 0))
                {
                    var toque = span.GestureRecognizers.OfType<TapGestureRecognizer>().First();
                    Adicionar(span.Text, _ => toque.SendTapped(label));
                }
        }

        void MostrarListView(ListView listView)
        {
            if (listView.ItemsSource == null)
                return;
            foreach (var item in listView.ItemsSource)
            {
                if (listView.IsGroupingEnabled)
                {
                    Adicionar("-- " + TextoDoModelo(listView.GroupHeaderTemplate, item) + " --", null);
                    foreach (var filho in (IEnumerable)item)
                        Adicionar(TextoDoModelo(listView.ItemTemplate, filho), _ => listView.SelectedItem = filho);
                }
                else
                {
                    Adicionar(TextoDoModelo(listView.ItemTemplate, item), _ => listView.SelectedItem = item);
                }
            }
        }

        void MostrarColecao(CollectionView colecao)
        {
            if (colecao.ItemsSource == null)
                return;
            foreach (var item in colecao.ItemsSource)
                Adicionar(TextoDoModelo(colecao.ItemTemplate, item), _ => colecao.SelectedItem = item);
            // Forms leaves RemainingItemsThreshold at -1 unless it is set. When it is set, the end
            // of the list becomes one touchable line that raises the event at once, where a phone
            // raises it only as scrolling nears the end.
            if (colecao.RemainingItemsThreshold >= 0)
                Adicionar("[rolar até o fim da lista]", _ => colecao.SendRemainingItemsThresholdReached());
        }

        // The item as its template shows it: the texts of the template's labels, joined.
        static string TextoDoModelo(DataTemplate modelo, object item)
        {
            if (modelo == null)
                return item?.ToString();
            object conteudo = modelo.CreateContent();
            Element raiz = conteudo is ViewCell celula ? celula.View : conteudo as Element;
            if (raiz == null)
                return item?.ToString();
            raiz.BindingContext = item;
            var partes = new List<string>();
            Textos(raiz, partes);
            return string.Join(" | ", partes);
        }

        static void Textos(Element elemento, List<string> partes)
        {
            if (elemento is VisualElement visual && !visual.IsVisible)
                return;
            if (elemento is Label label)
            {
                string texto = ComIcones(label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text);
                if (!string.IsNullOrWhiteSpace(texto) && texto.Trim() != "[ícone]")
                    partes.Add(texto.Trim());
            }
            foreach (var filho in ((IElementController)elemento).LogicalChildren)
                Textos(filho, partes);
        }

        // The command of the nearest tap gesture, on the element or around it.
        static Action<string> Toque(Element elemento)
        {
            for (var atual = elemento; atual != null; atual = atual.Parent)
            {
                if (atual is View view)
                {
                    var toque = view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();
                    if (toque != null)
                        return _ => toque.SendTapped(view);
                }
            }
            return null;
        }

        void Adicionar(string texto, Action<string> acao)
        {
            Linhas.Add(new Linha { Texto = texto, Acao = acao });
        }

        static string ComIcones(string texto)
        {
            if (string.IsNullOrEmpty(texto))
                return texto;
            return string.Concat(texto.Select(c => icones.TryGetValue(c, out string nome) ? nome
                : c >= '\ue000' && c <= '\uf8ff' ? "[ícone]" : c.ToString()));
        }

        static string SemTags(string html)
        {
            if (html == null)
                return "";
            string texto = Regex.Replace(html, @"<(br|/p|/h\d|/li)\s*/?>", " ", RegexOptions.IgnoreCase);
            texto = Regex.Replace(texto, "<[^>]+>", "");
            return Regex.Replace(System.Net.WebUtility.HtmlDecode(texto), @"\s+", " ").Trim();
        }
    }
}
