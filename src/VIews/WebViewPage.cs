/*
 * Builds a scrollable web view that shows either a URL or an inline HTML string, and wraps it in a
 * ContentView for callers to embed.
 */
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;

namespace ZendaDex.Core.Views
{
    public class WebViewPage
    {

        /// <summary>
        /// Static and replaced on every Create call, so it points only at the most recently created
        /// web view.
        /// </summary>
        public static CustomWebView webView;

        public static View Create(string name = "google", string url = "https://www.google.com", string content = "")
        {

            webView = new CustomWebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // Null or empty content falls back to url, so Create() with no arguments loads the
            // default address. Any non-empty content is rendered as HTML and url is then ignored.
            if (string.IsNullOrEmpty(content))
            {
                webView.Source = url;
            }
            else
            {
                webView.Source = new HtmlWebViewSource
                {
                    Html = content,
                };
            }


            // The web view is nested in a StackLayout inside a ScrollView, both set to zero
            // padding and FillAndExpand, so it takes all the space the caller gives the returned
            // view.
            return new ContentView
            {
                Content = new ScrollView
                {
                    Padding = new Thickness(0, 0, 0, 0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = new StackLayout
                    {
                        Padding = new Thickness(0, 0, 0, 0),
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children = { webView },
                    },
                },
            };
        }

    }
}
