/*
 * Builds the support-area page in code: a header, six cards in a grid, a tutorial cover that swaps
 * with a video player, and two footer buttons. Taps, page events and visibility bind by name to
 * the view-model, so these strings must match its member names.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Behaviors;
using Octane.Xamarin.Forms.VideoPlayer.Constants;
using VideoPlayerView = Octane.Xamarin.Forms.VideoPlayer.VideoPlayer;

using HoraDoEnem.ViewModels;
using HoraDoEnem.Converters;
using HoraDoEnem.Extensions;

namespace HoraDoEnem.Views {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AreaApoio : ContentPage {
		private Image Tutorial;
		private VideoPlayerView VideoPlayer;

		public AreaApoio() {
			InitializeComponent();

			NavigationPage.SetHasNavigationBar(this, false);

			// This must run after InitializeComponent, which assigns VideoPlayer; run earlier, the
			// view model would receive null.
			BindingContext = new AreaApoioViewModel(VideoPlayer);
		}

		/// <summary>
		/// The cover and play button show while ExibindoTutorial is false, and the player shows
		/// while it is true. The play button's X and width are each a third of the cover width, so
		/// a 300-wide cover puts it at x 100, 100 wide.
		/// </summary>
		private void InitializeComponent() {
			var conversorInverso = new InvertBoolConverter();
			Resources = new ResourceDictionary();
			Resources.Add("InvertBoolConverter", conversorInverso);

			SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);

			Behaviors.Add(CriarComportamento("Appearing", "PageAppearingCommand"));
			Behaviors.Add(CriarComportamento("Disappearing", "PageDisappearingCommand"));

			var menu = new StackLayout {
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 50
			};
			menu.GestureRecognizers.Add(CriarToque("AbrirMenuCommand"));
			menu.Children.Add(new Label {
				StyleClass = new List<string> { "Icon" },
				Text = "\uF0C9"
			});

			var cabecalho = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Padding = new Thickness(10),
				BackgroundColor = Recurso<Color>("bgNavBar")
			};
			cabecalho.Children.Add(menu);
			cabecalho.Children.Add(new Image {
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
				Source = ImagemRecurso("HoraDoEnem.Resources.Images.hora_enem.jpeg"),
				Aspect = Aspect.AspectFit,
				HeightRequest = 50
			});
			cabecalho.Children.Add(new Image {
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 50,
				Source = ImagemRecurso("HoraDoEnem.Resources.Images.logo_tv_escola.png"),
				Aspect = Aspect.AspectFit
			});

			var titulo = new Label {
				Text = "Área de Apoio",
				StyleClass = new List<string> { "Titulo" },
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};

			var cartoes = new Grid();
			cartoes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			cartoes.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			cartoes.Children.Add(CriarCartao(0, 0, "bgCard4", "AbrirMinitestes", "\uF518", "Minitestes Enem Online"));
			cartoes.Children.Add(CriarCartao(0, 1, "bgCard2", "AbrirDueloEnem", "\uF522", "Duelo Enem"));
			cartoes.Children.Add(CriarCartao(1, 0, "bgCard5", "AbrirNoticias", "\uF1EA", "Notícias Educacionais"));
			cartoes.Children.Add(CriarCartao(1, 1, "bgCard1", "AbrirTestesVocacionais", "\uF4FB", "Testes Vocacionais"));
			cartoes.Children.Add(CriarCartao(2, 0, "bgCard3", "AbrirDicas", "\uF0EB", "Dicas e Atalhos"));
			cartoes.Children.Add(CriarCartao(2, 1, "bgCard6", "AbrirHoraDoEnemNaTV", "\uF26C", "Hora do Enem na TV"));

			var areaVideo = new Grid();
			areaVideo.SetBinding(VisualElement.HeightRequestProperty, "Altura");

			var capa = new RelativeLayout {
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10)
			};

			Tutorial = new Image {
				Source = ImagemRecurso("HoraDoEnem.Resources.Images.cover_tutorial.jpg"),
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Tutorial.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExibindoTutorial", converter: (IValueConverter)Resources["InvertBoolConverter"]));
			RelativeLayout.SetWidthConstraint(Tutorial, Constraint.RelativeToParent(pai => pai.Width));
			Tutorial.GestureRecognizers.Add(CriarToque("AbrirTutorial"));
			((ICollection<View>)capa.Children).Add(Tutorial);

			var botaoPlay = new Image {
				Source = ImagemRecurso("HoraDoEnem.Resources.Images.btn_play.png"),
				Aspect = Aspect.AspectFit,
				HorizontalOptions = LayoutOptions.Center
			};
			botaoPlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("ExibindoTutorial", converter: (IValueConverter)Resources["InvertBoolConverter"]));
			RelativeLayout.SetHeightConstraint(botaoPlay, Constraint.RelativeToView(Tutorial, (pai, vista) => vista.Height));
			RelativeLayout.SetXConstraint(botaoPlay, Constraint.RelativeToView(Tutorial, (pai, vista) => vista.Width * 0.33));
			RelativeLayout.SetWidthConstraint(botaoPlay, Constraint.RelativeToView(Tutorial, (pai, vista) => vista.Width * 0.33));
			botaoPlay.GestureRecognizers.Add(CriarToque("AbrirTutorial"));
			((ICollection<View>)capa.Children).Add(botaoPlay);

			areaVideo.Children.Add(capa);

			VideoPlayer = new VideoPlayerView {
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			VideoPlayer.SetValue(VideoPlayerView.AutoPlayProperty, true);
			VideoPlayer.SetBinding(VideoPlayerView.SourceProperty, "VideoSource");
			VideoPlayer.SetBinding(VisualElement.IsVisibleProperty, "ExibindoTutorial");
			VideoPlayer.SetValue(VideoPlayerView.FillModeProperty, FillMode.ResizeAspectFill);
			VideoPlayer.Behaviors.Add(CriarComportamento("Completed", "FecharTutorial"));
			areaVideo.Children.Add(VideoPlayer);

			var rodape = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.CenterAndExpand
			};
			rodape.Children.Add(CriarBotao("AbrirUltimoEpisodio", "Assista a última aula"));
			rodape.Children.Add(CriarBotao("AbrirConhecaProjeto", "Conheça o Projeto"));

			var conteudo = new StackLayout {
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(10)
			};
			conteudo.Children.Add(titulo);
			conteudo.Children.Add(cartoes);
			conteudo.Children.Add(areaVideo);
			conteudo.Children.Add(rodape);

			var raiz = new StackLayout {
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			raiz.Children.Add(cabecalho);
			raiz.Children.Add(new ScrollView { Content = conteudo });

			Content = raiz;
		}

		private Frame CriarCartao(int linha, int coluna, string corFundo, string comando, string icone, string texto) {
			var corpo = new StackLayout { HorizontalOptions = LayoutOptions.CenterAndExpand };
			corpo.GestureRecognizers.Add(CriarToque(comando));
			corpo.Children.Add(new Label {
				StyleClass = new List<string> { "Icon" },
				Text = icone,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Recurso<Color>("TextoInverso")
			});
			corpo.Children.Add(new Label {
				Text = texto,
				HorizontalTextAlignment = TextAlignment.Center,
				TextColor = Recurso<Color>("TextoInverso")
			});

			var cartao = new Frame {
				StyleClass = new List<string> { "Card" },
				BackgroundColor = Recurso<Color>(corFundo),
				Content = corpo
			};
			// Rows 0 to 2 and columns 0 to 1 give three rows of two; (2, 1) is bottom right.
			Grid.SetRow(cartao, linha);
			Grid.SetColumn(cartao, coluna);
			return cartao;
		}

		private Frame CriarBotao(string comando, string texto) {
			var botao = new Frame { BackgroundColor = Recurso<Color>("Primaria") };
			botao.GestureRecognizers.Add(CriarToque(comando));
			botao.Content = new Label {
				HorizontalTextAlignment = TextAlignment.Center,
				Text = texto,
				TextColor = Recurso<Color>("TextoInverso")
			};
			return botao;
		}

		private static TapGestureRecognizer CriarToque(string comando) {
			var toque = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			// The command comes from the BindingContext property named by comando.
			toque.SetBinding(TapGestureRecognizer.CommandProperty, comando);
			return toque;
		}

		/// <summary>
		/// When the named event fires, the action invokes the command bound by name.
		/// </summary>
		private static EventHandlerBehavior CriarComportamento(string evento, string comando) {
			var acao = new InvokeCommandAction();
			acao.SetBinding(InvokeCommandAction.CommandProperty, comando);

			var comportamento = new EventHandlerBehavior();
			comportamento.SetValue(EventHandlerBehavior.EventNameProperty, evento);
			((BindableObjectCollection)comportamento.GetValue(BehaviorPropertiesBase.ActionsProperty)).Add(acao);
			return comportamento;
		}

		private static ImageSource ImagemRecurso(string caminho) {
			return (ImageSource)new ImageResourceExtension { Source = caminho }.ProvideValue(null);
		}

		private T Recurso<T>(string chave) {
			// Page resources come first; a key missing from the application dictionary throws.
			if (Resources.TryGetValue(chave, out object valor))
				return (T)valor;

			return (T)Application.Current.Resources[chave];
		}
	}
}
