using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Keeps one WebView per name, so a page shown again reuses its web view. The source is set
    /// again only when the address or the HTML differs from what the view already shows.
    /// </summary>
    public class WebViewStack : BaseService, IWebViewStackService
    {
        private readonly Dictionary<string, WebView> _WebViews = new Dictionary<string, WebView>();

        /// <summary>
        /// With content, the view shows that HTML and resolves links against url; without it, the
        /// view loads url.
        /// </summary>
        public View GetWebView(string name, string url, string content = "")
        {
            var key = name ?? string.Empty;
            if (!_WebViews.TryGetValue(key, out var webView))
            {
                webView = new WebView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                _WebViews[key] = webView;
            }

            if (string.IsNullOrEmpty(content))
            {
                if (!(webView.Source is UrlWebViewSource urlSource) || urlSource.Url != url)
                {
                    webView.Source = new UrlWebViewSource { Url = url };
                }
            }
            else if (!(webView.Source is HtmlWebViewSource htmlSource) || htmlSource.Html != content || htmlSource.BaseUrl != url)
            {
                webView.Source = new HtmlWebViewSource { Html = content, BaseUrl = url };
            }

            return webView;
        }

        public bool Delete(string name)
        {
            return _WebViews.Remove(name ?? string.Empty);
        }
    }
}
