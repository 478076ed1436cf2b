/*
 * Backs an instrument rental's card-payment web page. It holds the page HTML, base URL and
 * reference passed in at creation, and toggles the loading flag as the web view starts and
 * finishes loading. When the page hands back a tokenized card, it sends an UpdateCC request tagged
 * with the stored WebRef. The reply is handled on the main thread: a Topic leads to the completed
 * screen, and a status error code sets Error.
 */
using Xamarin.Forms;

using ZendaDex.Core.Services;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.ViewModels
{
    public class RentInstrumentPaymentViewModel : BaseViewModel
    {
        public string Content;
        public string BaseUrl;
        public string WebRef;
        /// <summary>
        /// Set only inside the UpdateCC callback, so it stays false until a reply arrives.
        /// </summary>
        public bool Success;

        public RentInstrumentPaymentViewModel(IAppServices services) : base(services)
        {

        }

        /// <summary>
        /// The data object must expose Topic (the card page's HTML), WebRef and BaseUrl; each is
        /// cast to string when the view model is built.
        /// </summary>
        public RentInstrumentPaymentViewModel(IAppServices services, dynamic data) : base(services)
        {
            Content = (string)data.Topic;
            WebRef = (string)data.WebRef;
            BaseUrl = (string)data.BaseUrl;
        }

        /// <summary>
        /// Returns false only when there is neither a token nor an error message. It returns true
        /// both when an error is shown and as soon as the request is queued, before any reply.
        /// </summary>
        public bool WebView_PaymentTokenHandler(dynamic transaction)
        {
            // A missing token, or one that is not a string, counts as no token.
            if (string.IsNullOrEmpty(transaction.Token as string))
            {
                var errorMessage = transaction.ErrorMessage as string;
                if (errorMessage != null && !string.IsNullOrEmpty(errorMessage))
                {
                    Error = errorMessage;
                    return true;
                }

                return false;
            }

            IsLoading = true;

            var request = new AIMSiRestClient.RestRequestModels.UpdateCC
            {
                CardType = transaction.CardType,
                LastFour = transaction.MaskedNumber,
                ExpirationMonth = transaction.ExpirationMonth,
                ExpirationYear = transaction.ExpirationYear,
                CardToken = transaction.Token,
                CardExpiration = transaction.CardExpiration,
                WebRef = WebRef
            };

            Services.MobileRestClient.UpdateCC(request, (RestQueueRequest queue, AIMSiRestClient.RestResponseModels.UpdateCC response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;

                    // A null reply only clears loading and leaves Success and Error untouched.
                    if (response == null)
                    {
                        return;
                    }

                    if (!string.IsNullOrEmpty(response.Topic))
                    {
                        Success = true;

                        // The anonymous object passes the reply's Topic and this page's WebRef.
                        Services.Navigation.PushToRoot<RentInstrumentCompletedViewModel>(new
                        {
                            response.Topic,
                            WebRef
                        });
                    }

                    // This check runs after navigation, so a reply with both a Topic and an error
                    // code still navigates, yet ends with Success false and Error set.
                    if (!string.IsNullOrEmpty(response.Status.ErrorCode))
                    {
                        Error = response.Status.ErrorMessage;
                        Success = false;
                    }


                });

            });

            return true;
        }

        public void WebView_LoadStartedHandler(string url)
        {

            IsLoading = true;
        }

        public void WebView_LoadingFinishedHandler(string url)
        {
            IsLoading = false;
        }
    }
}
