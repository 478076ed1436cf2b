/*
 * Wraps a PaymentWebView that renders a given HTML string and hooks three caller-supplied handlers
 * to its payment-token, load-started and loading-finished events. The view sits in a StackLayout
 * inside a ScrollView held in the private content field, and callers reach the control through the
 * public webView field.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class PaymentWebViewPage
    {

        public PaymentWebView webView;

        private View content;
        public PaymentWebViewPage(string htmlContent, string baseUrl, PaymentWebView.PaymentToken WebView_PaymentTokenHandler, PaymentWebView.LoadStarted WebView_LoadStartedHandler, PaymentWebView.LoadingFinished WebView_LoadingFinishedHandler)
        {

            webView = new PaymentWebView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HtmlContent = htmlContent,
                BaseUrl = baseUrl,
            };

            // The handlers are attached before Source is assigned, so they are in place before any
            // HTML load can begin.
            webView.PaymentTokenHandler += WebView_PaymentTokenHandler;
            webView.LoadStartedHandler += WebView_LoadStartedHandler;
            webView.LoadingFinishedHandler += WebView_LoadingFinishedHandler;

            // Source receives only the HTML; baseUrl is passed to the control through its BaseUrl
            // property instead.
            webView.Source = new HtmlWebViewSource
            {
                Html = htmlContent,
            };

            content = new ScrollView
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
            };
        }
        /// <summary>
        /// A static factory that forwards every argument unchanged to the constructor.
        /// </summary>
        public static PaymentWebViewPage Create(string htmlContent, string baseUrl, PaymentWebView.PaymentToken WebView_PaymentTokenHandler, PaymentWebView.LoadStarted WebView_LoadStartedHandler, PaymentWebView.LoadingFinished WebView_LoadingFinishedHandler)
        {
            return new PaymentWebViewPage(htmlContent, baseUrl, WebView_PaymentTokenHandler, WebView_LoadStartedHandler, WebView_LoadingFinishedHandler);
        }

    }
}
