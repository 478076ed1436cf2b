/*
 * Runs a point-of-sale screen whose line items and totals live on the view model, while shared
 * sale state lives on Services.PointOfSale. Each OnAppearing copies that shared state into the
 * view model: totals, customer, location, tax authority, mode, a pending new or searched item and
 * a blanket discount. Handlers that leave the page first write the view model's POSItems back to
 * the service, so the next page works on the same list. Items arrive from the entry box, the
 * camera scanner page or the new-item page. Tendering either finalizes the sale or opens the
 * payment page, depending on mode and button text.
 */
#region

using System;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;

#endregion

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// Closes the generic base page over PointOfSaleViewModel. This gives the partial page class a
    /// non-generic base with the same two constructors.
    /// </summary>
    public class PointOfSaleMainViewBase : BaseContentPage<PointOfSaleViewModel>, IBaseContentPage
    {
        public PointOfSaleMainViewBase(IAppServices service) : base(service, null)
        {
        }
        public PointOfSaleMainViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }

    public partial class PointOfSaleMainView : PointOfSaleMainViewBase
    {
        public PointOfSaleViewModel POSViewModel;
        LocationInfo selectedLocation;
        /// <summary>
        /// Set in OnAppearing and nulled in OnDisappearing, so it is non-null only while a page of
        /// this type is shown.
        /// </summary>
        public static PointOfSaleMainView CurrentPOS;
        public string KeyBuffer {get;set;}

        public PointOfSaleMainView(IAppServices service) : base(service)
        {
            InitializeComponent();

            // The null-conditional Any with == true treats a null list the same as an empty one.
            // Contract accessories are pulled in only when either list has at least one item.
            if (Services.ContractFulfillment.POSItems?.Any()==true || Services.ContractFulfillment.UnhandledItems?.Any()==true)
            {
                ViewModel.PullInContractAccessories();
            }
        }

        public PointOfSaleMainView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();

            // Same contract check as the other constructor; only the data handed to the base page
            // differs.
            if (Services.ContractFulfillment.POSItems?.Any() == true || Services.ContractFulfillment.UnhandledItems?.Any() == true)
            {
                ViewModel.PullInContractAccessories();
            }
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            ViewModel.GetLocations();
            // Binds the whole page's IsEnabled to the view model's PageEnabled, so the view model
            // can block all input at once.
            this.SetBinding(IsEnabledProperty, "PageEnabled");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            CurrentPOS = this;
            GetPosition();
            ViewModel.IsScanning = true;
            ViewModel.IsAnalyzing = true;
            // The new item is added once, and PreviousPage is then emptied so a later appearance
            // does not add it again.
            if (!String.IsNullOrEmpty(Services.PointOfSale.PreviousPage) && Services.PointOfSale.PreviousPage.Equals("POS New Item Page"))
            {
                ViewModel.AddNewPOSItem(Services.PointOfSale.NewPOSItem);
                Services.PointOfSale.PreviousPage = "";
            }
            // Totals are copied from the service before RefreshList, and tax is recalculated
            // afterwards only when the service asks for it.
            ViewModel.Total = Services.PointOfSale.Total;
            ViewModel.Subtotal = Services.PointOfSale.SubTotal;
            ViewModel.Taxtotal = Services.PointOfSale.TaxTotal;
            ViewModel.RefreshList();
            ViewModel.ShowDepositBtn = Services.PointOfSale.ShowDepositBtn;
            ViewModel.ShowTotal = !Services.PointOfSale.ShowDepositBtn;
            if (Services.PointOfSale.RecalcTotal)
                ViewModel.RecalcTax();
            if (IOC.Services.PointOfSale.ResetForm)
            {
                ViewModel.ResetMode();
            }
            // With a customer present, the next block sets the same name again; this block's own
            // effect is copying Acct.
            if (Services.AddCustomer.HasNewCustomer && Services.PointOfSale.Customer != null)
            {
                ViewModel.Acct = Services.AddCustomer.Acct;
	            ViewModel.CustomerName = "Customer Name: " + Services.PointOfSale.Customer.Name;
            }

            // The exact text "Cash Sale" is compared in tenderButton_Clicked, so changing it here
            // changes when the Order prompt appears.
            if (Services.PointOfSale.Customer != null)
            {
                ViewModel.ShowSelectCustomer = false;
				ViewModel.CustomerName = "Customer Name: " + Services.PointOfSale.Customer.Name;
            }

            else
            {
	            ViewModel.CustomerName = "Cash Sale";
                ViewModel.ShowSelectCustomer = true;
            }

			// The location may still be loading (GetLocations sets it for a user who is not an
			// admin), so a null SelectedLocation shows no location yet.
			ViewModel.SelectedLocation = Services.PointOfSale.SelectedLocation?.Desc;
            // Comparing descriptions means this runs only when the service's tax authority differs
            // from the one the view model currently shows.
            if (Services.PointOfSale.SelectedTaxAuthority != null && Services.PointOfSale.SelectedTaxAuthority.Desc != ViewModel.SelectedTaxAuthority)
            {
                ViewModel.SelectedTaxAuthority = Services.PointOfSale.SelectedTaxAuthority.Desc;

                // if there is discount, reconcile the difference in tax
                bool discountEntered = ViewModel.POSItems.Where(o => o.Discount > 0).Any();
                if (discountEntered)
                    ViewModel.GetDiscountedItem();
            }

            if (Services.PointOfSale.ModeChanged)
            {
            ViewModel.ClearPointOfSale();
            }

            // OnDisappearing empties SearchInventoryItem, so a search string set elsewhere is
            // looked up on the next appearance, with an empty second argument.
            if (!Services.PointOfSale.SearchInventoryItem.IsEmpty())
            {
                ViewModel.GetScannedItem(Services.PointOfSale.SearchInventoryItem,"");
            }
            
            if (Services.PointOfSale.BlanketDiscountAvailable)
            {
                ViewModel.BlanketDiscount = Services.PointOfSale.BlanketDiscount;
                ViewModel.ApplyBlanketDiscount();
            }

            // Proposal always sets the button to Finalize. Approval, Order and Loaner set it only
            // when Deposit is 0; otherwise TenderButtonText keeps its previous value. Any other
            // mode gets the plain title.
            if (Services.PointOfSale.SelectedMode != null || Services.PointOfSale.SelectedMode.IsNotEmpty())
            {
                if (Services.PointOfSale.SelectedMode.Equals("Proposal"))
                {
                    ViewModel.PageTitle = "Point Of Sale (Proposal)";
                    ViewModel.TenderButtonText = "Finalize";
                }
                else if (Services.PointOfSale.SelectedMode.Equals("Approval"))
                {
                    ViewModel.PageTitle = "Point Of Sale (Approval)";
                    if (ViewModel.Deposit == 0)
                    {
                        ViewModel.TenderButtonText = "Finalize";
                    }
                }
                else if (Services.PointOfSale.SelectedMode.Equals("Order"))
                {
                    ViewModel.PageTitle = "Point Of Sale (Order)";
                    if (ViewModel.Deposit == 0)
                    {
                        ViewModel.TenderButtonText = "Finalize";
                    }
                }
                else if (Services.PointOfSale.SelectedMode.Equals("Loaner"))
                {
                    ViewModel.PageTitle = "Point Of Sale (Loaner)";
                    if (ViewModel.Deposit == 0)
                    {
                        ViewModel.TenderButtonText = "Finalize";
                    }
                }
                else
                {
                    ViewModel.PageTitle = "Point Of Sale";
                }
            }
            // Focus returns to the entry so the next typed or scanned code lands in it.
            scannedItemTxt.Focus();
        }

        void GetPosition()
        {
            // An empty cached position leaves the button where the XAML placed it. Five names map
            // to a side and corner; any other value puts it at bottom right.
            if (!IOC.Services.Cache.ScannerPosition.IsEmpty())
            {
                switch (IOC.Services.Cache.ScannerPosition)
                {
                    case "Top Left":
                        ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                        ExpandBtn.VerticalOptions = LayoutOptions.Start;
                        break;
                    case "Top Right":
                        ExpandBtn.HorizontalOptions = LayoutOptions.End;
                        ExpandBtn.VerticalOptions = LayoutOptions.Start;
                        break;
                    case "Middle Left":
                        ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                        ExpandBtn.VerticalOptions = LayoutOptions.Center;
                        break;
                    case "Middle Right":
                        ExpandBtn.HorizontalOptions = LayoutOptions.End;
                        ExpandBtn.VerticalOptions = LayoutOptions.Center;
                        break;
                    case "Bottom Left":
                        ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                        ExpandBtn.VerticalOptions = LayoutOptions.End;
                        break;
                    default:
                        ExpandBtn.HorizontalOptions = LayoutOptions.End;
                        ExpandBtn.VerticalOptions = LayoutOptions.End;
                        break;
                }
            }

        }

        protected override void OnDisappearing()
        {
            Console.WriteLine("Entering PointOfSaleView - OnDisappearing");
			base.OnDisappearing();
            CurrentPOS = null;
            // The shared list is refreshed on every exit, so the scanner, detail and payment pages
            // see the current items.
            Services.PointOfSale.POSItems = ViewModel.POSItems;
            Console.WriteLine("Exiting PointOfSaleView - OnDisappearing");
            Services.PointOfSale.SearchInventoryItem = "";
        }

        public override void LoadContent()
        {
            base.LoadContent();
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // Stored on the view model as well as added to the toolbar; its command is the view
            // model's OnOptionsClicked.
            ViewModel.OptionsButton = new ToolbarItem
            {
                Command = ViewModel.OnOptionsClicked,
                Text = "..."
            };
            ToolbarItems.Add(ViewModel.OptionsButton);
        }

        void selectCustomerBtn_Clicked(object sender, EventArgs e)
        {
            Services.Navigation.Push<SearchCustomerViewModel>();
        }

        async void tenderButton_Clicked(object sender, EventArgs e)
        {
            // Checks run in order: items, then location, then tax authority, then Order mode. The
            // first failing check shows its alert and nothing else happens.
            if (ViewModel.POSItems == null || ViewModel.POSItems.Count <= 0)
                await DisplayAlert("No Items", "You have no scanned items to tender.", "Ok");
            else if (Services.PointOfSale.SelectedLocation == null)
                await DisplayAlert("No Location", "Please select a location", "Ok");
            else if (Services.PointOfSale.SelectedTaxAuthority == null)
                await DisplayAlert("No Tax Id", "Please select tax authority", "Ok");
            else if (Services.PointOfSale.SelectedMode != null && Services.PointOfSale.SelectedMode.Equals("Order"))
            {
                bool action = true;
                // action defaults to true, so an order with no prompt goes straight to finalizing.
                // When both prompts apply, the second answer replaces the first; for example,
                // "Yes" then "No" cancels the order.
                if (Services.PointOfSale.Customer != null && Services.PointOfSale.Customer.Acct <= 200)
                {
                    action = await DisplayAlert("Alert!", "You're currently making an order for Acct #" + Services.PointOfSale.Customer.Acct + ".\u00A0Are you sure do you want to continue?", "Yes", "No");
                }

                if (ViewModel.CustomerName.Equals("Cash Sale"))
                {
                    action = await DisplayAlert("Alert!", "You're currently making an order for Cash Sale.\u00A0Are you sure do you want to continue?", "Yes", "No");
                }

                if (action)
                {
                    Services.PointOfSale.POSItems = ViewModel.POSItems;
                    ViewModel.FinalizeTrans();
                }
            }
            else
            {

                // Outside Order mode, the button text set in OnAppearing chooses between
                // finalizing here and opening the payment page.
                if (ViewModel.TenderButtonText == "Finalize")
                {
                    Services.PointOfSale.POSItems = ViewModel.POSItems;
                    ViewModel.FinalizeTrans();
                }
                else
                {
					Services.PointOfSale.POSItems = ViewModel.POSItems;

					Services.Navigation.Push<PointOfSalePaymentTenderViewModel>();
				}
			}
        }

        async void clearButton_Clicked(object sender, EventArgs e)
        {
            bool clearTransaction = await DisplayAlert("Clear Transaction", "Are you sure you want to clear this transaction?", "Yes", "No");
            if (clearTransaction)
            {
                // Both the service and view model totals are zeroed, so the next OnAppearing does
                // not copy the old totals back. The selected mode, location and tax authority are
                // left as they are.
                ViewModel.ItemsWithDiscount.Clear();
                ViewModel.ItemsWithPrice.Clear();
                ViewModel.POSItems.Clear();
                Services.PointOfSale.Customer = null;
                ViewModel.CustomerName = "Cash Sale";
                ViewModel.ShowSelectCustomer = true;
                Services.PointOfSale.Total = 0;
                Services.PointOfSale.SubTotal = 0;
                Services.PointOfSale.TaxTotal = 0;
                ViewModel.Total = 0;
                ViewModel.Subtotal = 0;
                ViewModel.Taxtotal = 0;
                // The shared list is pointed at the cleared one; setting the list's ItemsSource
                // here would drop its binding, and later items would not show.
                Services.PointOfSale.POSItems = ViewModel.POSItems;
            }
        }
        
        async void depositButton_Clicked(object sender, EventArgs e)
        {
            // The prompt returns the raw text, and null when cancelled. That value is passed
            // unchanged to ApplyDeposit.
            var depositAmount = await DisplayPromptAsync("Deposit", "How much is the deposit?");
			ViewModel.ApplyDeposit(depositAmount);
        }

        void pointOfSaleItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null at the end raises this event again. This early return
            // keeps that second call from opening the detail page.
            if (((ListView)sender).SelectedItem == null)
                return;

            var item = ((POSItem)e.SelectedItem);
			Services.PointOfSale.SelectedItem = item;
            Services.PointOfSale.POSItems = ViewModel.POSItems;
            // The push is not awaited, so the selection is cleared straight away; it uses the
            // page's own Navigation rather than Services.Navigation.
            Navigation.PushAsync(new PointOfSaleItemDetailsView(IOC.Services));

            ((ListView)sender).SelectedItem = null;
        }

        public async void ExpandBtn_Clicked(object sender, EventArgs e)
        {
            // When camera permission is not granted, the page stays put and the items are not
            // copied.
            if (!await ZendaDex.Core.Classes.Utils.CameraPermissions(this))
            {
                return;
            }

            Services.PointOfSale.POSItems = ViewModel.POSItems;
            Services.Navigation.Push<PointOfSaleScannerViewModel>();
        }
        

        public override void InitlizeView()
        {
            base.InitlizeView();

        }

        public void scannedItemTxt_Unfocused(object sender, FocusEventArgs e)
        {
            // After a lookup the text is emptied and focus restored, so the unfocus that follows
            // sees empty text and returns here without a second lookup.
            if (scannedItemTxt.Text.IsEmpty())
                return;

            ViewModel.GetScannedItem(scannedItemTxt.Text, "");

            scannedItemTxt.Text = "";
            scannedItemTxt.Focus();
        }
    }
}
