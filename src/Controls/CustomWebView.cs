/*
 * Declares a WebView subtype that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace HoraDoEnem.Controls
{
    public class CustomWebView : WebView
    {
    }
}
