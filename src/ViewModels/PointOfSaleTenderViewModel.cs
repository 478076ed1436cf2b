/*
 * Shows the current sale's totals, items and customer, and sends that sale to the server with a
 * chosen tender. The constructor copies totals, discounted items and customer from the shared
 * PointOfSale service once. Charge, cash and suspend each build a SubmitPOSTransaction from those
 * items and from values the service holds at call time: mode, location, tax authority, deposit and
 * PO number. Each submits it through MobileRestClient and handles the reply on the main thread. On
 * success each shows the reference number, clears the sale from the service and navigates to
 * PointOfSaleViewModel. Card payment fetches a pay page and pushes the card screen with it, and
 * card on file only pushes its screen.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using Xamarin.Forms;

using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using SubmitPOSTransaction = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SubmitPOSTransaction;
using GetPayPage = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetPayPage;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerTokens;
using ZendaDex.Core.AIMSiRestClient;
using CcInfo = ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerTokens.CcInfo;
using ZendaDex.Core.Services;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.ViewModels
{
    public class PointOfSaleTenderViewModel : BaseViewModel
	{
		/// <summary>
		/// Bound list of priced items; the constructor never fills it.
		/// </summary>
		ObservableCollection<ItemWithPrice> itemsWithPrice;
        ObservableCollection<InventoryLookupModel> inventoryRecords;
		/// <summary>
		/// Set from the service in the constructor and sent as the Items of every transaction
		/// request built below.
		/// </summary>
		List<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ScanItemWithDiscount> itemsWithDiscount;
		/// <summary>
		/// These three floats back the bound totals and are set once, in the constructor, from the
		/// service.
		/// </summary>
		float _subtotal;
		float _taxtotal;
		float _total;
        /// <summary>
        /// These public fields back bindable properties; assign through the properties, because
        /// writing a field directly skips OnPropertyChanged and bound views would not refresh.
        /// </summary>
        public bool _showCustomer;
        public bool _showDepositBtn;
        public bool _showTotal;
        /// <summary>
        /// Nothing in this class sets this; the submit methods take their deposit from
        /// Services.PointOfSale.Deposit instead.
        /// </summary>
        decimal _deposit;
        /// <summary>
        /// Customer account number sent as Acct. It stays null when the sale has no customer, so
        /// the request goes without an account.
        /// </summary>
        int? UserAcct;
        /// <summary>
        /// Starts empty so a binding never sees null before the constructor runs.
        /// </summary>
        public string _customerName = "";
        /// <summary>
        /// Starts true, so payment is enabled until something sets the property.
        /// </summary>
        public bool _enablePaymentBtn = true;


		public ObservableCollection<ItemWithPrice> ItemsWithPrice
        {
            get => itemsWithPrice;
			// The assignment runs first, so the field already holds the new value when
			// OnPropertyChanged fires; every property below uses the same pattern.
			set => OnPropertyChanged(itemsWithPrice = value, nameof(ItemsWithPrice));
        }

        public ObservableCollection<InventoryLookupModel> InventoryRecords
        {
            get => inventoryRecords;
            set => OnPropertyChanged(inventoryRecords = value, nameof(InventoryRecords));
        }

        public List<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ScanItemWithDiscount> ItemsWithDiscount
        {
            get => itemsWithDiscount;
            set => OnPropertyChanged(itemsWithDiscount = value, nameof(ItemsWithDiscount));
        }

        public float Subtotal
		{
			get => _subtotal;
			set => OnPropertyChanged(_subtotal = value, nameof(Subtotal));
		}

		public float Taxtotal
		{
			get => _taxtotal;
			set => OnPropertyChanged(_taxtotal = value, nameof(Taxtotal));
		}

		public float Total
		{
			get => _total;
			set => OnPropertyChanged(_total = value, nameof(Total));
		}

        /// <summary>
        /// Created empty in the constructor; no method in this class adds cards to it.
        /// </summary>
        public ObservableCollection<CcInfo> Info;

        public bool ShowCustomer
        {
            get => _showCustomer;
            set => OnPropertyChanged(_showCustomer = value, nameof(ShowCustomer));
        }

        public string CustomerName
        {
            get => _customerName;
            set => OnPropertyChanged(_customerName = value, nameof(CustomerName));
        }

        public bool EnablePaymentBtn
        {
            get => _enablePaymentBtn;
            set => OnPropertyChanged(_enablePaymentBtn = value, nameof(EnablePaymentBtn));
        }

        public bool ShowDepositBtn
        {
            get => _showDepositBtn;
            set => OnPropertyChanged(_showDepositBtn = value, nameof(ShowDepositBtn));
        }

        public bool ShowTotal
        {
            get => _showTotal;
            set => OnPropertyChanged(_showTotal = value, nameof(ShowTotal));
        }

        public decimal Deposit
        {
            get => _deposit;
            set => OnPropertyChanged(_deposit = value, nameof(Deposit));
        }

        /// <summary>
        /// Reads the service once, so later changes to the service's totals or customer are not
        /// reflected here until a new instance is made.
        /// </summary>
        public PointOfSaleTenderViewModel(IAppServices services) : base(services)
        {
            ItemsWithDiscount = Services.PointOfSale.ItemsWithDiscount;
            Total = Services.PointOfSale.Total;
            Subtotal = Services.PointOfSale.SubTotal;
            Taxtotal = Services.PointOfSale.TaxTotal;
            Info = new ObservableCollection<CcInfo>();
            // With no customer the name is blanked and hidden rather than left null, so the label
            // binds to an empty string.
            if(Services.PointOfSale.Customer != null)
            {
                CustomerName = Services.PointOfSale.Customer.FullName;
                ShowCustomer = true;
            }
            else
            {
                CustomerName = "";
                ShowCustomer = false;
            }
            // UserAcct is only assigned here, so a sale without a customer sends Acct as null.
            if(Services.PointOfSale.Customer != null)
            {
                UserAcct = Services.PointOfSale.Customer.Acct;
            }
		}

        /// <summary>
        /// Submits the sale as a CHARGE with no card token. An empty or null mode sends no
        /// TransactionMode and no deposit. Mode "Proposal" sends PROPOSAL without a deposit. Any
        /// other mode sends APPROVAL with the service's deposit.
        /// </summary>
        public void ChargePayment()
		{
			SubmitPOSTransaction transactionRequest;
            // Equals is an ordinal, case-sensitive comparison, so a mode of "proposal" fails the
            // next test and is submitted as APPROVAL with a deposit.
            if(Services.PointOfSale.SelectedMode != null && !Services.PointOfSale.SelectedMode.Equals(""))
            {
                if(Services.PointOfSale.SelectedMode.Equals("Proposal"))
                {
                    // SelectedLocation must be set before calling, as its Id is read without a
                    // null check, while a missing tax authority just sends TaxId as null.
                    transactionRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = ItemsWithDiscount,
                        TenderType = "CHARGE",      
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        TransactionMode = "PROPOSAL"
                    };
                }
                else
                {
                    transactionRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = ItemsWithDiscount,
                        TenderType = "CHARGE",      
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        TransactionMode = "APPROVAL",
                        Deposit = Services.PointOfSale.Deposit
                    };
                }
            }
            else
            {
                transactionRequest = new SubmitPOSTransaction
                {
                    Acct = UserAcct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                    Items = ItemsWithDiscount,
                    TenderType = "CHARGE",      
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false
                };
            }
            
            // The reply arrives through a callback, so all handling is posted to the main thread,
            // where the alerts and navigation must run.
            Services.MobileRestClient.SubmitPOSTransaction(transactionRequest,
                        (queue, response) => Device.BeginInvokeOnMainThread(async () =>
                        {
                            // A reply with no error items counts as success. The alert is awaited
                            // first, so the sale is only cleared after the user dismisses it.
                            if (response != null && response.ErrorItems.Count <= 0)
                            {
                                await ContentPage.DisplayAlert("Charge Successful", $"Reference Number: {response.RefNumber}", "OK");
                                // Unlike the cash path, this success path leaves PoNumber and
                                // InventoryRecords in the service as they were.
                                Services.PointOfSale.Total = 0;
                                Services.PointOfSale.SubTotal = 0;
                                Services.PointOfSale.TaxTotal = 0;
                                Services.PointOfSale.Customer = null;
                                // The paid items leave the cart, so the new sale page starts empty.
                                Services.PointOfSale.POSItems = null;
                                Services.Navigation.NavigateTo<PointOfSaleViewModel>(null);
                            }
                            else if (response != null && response.ErrorItems.Count > 0)
                            {
                                // Only a generic message is shown, and the sale stays in the
                                // service so the user can retry or pick another tender.
                                await ContentPage.DisplayAlert("Charge Unsuccessful", "Reach out to customer service.", "OK");
                            }
                            else
                            {
                                await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                            }
                        })
               );
        }

        /// <summary>
        /// Asks the server for a payment page that may offer to save the card. This method makes no
        /// transaction request; the card screen it opens handles payment.
        /// </summary>
        public void CardPayment()
        {
            GetPayPage request = new GetPayPage 
            {
                UseNewPage = true,
                AllowSaveCard = true
            };
            Services.MobileRestClient.GetPayPage(request,
                 (queue, response) => Device.BeginInvokeOnMainThread(() =>
                 {
                     // The loading flag is cleared before checking the reply, so it drops even
                     // when the page cannot be shown.
                     IsLoading = false;
                     // A missing reply or empty page HTML ends the call silently, with no alert
                     // and no navigation.
                     if ((response == null) || (string.IsNullOrEmpty(response.PageHtml)))
                     {
                         return;
                     }
                     // The page is kept in the service and also passed to the pushed screen as an
                     // (html, baseUrl) tuple.
                     Services.PointOfSale.HTMLcontent = response.PageHtml;
                     Services.PointOfSale.BaseUrl = response.BaseUrl;
                     Services.Navigation.Push<PointOfSaleCardPaymentViewModel>((response.PageHtml, response.BaseUrl));
                 })
             );
        }

        /// <summary>
        /// Submits the sale as CASH with the same mode rules as ChargePayment, and also sends the
        /// service's PO number in every mode.
        /// </summary>
        public void CashPayment()
        {
            SubmitPOSTransaction transactionRequest;
            if (Services.PointOfSale.SelectedMode != null && !Services.PointOfSale.SelectedMode.Equals(""))
            {
                if (Services.PointOfSale.SelectedMode.Equals("Proposal"))
                {
                    transactionRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = ItemsWithDiscount,
                        TenderType = "CASH",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        PONumber = Services.PointOfSale.PoNumber,
                        TransactionMode = "PROPOSAL"
                    };
                }
                else
                {
                    transactionRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = ItemsWithDiscount,
                        TenderType = "CASH",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        PONumber = Services.PointOfSale.PoNumber,
                        TransactionMode = "APPROVAL",
                        Deposit = Services.PointOfSale.Deposit
                    };
                }
            }
            else
            {
                transactionRequest = new SubmitPOSTransaction
                {
                    Acct = UserAcct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                    Items = ItemsWithDiscount,
                    TenderType = "CASH",
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false,
                    PONumber = Services.PointOfSale.PoNumber
                };
            }

            Services.MobileRestClient.SubmitPOSTransaction(transactionRequest,
                        (queue, response) => Device.BeginInvokeOnMainThread(async () =>
                        {
                            // A status error message from the server takes precedence over error
                            // items and is shown word for word, with the sale kept.
                            if (response != null && response.Status.ErrorMessage != null)
                            {
                                await ContentPage.DisplayAlert("Error", response.Status.ErrorMessage, "OK");
                            }
                            else if (response != null && response.ErrorItems.Count <= 0)
                            {
                                // Success clears more shared state than charge or suspend:
                                // inventory records and the PO number are reset too, so the next
                                // sale starts with neither.
                                await ContentPage.DisplayAlert("Cash Payment Successful", $"Reference Number: {response.RefNumber}", "OK");
                                Services.PointOfSale.Total = 0;
                                Services.PointOfSale.SubTotal = 0;
                                Services.PointOfSale.TaxTotal = 0;
                                Services.PointOfSale.Customer = null;
                                Services.PointOfSale.InventoryRecords = null;
                                Services.PointOfSale.PoNumber = "";
                                Services.PointOfSale.POSItems = null;
                                Services.Navigation.NavigateTo<PointOfSaleViewModel>(null);
                            }
                            else if (response != null && response.ErrorItems.Count > 0)
                            {
                                // Error items without a status message get only the generic
                                // failure text.
                                await ContentPage.DisplayAlert("Cash Payment Unsuccessful", "Reach out to customer service.", "OK");
                            }
                            else if(response == null || response.RefNumber == null || response.ErrorItems == null)
                            {
                                await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                            }
                            else
                            {
                                await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                            }
                        })
               );
        }

        /// <summary>
        /// Submits the sale as SUSPEND with the same mode and deposit rules as ChargePayment and no
        /// PO number.
        /// </summary>
        public void SuspendPayment()
        {
            SubmitPOSTransaction transactionRequest;
            if (Services.PointOfSale.SelectedMode != null && !Services.PointOfSale.SelectedMode.Equals(""))
            {
                if (Services.PointOfSale.SelectedMode.Equals("Proposal"))
                {
                    transactionRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = ItemsWithDiscount,
                        TenderType = "SUSPEND",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        TransactionMode = "PROPOSAL"
                    };
                }
                else
                {
                    transactionRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                        Items = ItemsWithDiscount,
                        TenderType = "SUSPEND",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        TransactionMode = "APPROVAL",
                        Deposit = Services.PointOfSale.Deposit
                    };
                }
            }
            else
            {
                transactionRequest = new SubmitPOSTransaction
                {
                    Acct = UserAcct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                    Items = ItemsWithDiscount,
                    TenderType = "SUSPEND",
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false
                };
            }

            Services.MobileRestClient.SubmitPOSTransaction(transactionRequest,
                        (queue, response) => Device.BeginInvokeOnMainThread(async () =>
                        {
                            // As with charge, success is judged only by the error item count, and
                            // the alert is awaited before the sale is cleared.
                            if (response != null && response.ErrorItems.Count <= 0)
                            {
                                await ContentPage.DisplayAlert("Suspend Successful", $"Reference Number: {response.RefNumber}", "OK");
                                Services.PointOfSale.Total = 0;
                                Services.PointOfSale.SubTotal = 0;
                                Services.PointOfSale.TaxTotal = 0;
                                Services.PointOfSale.Customer = null;
                                Services.PointOfSale.POSItems = null;
                                Services.Navigation.NavigateTo<PointOfSaleViewModel>(null);
                            }
                            else if (response != null && response.ErrorItems.Count > 0)
                            {
                                // On failure nothing is cleared, so the cart and totals stay in
                                // the service.
                                await ContentPage.DisplayAlert("Suspend Unsuccessful", "Reach out to customer service.", "OK");
                            }
                            else
                            {
                                await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                            }
                        })
               );
        }

        /// <summary>
        /// Only opens the card-on-file screen with no parameter. This method sends no request.
        /// </summary>
        public void CreditCardOnFile()
        {
            Services.Navigation.Push<PointOfSaleCreditCardOnFileViewModel>(null);
        }

    }
}
