using System;
using System.Collections.Generic;
using System.Net;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// Web view holding a card processor's payment page. When the page is done it goes to a
    /// return address whose query carries the card token (or the error): that navigation is
    /// stopped and the token handed on through PaymentTokenHandler.
    /// </summary>
    public class PaymentWebView : WebView
    {
        #region [ Delegates ]
        /// <summary>
        /// Receives the token; true when it was taken.
        /// </summary>
        public delegate bool PaymentToken(PaymentTransaction transaction);

        public delegate void LoadStarted(string url);

        public delegate void LoadingFinished(string url);
        #endregion

        #region [ CTOR ]
        public PaymentWebView()
        {
            Navigating += PaymentWebView_Navigating;
            Navigated += PaymentWebView_Navigated;
        }
        #endregion

        #region [ Public Props ]
        public string HtmlContent { get; set; }

        public string BaseUrl { get; set; }

        public event PaymentToken PaymentTokenHandler;

        public event LoadStarted LoadStartedHandler;

        public event LoadingFinished LoadingFinishedHandler;
        #endregion

        #region [ Public Methods ]
        /// <summary>
        /// Hands a token from the page on to the handler.
        /// </summary>
        public bool SubmitToken(PaymentTransaction transaction)
        {
            return PaymentTokenHandler?.Invoke(transaction) ?? false;
        }

        /// <summary>
        /// The token in a return address, or null when the address carries none.
        /// </summary>
        public static PaymentTransaction ReadToken(string url)
        {
            var query = Query(url);
            if (!query.ContainsKey("Token") && !query.ContainsKey("ErrorMessage"))
            {
                return null;
            }
            string Value(string name) => query.TryGetValue(name, out var value) ? value : null;
            return new PaymentTransaction
            {
                Token = Value("Token"),
                ErrorMessage = Value("ErrorMessage"),
                SaveCard = Value("SaveCard"),
                CardExpiration = Value("CardExpiration"),
                CardType = Value("CardType"),
                MaskedNumber = Value("MaskedNumber"),
                ExpirationMonth = Value("ExpirationMonth"),
                ExpirationYear = Value("ExpirationYear")
            };
        }
        #endregion

        #region [ Private Methods ]
        void PaymentWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            var transaction = ReadToken(e.Url);
            if (transaction != null)
            {
                e.Cancel = true;
                SubmitToken(transaction);
                return;
            }
            LoadStartedHandler?.Invoke(e.Url);
        }

        void PaymentWebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            LoadingFinishedHandler?.Invoke(e.Url);
        }

        static Dictionary<string, string> Query(string url)
        {
            var query = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var start = url?.IndexOf('?') ?? -1;
            if (start < 0)
            {
                return query;
            }
            foreach (var pair in url.Substring(start + 1).Split('&'))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                if (parts[0].Length > 0)
                {
                    query[WebUtility.UrlDecode(parts[0])] = parts.Length > 1 ? WebUtility.UrlDecode(parts[1]) : "";
                }
            }
            return query;
        }
        #endregion

        /// <summary>
        /// What the payment page gives back: the card token, or the error.
        /// </summary>
        public class PaymentTransaction
        {
            public string Token { get; set; }
            public string ErrorMessage { get; set; }
            public string SaveCard { get; set; }
            public string CardExpiration { get; set; }
            public string CardType { get; set; }
            public string MaskedNumber { get; set; }
            public string ExpirationMonth { get; set; }
            public string ExpirationYear { get; set; }
        }
    }
}
