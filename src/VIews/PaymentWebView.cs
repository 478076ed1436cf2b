using System;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// Web view for a hosted payment page. Loads are reported through LoadStartedHandler and
    /// LoadingFinishedHandler; when the page goes to an address whose query carries the gateway's
    /// answer (Token or ErrorMessage), that load is stopped and the answer goes to
    /// PaymentTokenHandler as a Transaction.
    /// </summary>
    public class PaymentWebView : WebView
    {
        #region [ Delegates ]
        /// <summary>
        /// Gets the gateway's answer; true when the page has dealt with it.
        /// </summary>
        public delegate bool PaymentToken(dynamic transaction);
        public delegate void LoadStarted(string url);
        public delegate void LoadingFinished(string url);

        public event PaymentToken PaymentTokenHandler;
        public event LoadStarted LoadStartedHandler;
        public event LoadingFinished LoadingFinishedHandler;
        #endregion

        #region [ Public Props ]
        public string HtmlContent { get; set; }
        public string BaseUrl { get; set; }
        #endregion

        #region [ CTOR ]
        public PaymentWebView()
        {
            Navigating += (sender, e) =>
            {
                var transaction = Transaction.FromUrl(e.Url);
                if (transaction == null)
                {
                    LoadStartedHandler?.Invoke(e.Url);
                    return;
                }
                e.Cancel = true;
                PaymentTokenHandler?.Invoke(transaction);
            };
            Navigated += (sender, e) => LoadingFinishedHandler?.Invoke(e.Url);
        }
        #endregion

        /// <summary>
        /// The gateway's answer: a card token with the card's details, or an error message.
        /// </summary>
        public class Transaction
        {
            public string Token { get; set; }
            public string ErrorMessage { get; set; }
            public string CardType { get; set; }
            public string MaskedNumber { get; set; }
            public string ExpirationMonth { get; set; }
            public string ExpirationYear { get; set; }
            public string CardExpiration { get; set; }
            public string SaveCard { get; set; }

            /// <summary>
            /// The answer in the address's query (names as the properties, any case), or null when
            /// the query holds neither Token nor ErrorMessage.
            /// </summary>
            public static Transaction FromUrl(string url)
            {
                var query = url?.IndexOf('?') >= 0 ? url.Substring(url.IndexOf('?') + 1) : "";
                var transaction = new Transaction();
                foreach (var pair in query.Split('&').Select(p => p.Split(new[] { '=' }, 2)).Where(p => p.Length == 2))
                {
                    var property = typeof(Transaction).GetRuntimeProperties()
                        .FirstOrDefault(p => string.Equals(p.Name, Uri.UnescapeDataString(pair[0]), StringComparison.OrdinalIgnoreCase));
                    property?.SetValue(transaction, Uri.UnescapeDataString(pair[1].Replace('+', ' ')));
                }
                return transaction.Token == null && transaction.ErrorMessage == null ? null : transaction;
            }
        }
    }
}
