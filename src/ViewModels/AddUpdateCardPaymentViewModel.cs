/*
 * Backs a web view that shows a card entry page: the constructor takes the page's HTML, base URL
 * and optional token key, and the load handlers switch the loading flag. When the page posts a
 * transaction, the token handler either shows the page's error or sends an update request through
 * the mobile REST client. That client's callback returns to the main thread to clear loading, go
 * to the card list on success, or show the server's error.
 */
using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.CustomControls;
using TinyIoC;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Models;
using static ZendaDex.Core.ViewModels.BaseViewModel;

namespace ZendaDex.Core.ViewModels
{
    public class AddUpdateCardPaymentViewModel : BaseViewModel, IBaseViewModel
    {
        public string Content;
        public string BaseUrl;
        public string TokenPk;

        public AddUpdateCardPaymentViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// The dynamic data must expose Html, BaseUrl and TokenPk; a null TokenPk marks a new card.
        /// </summary>
        public AddUpdateCardPaymentViewModel(IAppServices services, dynamic data) : base(services)
        {
            Content = (string)data.Html;
            BaseUrl = (string)data.BaseUrl;
            TokenPk = (string)data.TokenPk;
        }

        /// <summary>
        /// Returns true when the post was handled, either by showing its error or by sending the
        /// request, and false when it carries neither a token nor an error message.
        /// </summary>
        public bool WebView_PaymentTokenHandler(dynamic transaction)
        {
            if (string.IsNullOrEmpty(transaction.Token as string))
            {
                var error = transaction.ErrorMessage as string;
                if (error != null && !string.IsNullOrEmpty(error))
                {
                    // The page's post set the loading state and no page follows the answer.
                    IsLoading = false;
                    Error = error;
                    return true;
                }
                else
                    return false;
            }

            IsLoading = true;

            AIMSiRestClient.RestRequestModels.UpdateCC reqModel = new AIMSiRestClient.RestRequestModels.UpdateCC();
            reqModel.CardType = transaction.CardType;
            reqModel.LastFour = transaction.MaskedNumber;
            reqModel.ExpirationMonth = transaction.ExpirationMonth;
            reqModel.ExpirationYear = transaction.ExpirationYear;

            reqModel.CardToken = transaction.Token;
            reqModel.CardExpiration = transaction.CardExpiration;
            reqModel.IsTempToken = true;
            // With no stored key the request sends "-1" and account type "NEW"; with a key such as
            // "42" it sends "42" and no account type.
            reqModel.TokenPk = TokenPk ?? "-1";
            reqModel.AcctType = TokenPk == null ? "NEW" : null;

            Services.MobileRestClient.UpdateCC(reqModel, (queue, response) =>
            {
                // Loading and error state are changed on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    if (response == null)
                        return;

                    if (response.Status?.StatusCode == "Ok")
                    {
                        Services.Navigation.PushToRoot<CreditCardsViewModel>();
                    }

                    // This is checked apart from the status, so an "Ok" reply that also has an
                    // error code both navigates and sets Error.
                    if (!string.IsNullOrEmpty(response.Status?.ErrorCode))
                        Error = response.Status.ErrorMessage;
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
