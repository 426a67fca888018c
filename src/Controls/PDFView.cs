using Xamarin.Forms;

namespace HoraDoEnem.Controls
{
    /// <summary>
    /// Shows the PDF file at Uri, the path of a file on the device.
    /// </summary>
    public class PDFView : View
    {
        public static readonly BindableProperty UriProperty =
            BindableProperty.Create(nameof(Uri), typeof(string), typeof(PDFView));

        public string Uri
        {
            get => (string)GetValue(UriProperty);
            set => SetValue(UriProperty, value);
        }
    }
}
