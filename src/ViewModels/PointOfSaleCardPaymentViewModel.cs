/*
 * Backs a point-of-sale card payment page shown in a web view. The constructors copy the page
 * HTML, discounted items and base URL from the shared PointOfSale service. When the web page
 * returns a card token, the token handler builds a SubmitPOSTransaction from that shared sale
 * state and posts it asynchronously. On success it clears the shared sale and prints a receipt. On
 * failure it shows an alert. The load handlers toggle IsLoading around page loads.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class PointOfSaleCardPaymentViewModel : BaseViewModel
    {
        private string _content;
        public string Content
        {
            get => _content;
            set => OnPropertyChanged(_content = value);
        }

        private string _baseUrl;
        public string BaseUrl
        {
            get => _baseUrl;
            set => OnPropertyChanged(_baseUrl = value);
        }

        private string _webRef;
        public string WebRef
        {
            get => _webRef;
            set => OnPropertyChanged(_webRef = value);
        }

        private List<ScanItemWithDiscount> itemsWithDiscount;
        public List<ScanItemWithDiscount> ItemsWithDiscount
        {
            get => itemsWithDiscount;
            set => OnPropertyChanged(itemsWithDiscount = value);
        }

        public PointOfSaleCardPaymentViewModel(IAppServices services) : base(services)
        {
            Content = this.Services.PointOfSale.HTMLcontent;
            ItemsWithDiscount = this.Services.PointOfSale.ItemsWithDiscount;
            BaseUrl = this.Services.PointOfSale.BaseUrl;
        }

        /// <summary>
        /// WebRef comes from Item3 only when data is exactly a three-string Tuple. BaseUrl is read
        /// from data.Item2 through dynamic binding, so any object exposing an Item2 convertible to
        /// string works.
        /// </summary>
        public PointOfSaleCardPaymentViewModel(IAppServices services, dynamic data) : base(services)
        {
            WebRef = data is System.Tuple<string, string, string> page ? page.Item3 : null;
            BaseUrl = (string)data.Item2;
            Content = this.Services.PointOfSale.HTMLcontent;
            ItemsWithDiscount = this.Services.PointOfSale.ItemsWithDiscount;
        }

        /// <summary>
        /// Returns true once the callback is handled, meaning either an error was shown or a
        /// submission was started. Returns false when the callback carries neither a token nor an
        /// error message. The submission result arrives later, so true does not mean the payment
        /// succeeded.
        /// </summary>
        public bool WebView_PaymentTokenHandler(dynamic transaction)
        {
            if (string.IsNullOrEmpty(transaction.Token as string))
            {
                var error = transaction.ErrorMessage as string;
                if (error != null && !string.IsNullOrEmpty(error))
                {
                    Error = error;
                    return true;
                }
                return false;
            }

            var save = false;

            // Only the exact, case-sensitive string "true" saves the card. For example, "True" or
            // a boolean true leaves save as false.
            var cardSave = transaction.SaveCard as string;
            if (cardSave != null && cardSave.Equals("true"))
            {
                save = true;
            }

            // Cleared again in the response callback. Nothing here clears it if the request never
            // calls back.
            IsLoading = true;

            SubmitPOSTransaction body;
            // Three request shapes: "Proposal" sends the "PROPOSAL" mode string, any other
            // non-empty mode sends "APPROVAL" with the deposit, and an empty mode sends no mode
            // and no deposit.
            if (!Utils.IsEmpty(this.Services.PointOfSale.SelectedMode))
            {
                if (this.Services.PointOfSale.SelectedMode.Equals("Proposal"))
                {
                    // A null Customer or tax authority sends a null Acct or TaxId.
                    // SelectedLocation is dereferenced directly and must be set.
                    body = new SubmitPOSTransaction
                    {
                        Acct = Services.PointOfSale.Customer?.Acct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = ItemsWithDiscount,
                        TenderType = "CARD",
                        CardToken = transaction.Token,
                        CardExpiration = transaction.CardExpiration,
                        TokenPk = null,
                        SaveCard = save,
                        TransactionMode = "PROPOSAL",
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else
                {
                    body = new SubmitPOSTransaction
                    {
                        Acct = Services.PointOfSale.Customer?.Acct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = ItemsWithDiscount,
                        TenderType = "CARD",
                        CardToken = transaction.Token,
                        CardExpiration = transaction.CardExpiration,
                        TokenPk = null,
                        SaveCard = save,
                        TransactionMode = "APPROVAL",
                        Deposit = Services.PointOfSale.Deposit,
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
            }
            else
            {
                body = new SubmitPOSTransaction
                {
                    Acct = Services.PointOfSale.Customer?.Acct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                    Items = ItemsWithDiscount,
                    TenderType = "CARD",
                    CardToken = transaction.Token,
                    CardExpiration = transaction.CardExpiration,
                    TokenPk = null,
                    SaveCard = save,
                    Notes = Services.PointOfSale.Notes,
                    OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                };
            }

            // The response callback is marshalled to the main thread because it updates bound
            // properties and shows alerts on ContentPage.
            Services.MobileRestClient.SubmitPOSTransaction(body,
            (queue, response) => Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;

                    // Success requires all three conditions: a response, no error items, and a
                    // RefNumber. A response lacking a RefNumber but with no errors falls through
                    // to the later branches.
                    if (response != null && (response.ErrorItems?.Count ?? 0) <= 0 && response.RefNumber != null)
                    {
                        // Resets the shared sale so the next sale starts empty. This view model's
                        // own ItemsWithDiscount reference is not cleared.
                        Services.PointOfSale.Total = 0;
                        Services.PointOfSale.SubTotal = 0;
                        Services.PointOfSale.TaxTotal = 0;
                        Services.PointOfSale.Customer = null;
                        Services.PointOfSale.POSItems = null;
                        Services.PointOfSale.ItemsWithDiscount = null;
                        Services.PointOfSale.PoNumber = "";
                        Services.PointOfSale.Notes = "";

                        PrintUtils.Print(response.RefNumber, ContentPage, true);
                    }
                    else if ((response?.ErrorItems?.Count ?? 0) > 0)
                    {
                        await ContentPage.DisplayAlert("Card Payment Unsuccessful", "Reach out to customer service.", "OK");
                    }
                    else if (response != null && !Utils.IsEmpty(response.Status.ErrorCode))
                    {
                        // This branch reads response.Status without a null check. It expects
                        // Status to be present whenever the response itself is.
                        await ContentPage.DisplayAlert("Transaction Failed", response.Status.ErrorMessage, "OK");
                        // Returns the user to tender selection so another payment method can be
                        // chosen.
                        Services.Navigation.Push<PointOfSalePaymentTenderViewModel>(null);
                    }
                    else
                    {
                        // Reached for a null response, or for a response with no RefNumber, no
                        // error items and no status error code.
                        await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                    }
                })
            );

            return true;
        }

        /// <summary>
        /// Shows the busy state while the web view navigates. The paired finished handler clears
        /// it.
        /// </summary>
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
