/*
 * Shows the tender screen for the sale held in Services.PointOfSale and sends the chosen tender to
 * the server. The constructor copies the sale's lines and totals into this view model and
 * publishes the copied line list back on the service. It then asks the server for payment
 * categories, and when the reply arrives BuildCustomForm fills formStackLayout with one button per
 * tender. Each tender handler disables every button, builds a SubmitPOSTransaction whose
 * TransactionMode follows Services.PointOfSale.SelectedMode, and sends it. On success the shared
 * sale state is cleared and a receipt is printed from the returned RefNumber; on most failures the
 * buttons are enabled again. Card tenders that need more input hand off to a platform service or
 * push another view model.
 */
#region

using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Enums;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.JsonForm;
using ZendaDex.Core.JsonForm.Models;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using SubmitPOSTransaction = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SubmitPOSTransaction;
using GetPayPage = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetPayPage;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.CategoryListingResponse;

#endregion

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Shares state with the rest of the sale flow through Services.PointOfSale: it reads the sale
    /// once in the constructor and writes nulls and zeros back only after a tender succeeds.
    /// </summary>
    public class PointOfSalePaymentTenderViewModel : BaseViewModel
    {
        /// <summary>
        /// Public backing field of CustomerName. Writing the field directly skips
        /// OnPropertyChanged, so bound views only update when the property setter is used.
        /// </summary>
        public string _customerName = "";
        public string JsonForm { get; set; }

        /// <summary>
        /// Starting colour of every tender button. Handlers set LightGray while a request is
        /// pending and SteelBlue again when the buttons are re-enabled.
        /// </summary>
        public Color _backgroundColor = Color.SteelBlue;

        /// <summary>
        /// Every button built in BuildCustomForm binds IsEnabled to EnablePaymentBtn, so setting it
        /// false blocks a second tap on any tender while one request is in flight.
        /// </summary>
        public bool _enablePaymentBtn = true;


        private ObservableCollection<ItemWithPrice> itemsWithPrice;

        public ObservableCollection<ItemWithPrice> ItemsWithPrice
        {
            get => itemsWithPrice;
            set => OnPropertyChanged(ref itemsWithPrice, value);
        }

        /// <summary>
        /// Holds the same collection object as Services.PointOfSale.POSItems at construction. A
        /// successful tender sets the service property to null but leaves this reference unchanged.
        /// </summary>
        private ObservableCollection<POSItem> posItems;

        public ObservableCollection<POSItem> POSItems
        {
            get => posItems;
            set => OnPropertyChanged(ref posItems, value);
        }

        /// <summary>
        /// One entry per POSItem, built in the constructor. The same list instance is stored on
        /// Services.PointOfSale and sent as Items by every tender request.
        /// </summary>
        private List<ScanItemWithDiscount> itemsWithDiscount;

        public List<ScanItemWithDiscount> ItemsWithDiscount
        {
            get => itemsWithDiscount;
            set => OnPropertyChanged(ref itemsWithDiscount, value);
        }

        /// <summary>
        /// Totals are copied once from Services.PointOfSale in the constructor and are not
        /// refreshed afterwards.
        /// </summary>
        private float _subtotal;
        private float _taxtotal;
        private float _total;

        public float Subtotal
        {
            get => _subtotal;
            set => OnPropertyChanged(ref _subtotal, value);
        }

        public float Taxtotal
        {
            get => _taxtotal;
            set => OnPropertyChanged(ref _taxtotal, value);
        }

        public float Total
        {
            get => _total;
            set => OnPropertyChanged(ref _total, value);
        }


        /// <summary>
        /// True only when a customer was attached to the sale when this view model was created.
        /// </summary>
        public bool _showCustomer;

        public bool ShowCustomer
        {
            get => _showCustomer;
            set => OnPropertyChanged(ref _showCustomer, value);
        }

        public string CustomerName
        {
            get => _customerName;
            set => OnPropertyChanged(ref _customerName, value);
        }

        public Color BackgroundColor
        {
            get => _backgroundColor;
            set => OnPropertyChanged(ref _backgroundColor, value);
        }

        public bool EnablePaymentBtn
        {
            get => _enablePaymentBtn;
            set => OnPropertyChanged(ref _enablePaymentBtn, value);
        }

        public bool _showDepositBtn;

        public bool ShowDepositBtn
        {
            get => _showDepositBtn;
            set => OnPropertyChanged(ref _showDepositBtn, value);
        }

        public bool _showTotal;

        public bool ShowTotal
        {
            get => _showTotal;
            set => OnPropertyChanged(ref _showTotal, value);
        }

        /// <summary>
        /// Approval requests take their deposit from Services.PointOfSale.Deposit, not from this
        /// property.
        /// </summary>
        private decimal _deposit;

        public decimal Deposit
        {
            get => _deposit;
            set => OnPropertyChanged(ref _deposit, value);
        }

        /// <summary>
        /// The customer's account, read once in the constructor. It stays null when the sale has no
        /// customer, and every request is then sent with a null Acct.
        /// </summary>
        private int? UserAcct;

        /// <summary>
        /// BuildCustomForm appends buttons here, so it must be assigned before the category reply
        /// arrives and triggers that method.
        /// </summary>
        public StackLayout formStackLayout;
        /// <summary>
        /// Filled from the category reply. Each category button stores its CategoryNumber in
        /// StyleId, and OnDynamicBtnClicked finds the category again in this list by that number.
        /// </summary>
        public RangeObservableCollection<CategoryInfo> PayCatList;

        public Core.JsonForm.JsonForm jsonForm;
        public Form formModel;
        public long? TaxAuthorityId;

        /// <summary>
        /// Snapshots the current sale, then starts the category request. Buttons exist only after
        /// the reply's main-thread callback runs BuildCustomForm.
        /// </summary>
        public PointOfSalePaymentTenderViewModel(IAppServices services) : base(services)
        {
            // The loop below walks this collection, so Services.PointOfSale.POSItems must be
            // non-null here.
            POSItems = Services.PointOfSale.POSItems;
            ItemsWithDiscount = new List<ScanItemWithDiscount>();
            foreach (POSItem item in POSItems)
            {
                // Pending edits win over the scanned values. For example, Discount 5 with
                // NewDiscount 10 sends 10, and NewQty null with ScanQuantity 2 sends 2. Discount
                // and PriceOverride stay nullable, while Quantity is unwrapped to its value.
                ScanItemWithDiscount localItem = new ScanItemWithDiscount
                {
                    Sku = item.Sku,
                    SkuPk = item.SkuPk,
                    Serial = item.Serial,
                    SasPk = item.SasPk,
                    Discount = item.NewDiscount.HasValue ? item.NewDiscount : item.Discount,
                    Quantity = item.NewQty.HasValue ? item.NewQty.Value : item.ScanQuantity,
                    NicsCat = item.NicsCat,
                    NicsSub = item.NicsSub,
                    PriceOverride = item.NewPriceOverride.HasValue ? item.NewPriceOverride : item.PriceOverride,
                    Description = item.Description
                };
                ItemsWithDiscount.Add(localItem);
            }

            // The second assignment replaces the first, so the service ends up holding the very
            // list this view model sends in its requests.
            Services.PointOfSale.ItemsWithDiscount = new List<ScanItemWithDiscount>();
            Services.PointOfSale.ItemsWithDiscount = ItemsWithDiscount;

            // These values are shown on the tender screen only. The requests send items, not
            // totals.
            Total = Services.PointOfSale.Total;
            Subtotal = Services.PointOfSale.SubTotal;
            Taxtotal = Services.PointOfSale.TaxTotal;

            // Created empty before the request so that BuildCustomForm can loop over it even when
            // the reply brings no categories.
            PayCatList = new RangeObservableCollection<CategoryInfo>();

            BackgroundColor = Color.SteelBlue;

            // CustomerName falls back to an empty string so bindings never receive null.
            if (Services.PointOfSale.Customer != null)
            {
                CustomerName = Services.PointOfSale.Customer.FullName;
                ShowCustomer = true;
            }
            else
            {
                CustomerName = "";
                ShowCustomer = false;
            }

            // Without a customer this leaves UserAcct at its default of null.
            if (Services.PointOfSale.Customer != null)
                UserAcct = Services.PointOfSale.Customer.Acct;
            // Every tender sends the sale's tax authority, the one shown on the sale.
            TaxAuthorityId = Services.PointOfSale.SelectedTaxAuthority?.Id;


            // Asks for active payment categories only. Inventory, non-inventory and return
            // categories are excluded.
            CategoryListing request = new CategoryListing
            {
                IncludeInactive = false,
                IncludeInventory = false,
                IncludeNonInventory = false,
                IncludeReturn = false,
                IncludePayment = true
            };

            Services.MobileRestClient.CategoryListing(request, async (queue, response) =>
            {
                // The reply callback may run off the UI thread. Touching PayCatList, alerts and
                // layout children therefore goes through the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A null reply and a server error each show an alert and then fall through to
                    // BuildCustomForm.
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Error", "No response from the server", "OK");
                    }
                    else if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Error", response.Status.ErrorMessage, "OK");
                    }
                    else if (response.CategoryListing != null && response.CategoryListing.Count > 0)
                    {
                        // Only categories with AllowedOnMobile set become buttons. A category
                        // whose AllowedOnMobile has no value is skipped.
                        foreach (CategoryInfo item in response.CategoryListing.Where(o => o.AllowedOnMobile == true))
                        {
                            // Items are added with AddNoNotify, and SendNotifications is called
                            // once after the loop.
                            PayCatList.AddNoNotify(item);
                            Console.WriteLine(item.ToJson());
                        }

                        PayCatList.SendNotifications();
                    }

                    // Runs in every branch, including the error ones. The Charge, Suspend and card
                    // buttons therefore appear even when the category request fails, and only the
                    // category buttons depend on the reply.
                    BuildCustomForm();
                });
            });
        }

        /// <summary>
        /// Appends tender buttons to formStackLayout in this order: Charge (customer with
        /// CanCharge), Suspend (unless HideSuspend), Credit Card, Credit Card (Keyed), Credit Card
        /// (On File, customer only), then one button per entry in PayCatList. Nothing clears the
        /// layout first, so a second call adds a second set of buttons.
        /// </summary>
        public void BuildCustomForm()
        {
            // Wired below to CardPayment, which opens the server's pay page.
            Button IntTestApiBtn = new Button
            {
                Text = "Credit Card (Keyed)",
                BorderWidth = 1,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                CornerRadius = 20,
                Margin = new Thickness(50, 5, 50, 5)
            };
            // Wired below to CreditCardBtn_Clicked, which hands off to the platform
            // IExternalService.
            Button IntTestCard = new Button
            {
                Text = "Credit Card",
                BorderWidth = 1,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                CornerRadius = 20,
                Margin = new Thickness(50, 5, 50, 5)
            };
            // Wired below to CreditCardOnFile and added only when the sale has a customer.
            Button IntTestOnFile = new Button
            {
                Text = "Credit Card (On File)",
                BorderWidth = 1,
                BackgroundColor = Color.SteelBlue,
                TextColor = Color.White,
                CornerRadius = 20,
                Margin = new Thickness(50, 5, 50, 5)
            };

            // Both the customer and its AdditionalDetails must be non-null before CanCharge is
            // read.
            if (Services.PointOfSale.Customer != null && Services.PointOfSale.Customer.AdditionalDetails != null)
            {
                if (Services.PointOfSale.Customer.AdditionalDetails.CanCharge)
                {
                    Button ChargeBtn = new Button
                    {
                        Text = "Charge",
                        BorderWidth = 1,
                        BackgroundColor = Color.SteelBlue,
                        TextColor = Color.White,
                        CornerRadius = 20,
                        Margin = new Thickness(50, 5, 50, 5)
                    };
                    // These bindings resolve against the binding context the button inherits once
                    // it is added to formStackLayout. That context must be this view model for the
                    // shared enable and colour switching to work.
                    ChargeBtn.SetBinding(Button.BackgroundColorProperty, "BackgroundColor");
                    ChargeBtn.SetBinding(Button.IsEnabledProperty, "EnablePaymentBtn");
                    ChargeBtn.Clicked += ChargePayment;
                    formStackLayout.Children.Add(ChargeBtn);
                }
            }

            // The Suspend button is added unless the user has the HideSuspend right.
            if (!IOC.Services.AccessList.HasAccess(AccessControlListEnums.HideSuspend))
            {
                Button SuspendBtn = new Button
                {
                    Text = "Suspend",
                    BorderWidth = 1,
                    BackgroundColor = Color.SteelBlue,
                    TextColor = Color.White,
                    CornerRadius = 20,
                    Margin = new Thickness(50, 5, 50, 5)
                };
                SuspendBtn.SetBinding(Button.IsEnabledProperty, "EnablePaymentBtn");
                SuspendBtn.SetBinding(Button.BackgroundColorProperty, "BackgroundColor");
                SuspendBtn.Clicked += SuspendPayment;
                formStackLayout.Children.Add(SuspendBtn);
            }

            // The three card buttons get the same bindings as the other tenders, so one change to
            // EnablePaymentBtn or BackgroundColor updates all of them.
            IntTestOnFile.SetBinding(Button.IsEnabledProperty, "EnablePaymentBtn");
            IntTestApiBtn.SetBinding(Button.IsEnabledProperty, "EnablePaymentBtn");
            IntTestCard.SetBinding(Button.IsEnabledProperty, "EnablePaymentBtn");
            IntTestOnFile.SetBinding(Button.BackgroundColorProperty, "BackgroundColor");
            IntTestApiBtn.SetBinding(Button.BackgroundColorProperty, "BackgroundColor");
            IntTestCard.SetBinding(Button.BackgroundColorProperty, "BackgroundColor");
            IntTestApiBtn.Clicked += CardPayment;
            IntTestOnFile.Clicked += CreditCardOnFile;
            IntTestCard.Clicked += CreditCardBtn_Clicked;

            formStackLayout.Children.Add(IntTestCard);
            formStackLayout.Children.Add(IntTestApiBtn);
            // A saved card can only belong to a customer, so this button is skipped for anonymous
            // sales.
            if (Services.PointOfSale.Customer != null)
            {
                formStackLayout.Children.Add(IntTestOnFile);
            }

            // The category number travels through StyleId as text. For example, CategoryNumber 12
            // becomes StyleId "12", and OnDynamicBtnClicked parses it back to 12.
            foreach (CategoryInfo cat in PayCatList)
            {
                Button b = new Button
                {
                    Text = cat.Description,
                    BorderWidth = 1,
                    BackgroundColor = Color.SteelBlue,
                    TextColor = Color.White,
                    Margin = new Thickness(50, 5, 50, 5),
                    StyleId = cat.CategoryNumber.ToString(),
                    CornerRadius = 20
                };
                b.SetBinding(Button.IsEnabledProperty, "EnablePaymentBtn");
                b.SetBinding(Button.BackgroundColorProperty, "BackgroundColor");
                b.Clicked += OnDynamicBtnClicked;
                formStackLayout.Children.Add(b);
            }
        }

        /// <summary>
        /// Passes this view model to the platform's IExternalService. When no implementation is
        /// registered, DependencyService.Get returns null and the tap does nothing. This handler
        /// does not disable the buttons.
        /// </summary>
        private void CreditCardBtn_Clicked(object sender, EventArgs e)
        {
            IExternalService externalService = DependencyService.Get<IExternalService>();
            if (externalService != null)
            {
                externalService.ProcessRequest(this);
            }
        }

        /// <summary>
        /// Submits an OTHER tender for the tapped payment category. As an async void event handler,
        /// it returns to the caller at the first await.
        /// </summary>
        public async void OnDynamicBtnClicked(object sender, EventArgs e)
        {
            // The buttons are disabled before any work, so a second tap cannot start another
            // submission while this one is pending.
            EnablePaymentBtn = false;
            Button cat = (Button)sender;
            BackgroundColor = Color.LightGray;
            // Recovers the category number that BuildCustomForm stored in StyleId and looks the
            // category up again in PayCatList.
            int catNum = Utils.TryParseI(cat.StyleId);

            CategoryInfo catInfo =
                PayCatList.FirstOrDefault(o => o.CategoryNumber == catNum);
            // Only category type "S" is submitted. For any other type the buttons are re-enabled,
            // an alert is shown and the method returns.
            if (catInfo.PaymentCategoryType != "S")
            {
                EnablePaymentBtn = true;
                BackgroundColor = Color.SteelBlue;
                await ContentPage.DisplayAlert("Alert!", "The " + catInfo.TypeStr + " category type is not yet supported.",
                    "OK");
                return;
            }

            SubmitPOSTransaction restRequest;

            // The mode is chosen by exact, case-sensitive match. "Proposal" sends PROPOSAL,
            // "Approval" sends APPROVAL, any other non-empty value sends INVOICE, and an empty
            // mode leaves TransactionMode unset. The same pattern is repeated in every tender
            // handler.
            if (!Services.PointOfSale.SelectedMode.IsEmpty())
            {
                if (Services.PointOfSale.SelectedMode.Equals("Proposal"))
                {
                    // OtherTenderCategory is set only by this handler. It tells the server which
                    // payment category was used.
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "OTHER",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        PONumber = Services.PointOfSale.PoNumber,
                        OtherTenderCategory = catNum,
                        TransactionMode = "PROPOSAL",
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else if (Services.PointOfSale.SelectedMode.Equals("Approval"))
                {
                    // Of the four requests here, only the APPROVAL one carries a Deposit.
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "OTHER",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        PONumber = Services.PointOfSale.PoNumber,
                        OtherTenderCategory = catNum,
                        TransactionMode = "APPROVAL",
                        Deposit = Services.PointOfSale.Deposit,
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else
                {
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "OTHER",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        PONumber = Services.PointOfSale.PoNumber,
                        OtherTenderCategory = catNum,
                        TransactionMode = "INVOICE",
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
            }
            else
            {
                restRequest = new SubmitPOSTransaction
                {
                    Acct = UserAcct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = TaxAuthorityId,
                    Items = ItemsWithDiscount,
                    TenderType = "OTHER",
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false,
                    PONumber = Services.PointOfSale.PoNumber,
                    OtherTenderCategory = catNum,
                    Notes = Services.PointOfSale.Notes,
                    OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                };
            }

            // The request is awaited, but the outcome is handled in the callback, which runs on
            // the main thread.
            await Services.MobileRestClient.SubmitPOSTransaction(restRequest,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A server error message re-enables the buttons. Success requires a reply
                        // with no ErrorItems. A null reply or a reply without ErrorItems reaches
                        // the "Null response" branch, which re-enables the buttons.
                        if (response != null && response.Status.ErrorMessage != null)
                        {
                            EnablePaymentBtn = true;
                            BackgroundColor = Color.SteelBlue;
                            await ContentPage.DisplayAlert("Error", response.Status.ErrorMessage, "OK");
                        }
                        else if (response != null && response.ErrorItems != null && !(response.ErrorItems.Count > 0))
                        {
                            // The sale is finished. Totals, customer, items, PO number and notes
                            // are cleared on the shared service before the receipt for RefNumber
                            // is printed. The buttons stay disabled, so the same sale cannot be
                            // tendered again.
                            IsLoading = true;
                            Services.PointOfSale.Total = 0;
                            Services.PointOfSale.SubTotal = 0;
                            Services.PointOfSale.TaxTotal = 0;
                            Services.PointOfSale.Customer = null;
                            Services.PointOfSale.POSItems = null;
                            Services.PointOfSale.ItemsWithDiscount = null;
                            Services.PointOfSale.PoNumber = "";
                            Services.PointOfSale.Notes = "";
                            PrintUtils.Print(response.RefNumber, ContentPage, true, this);
                        }
                        else if (response?.ErrorItems?.Count > 0)
                        {
                            // The server accepted the request but reported item errors. The
                            // buttons come back so another tender can be tried.
                            EnablePaymentBtn = true;
                            BackgroundColor = Color.SteelBlue;
                            await ContentPage.DisplayAlert("Payment Unsuccessful", "Error posting transaction.",
                                "OK");
                        }
                        else if (response == null || response.RefNumber == null || response.ErrorItems == null)
                        {
                            EnablePaymentBtn = true;
                            BackgroundColor = Color.SteelBlue;
                            await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                        }
                        else
                        {
                            EnablePaymentBtn = true;
                            cat.BackgroundColor = Color.SteelBlue;
                            await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                        }
                    });
                });
        }

        /// <summary>
        /// Submits a CHARGE tender against the customer's account. BuildCustomForm only shows its
        /// button when the customer's AdditionalDetails.CanCharge is set.
        /// </summary>
        public void ChargePayment(object sender, EventArgs e)
        {
            EnablePaymentBtn = false;
            Button payBtn = (Button)sender;
            BackgroundColor = Color.LightGray;
            SubmitPOSTransaction restRequest;

            // The mode selection matches OnDynamicBtnClicked, but no OtherTenderCategory is set.
            if (!Services.PointOfSale.SelectedMode.IsEmpty())
            {
                if (Services.PointOfSale.SelectedMode.Equals("Proposal"))
                {
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "CHARGE",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        TransactionMode = "PROPOSAL",
                        PONumber = Services.PointOfSale.PoNumber,
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else if (Services.PointOfSale.SelectedMode.Equals("Approval"))
                {
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "CHARGE",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        TransactionMode = "APPROVAL",
                        PONumber = Services.PointOfSale.PoNumber,
                        Deposit = Services.PointOfSale.Deposit,
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else
                {
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "CHARGE",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        TransactionMode = "INVOICE",
                        PONumber = Services.PointOfSale.PoNumber,
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
            }
            else
            {
                restRequest = new SubmitPOSTransaction
                {
                    Acct = UserAcct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = TaxAuthorityId,
                    Items = ItemsWithDiscount,
                    TenderType = "CHARGE",
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false,
                    PONumber = Services.PointOfSale.PoNumber,
                    Notes = Services.PointOfSale.Notes,
                    OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                };
            }

            // The call is not awaited, so the handler returns at once and the reply is handled in
            // the callback.
            Services.MobileRestClient.SubmitPOSTransaction(restRequest,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // Success is tested first and requires all three: non-null ErrorItems, no
                        // error items, and no server error message. A null reply goes to the last
                        // branch.
                        if (response != null && response.ErrorItems != null && !(response.ErrorItems.Count > 0) &&
                            response.Status.ErrorMessage == null)
                        {
                            // Clears the shared sale before printing. This path does not reset
                            // PoNumber.
                            Services.PointOfSale.Total = 0;
                            Services.PointOfSale.SubTotal = 0;
                            Services.PointOfSale.TaxTotal = 0;
                            Services.PointOfSale.POSItems = null;
                            Services.PointOfSale.ItemsWithDiscount = null;
                            Services.PointOfSale.Customer = null;
                            Services.PointOfSale.Notes = "";
                            PrintUtils.Print(response.RefNumber, ContentPage);
                        }
                        else if (response != null && response.Status.ErrorMessage != null)
                        {
                            // The server's own error message is shown, and the buttons are
                            // re-enabled for another tender.
                            EnablePaymentBtn = true;
                            BackgroundColor = Color.SteelBlue;
                            await ContentPage.DisplayAlert("Charge Unsuccessful", response.Status.ErrorMessage,
                                "OK");
                        }
                        else
                        {
                            EnablePaymentBtn = true;
                            BackgroundColor = Color.SteelBlue;
                            await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                        }
                    });
                });
        }

        /// <summary>
        /// Asks the server for a hosted card-entry page instead of submitting a transaction here. A
        /// saved card is offered only when the sale has a customer, and UseNewPage is true in both
        /// cases.
        /// </summary>
        public void CardPayment(object sender, EventArgs e)
        {
            EnablePaymentBtn = false;
            Button payBtn = (Button)sender;
            BackgroundColor = Color.LightGray;
            GetPayPage request = new GetPayPage();
            if (Services.PointOfSale.Customer != null)
            {
                request.UseNewPage = true;
                request.AllowSaveCard = true;
            }
            else
            {
                request.UseNewPage = true;
                request.AllowSaveCard = false;
            }

            Services.MobileRestClient.GetPayPage(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Cleared whatever the reply, before the branches run.
                    IsLoading = false;
                    // A null reply reaches the else branch, which re-enables the buttons.
                    if (response != null && !response.Status.ErrorMessage.IsEmpty())
                    {
                        EnablePaymentBtn = true;
                        BackgroundColor = Color.SteelBlue;
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                    }
                    else if (response != null && !string.IsNullOrEmpty(response.PageHtml))
                    {
                        // The page HTML and base URL are stored on the shared service and also
                        // passed to PointOfSaleCardPaymentViewModel as a tuple with an empty third
                        // item. The buttons stay disabled while that page handles the payment.
                        Services.PointOfSale.HTMLcontent = response.PageHtml;
                        Services.PointOfSale.BaseUrl = response.BaseUrl;
                        Services.Navigation.Push<PointOfSaleCardPaymentViewModel>(
                            new Tuple<string, string, string>(response.PageHtml, response.BaseUrl, ""));
                    }
                    else
                    {
                        EnablePaymentBtn = true;
                        BackgroundColor = Color.SteelBlue;
                    }
                });
            });
        }

        /// <summary>
        /// Submits a CASH tender. It takes no sender and does not change BackgroundColor.
        /// </summary>
        public void CashPayment()
        {
            EnablePaymentBtn = false;
            SubmitPOSTransaction restRequest;

            // Tests null and "" explicitly before choosing the mode, in place of the IsEmpty call
            // used by the other handlers.
            if (Services.PointOfSale.SelectedMode != null && !Services.PointOfSale.SelectedMode.Equals(""))
            {
                if (Services.PointOfSale.SelectedMode.Equals("Proposal"))
                {
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "CASH",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        PONumber = Services.PointOfSale.PoNumber,
                        TransactionMode = "PROPOSAL",
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else if (Services.PointOfSale.SelectedMode.Equals("Approval"))
                {
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "CASH",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        PONumber = Services.PointOfSale.PoNumber,
                        TransactionMode = "APPROVAL",
                        Deposit = Services.PointOfSale.Deposit,
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else
                {
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "CASH",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        PONumber = Services.PointOfSale.PoNumber,
                        TransactionMode = "INVOICE",
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
            }
            else
            {
                restRequest = new SubmitPOSTransaction
                {
                    Acct = UserAcct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = TaxAuthorityId,
                    Items = ItemsWithDiscount,
                    TenderType = "CASH",
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false,
                    PONumber = Services.PointOfSale.PoNumber,
                    Notes = Services.PointOfSale.Notes,
                    OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                };
            }

            Services.MobileRestClient.SubmitPOSTransaction(restRequest,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A server error message is checked first. This callback leaves
                        // EnablePaymentBtn unchanged in every branch.
                        if (response != null && response.Status.ErrorMessage != null)
                        {
                            await ContentPage.DisplayAlert("Error", response.Status.ErrorMessage, "OK");
                        }
                        else if (response != null && !(response.ErrorItems.Count > 0))
                        {
                            // Same clearing as the other successful tenders, including PoNumber
                            // and Notes, before printing RefNumber.
                            Services.PointOfSale.Total = 0;
                            Services.PointOfSale.SubTotal = 0;
                            Services.PointOfSale.TaxTotal = 0;
                            Services.PointOfSale.Customer = null;
                            Services.PointOfSale.POSItems = null;
                            Services.PointOfSale.ItemsWithDiscount = null;
                            Services.PointOfSale.PoNumber = "";
                            Services.PointOfSale.Notes = "";
                            PrintUtils.Print(response.RefNumber, ContentPage, true, this);
                        }
                        else if (response.ErrorItems.Count > 0)
                        {
                            await ContentPage.DisplayAlert("Cash Payment Unsuccessful",
                                "Reach out to customer service.", "OK");
                        }
                        else if (response.RefNumber == null || response.ErrorItems == null)
                        {
                            await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                        }
                        else
                        {
                            await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                        }
                    });
                });
        }

        /// <summary>
        /// Submits a SUSPEND tender. BuildCustomForm only shows its button when the user lacks the
        /// HideSuspend right. Unlike the other submissions, none of these requests sends PONumber.
        /// </summary>
        public void SuspendPayment(object sender, EventArgs e)
        {
            EnablePaymentBtn = false;
            Button btn = (Button)sender;
            BackgroundColor = Color.LightGray;
            SubmitPOSTransaction restRequest;

            if (Services.PointOfSale.SelectedMode != null && !Services.PointOfSale.SelectedMode.Equals(""))
            {
                if (Services.PointOfSale.SelectedMode.Equals("Proposal"))
                {
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "SUSPEND",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        TransactionMode = "PROPOSAL",
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else if (Services.PointOfSale.SelectedMode.Equals("Approval"))
                {
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "SUSPEND",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        TransactionMode = "APPROVAL",
                        Deposit = Services.PointOfSale.Deposit,
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
                else
                {
                    restRequest = new SubmitPOSTransaction
                    {
                        Acct = UserAcct,
                        LocId = Services.PointOfSale.SelectedLocation.Id,
                        TaxId = TaxAuthorityId,
                        Items = ItemsWithDiscount,
                        TenderType = "SUSPEND",
                        CardToken = null,
                        TokenPk = null,
                        SaveCard = false,
                        TransactionMode = "INVOICE",
                        Notes = Services.PointOfSale.Notes,
                        OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                    };
                }
            }
            else
            {
                restRequest = new SubmitPOSTransaction
                {
                    Acct = UserAcct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = TaxAuthorityId,
                    Items = ItemsWithDiscount,
                    TenderType = "SUSPEND",
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false,
                    Notes = Services.PointOfSale.Notes,
                    OnlineContractRef = Services.ContractFulfillment.CurrentContract?.Ref
                };
            }

            Services.MobileRestClient.SubmitPOSTransaction(restRequest, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The server's error text is not shown here. The user sees a fixed message
                    // instead, and the buttons are re-enabled.
                    if (response != null && response.Status.ErrorMessage != null)
                    {
                        EnablePaymentBtn = true;
                        BackgroundColor = Color.SteelBlue;
                        await ContentPage.DisplayAlert("Suspend Unsuccessful", "Reach out to customer service.",
                            "OK");
                    }
                    else if (response != null && response.ErrorItems != null && !(response.ErrorItems.Count > 0))
                    {
                        // A successful suspend clears the shared sale in the same way as a
                        // completed payment and prints the returned reference.
                        Services.PointOfSale.Total = 0;
                        Services.PointOfSale.SubTotal = 0;
                        Services.PointOfSale.TaxTotal = 0;
                        Services.PointOfSale.Customer = null;
                        Services.PointOfSale.POSItems = null;
                        Services.PointOfSale.ItemsWithDiscount = null;
                        Services.PointOfSale.PoNumber = "";
                        Services.PointOfSale.Notes = "";
                        PrintUtils.Print(response.RefNumber, ContentPage);
                    }
                    else
                    {
                        EnablePaymentBtn = true;
                        BackgroundColor = Color.SteelBlue;
                        await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                    }
                });
            });
        }

        /// <summary>
        /// Disables the buttons and pushes PointOfSaleCreditCardOnFileViewModel with no parameter.
        /// Nothing in this handler re-enables them, so the pushed view model carries the rest of
        /// the flow.
        /// </summary>
        public void CreditCardOnFile(object sender, EventArgs e)
        {
            EnablePaymentBtn = false;
            Button payCardbtn = (Button)sender;
            BackgroundColor = Color.LightGray;
            Services.Navigation.Push<PointOfSaleCreditCardOnFileViewModel>(null);
        }
    }
}
