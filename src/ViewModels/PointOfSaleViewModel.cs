/*
 * Drives a point-of-sale page: items come in as barcode scans, contract-fulfillment lines or
 * hand-built lines, are looked up against inventory, priced by the server and finally submitted as
 * a sale, order, proposal, approval or loaner. A scan goes through ScanResult to GetScannedItem,
 * which may detour through GetSerials for a serialized item, and every path here that adds a line
 * ends in MoveItemOnTop and GetDiscountedItem, which sends all lines to GetPOSTotals and writes
 * prices back by position. ApplyBlanketDiscount and RecalcTax make the same totals request with
 * other discount or location settings, and FinalizeTrans submits the lines in the selected mode.
 * Customer, location, tax authority, mode, notes, lines and totals are shared with other pages
 * through Services.PointOfSale, so this class both reads and overwrites them. Most server replies
 * are moved onto the main thread before bound properties change, and IsVisible with PageEnabled
 * lock the page while a lookup runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Models.RestResponseModel.GenericModels;
using Environment = System.Environment;
using ZendaDex.Core.Services;
using Plugin.AudioRecorder;
using Xamarin.Forms;
using ZXing;
using GetLocations = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetLocations;
using GetTaxAuthorities = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetTaxAuthorities;
using InventoryDetail = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryDetail;
using GetPOSTotals = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetPOSTotals;
using SearchCustomers = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchCustomers;
using SubmitPOSTransaction = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SubmitPOSTransaction;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Holds the page's bindable state. Values that other pages also need, such as totals, lines
    /// and the customer, live in Services.PointOfSale as well, so each reply handler writes them to
    /// both places and the two copies have to be changed together.
    /// </summary>
    public class PointOfSaleViewModel : BaseViewModel, INotifyPropertyChanged
    {

        #region Properties

        /// <summary>
        /// Resolved from the platform's DependencyService when the object is built, including
        /// through the parameterless constructor, because field initializers run before any
        /// constructor body.
        /// </summary>
        private IeDynamoService _cardReaderService = DependencyService.Get<IeDynamoService>();
        public ToolbarItem OptionsButton;
        PointOfSaleModel _pointOfSaleObj;
        /// <summary>
        /// The assignment inside OnPropertyChanged(...) is evaluated as the argument, so the
        /// backing field already holds the new value when the change is raised; every property in
        /// this class follows this pattern.
        /// </summary>
        public PointOfSaleModel PointOfSaleObj
        {
            get => _pointOfSaleObj;
            set => OnPropertyChanged(_pointOfSaleObj = value);
        }

        /// <summary>
        /// Account number of the customer to attach. It comes from the navigation data or from the
        /// contract-fulfillment service, and LoadSearchCustomer keeps only the search result whose
        /// Acct equals it.
        /// </summary>
        public int Acct;
        ObservableCollection<InventoryLookupModel> inventoryRecords;
        public ObservableCollection<InventoryLookupModel> InventoryRecords
        {
            get => inventoryRecords;
            set => OnPropertyChanged(inventoryRecords = value);
        }

        ObservableCollection<POSItem> _posItemsNoPrice;

        public ObservableCollection<POSItem> PosItemsNoPrice
        {
            get => _posItemsNoPrice;
            set => OnPropertyChanged(_posItemsNoPrice = value);
        }
        /// <summary>
        /// The sale's lines, newest or last-changed first. The request lines are built from them in
        /// this order and each totals reply is written back by position, so the order must hold
        /// while a request is pending. After each GetDiscountedItem or ApplyBlanketDiscount reply
        /// this property is pointed at a new collection holding the same items.
        /// </summary>
        ObservableCollection<POSItem> posItems;
        public ObservableCollection<POSItem> POSItems
        {
            get => posItems;
            set => OnPropertyChanged(posItems = value);
        }

        /// <summary>
        /// Request form of the lines, rebuilt from POSItems in the same order before every totals
        /// call and before submitting. Lines with ExceptionInfo carry no Sku or Description here.
        /// </summary>
        List<ScanItemWithDiscount> itemsWithDiscount;
        public List<ScanItemWithDiscount> ItemsWithDiscount
        {
            get => itemsWithDiscount;
            set => OnPropertyChanged(itemsWithDiscount = value);
        }

        ObservableCollection<PosResponseItem> posResponseItems;
        public ObservableCollection<PosResponseItem> PosResponseItems
        {
            get => posResponseItems;
            set => OnPropertyChanged(posResponseItems = value);
        }

        /// <summary>
        /// This class only clears it in ClearTrans and hands it to Services.PointOfSale in
        /// ApplyBlanketDiscount.
        /// </summary>
        ObservableCollection<ItemWithPrice> itemsWithPrice;
        public ObservableCollection<ItemWithPrice> ItemsWithPrice
        {
            get => itemsWithPrice;
            set => OnPropertyChanged(itemsWithPrice = value);
        }

        /// <summary>
        /// Filled from the GetLocations reply, which also writes the same list to
        /// Services.PointOfSale.Locations.
        /// </summary>
        List<LocationInfo> _locations;
        public List<LocationInfo> Locations
        {
            get => _locations;
            set => OnPropertyChanged(_locations = value);
        }

        List<TaxAuthorityInfo> _taxAuthorities;
        public List<TaxAuthorityInfo> TaxAuthorities
        {
            get => _taxAuthorities;
            set => OnPropertyChanged(_taxAuthorities = value);
        }

        /// <summary>
        /// IsScanning gates ScanResult: while it is false a scan event is ignored. ScanResult turns
        /// it and IsAnalyzing off while handling a code and back on half a second later.
        /// </summary>
        bool _IsScanning;
        public bool IsScanning
        {
            get => _IsScanning;
            set => OnPropertyChanged(_IsScanning = value);
        }

        bool _IsAnalyzing;
        public bool IsAnalyzing
        {
            get => _IsAnalyzing;
            set => OnPropertyChanged(_IsAnalyzing = value);
        }

        /// <summary>
        /// Latest decode from the scanner view; ScanResult uses its string form as the code to look
        /// up.
        /// </summary>
        Result _Result;
        public Result Result
        {
            get => _Result;
            set => OnPropertyChanged(_Result = value);
        }

        bool _IsLoading;
        /// <summary>
        /// Busy indicator bound to the page. Its backing field is named _IsLoading, but the
        /// IsLoading set by GetLocations and LoadSearchCustomer is a separate member, not this
        /// property.
        /// </summary>
        public bool IsVisible
        {
            get => _IsLoading;
            set => OnPropertyChanged(_IsLoading = value);
        }

        /// <summary>
        /// False while a lookup or totals request is running, to stop input; the handlers that
        /// finish the work set it back to true, mostly through MoveItemOnTop or the reply branches.
        /// </summary>
        bool _PageEnabled;
        public bool PageEnabled
        {
            get => _PageEnabled;
            set => OnPropertyChanged(_PageEnabled = value);
        }

        int _locationId;
        public int LocationId
        {
            get => _locationId;
            set => OnPropertyChanged(_locationId = value);
        }

        float _subtotal;
        public float Subtotal
        {
            get => _subtotal;
            set => OnPropertyChanged(_subtotal = value);
        }

        float _taxtotal;
        public float Taxtotal
        {
            get => _taxtotal;
            set => OnPropertyChanged(_taxtotal = value);
        }

        float _total;
        public float Total
        {
            get => _total;
            set => OnPropertyChanged(_total = value);
        }

        /// <summary>
        /// Holds the text of the last code passed to GetScannedItem.
        /// </summary>
        public string SearchString = "";

        decimal _deposit;
        public decimal Deposit
        {
            get => _deposit;
            set => OnPropertyChanged(_deposit = value);
        }

        /// <summary>
        /// True while the sale has had no totals reply; a GetDiscountedItem or ApplyBlanketDiscount
        /// reply sets it false, and ClearTrans or a successful submit sets it true again.
        /// </summary>
        public bool _showSelectCustomer = true;

        public bool ShowSelectCustomer
        {
            get => _showSelectCustomer;
            set => OnPropertyChanged(_showSelectCustomer = value);
        }

        /// <summary>
        /// Shown name: Cash Sale when no customer is attached, otherwise the prefixed name found by
        /// LoadSearchCustomer.
        /// </summary>
        public string _customerName = "Cash Sale";
        public string CustomerName
        {
            get => _customerName;
            set => OnPropertyChanged(_customerName = value);
        }

        public string _clientLocation = "";
        public string ClientLocation
        {
            get => _clientLocation;
            set => OnPropertyChanged(_clientLocation = value);
        }

        public string _selectedLocation = "";
        public string SelectedLocation
        {
            get => _selectedLocation;
            set => OnPropertyChanged(_selectedLocation = value);
        }

        public string _selectedTaxAuthority = "";
        public string SelectedTaxAuthority
        {
            get => _selectedTaxAuthority;
            set => OnPropertyChanged(_selectedTaxAuthority = value);
        }

        public float _blanketDiscount;
        public float BlanketDiscount
        {
            get => _blanketDiscount;
            set => OnPropertyChanged(_blanketDiscount = value);
        }

        public bool _showDepositBtn;
        public bool ShowDepositBtn
        {
            get => _showDepositBtn;
            set => OnPropertyChanged(_showDepositBtn = value);
        }

        /// <summary>
        /// ApplyDeposit switches this between Finalize for a zero deposit and Tender for a positive
        /// one; ResetMode puts Tender back.
        /// </summary>
        public string _tenderButtonText = "Tender";
        public string TenderButtonText
        {
            get => _tenderButtonText;
            set => OnPropertyChanged(_tenderButtonText = value);
        }

        public string _pageTitle = "Point Of Sale";
        public string PageTitle
        {
            get => _pageTitle;
            set => OnPropertyChanged(_pageTitle = value);
        }

        public bool _showTotal;
        public bool ShowTotal
        {
            get => _showTotal;
            set => OnPropertyChanged(_showTotal = value);
        }

        /// <summary>
        /// EnableFinalize and ProcessingTransaction move together: FinalizeTrans sets them false
        /// and true when it sends, and its reply handler restores true and false at the end of
        /// every outcome.
        /// </summary>
        public bool _enableFinalize = true;
        public bool EnableFinalize
        {
            get => _enableFinalize;
            set => OnPropertyChanged(_enableFinalize = value);
        }
        public bool _processingTransaction;
        public bool ProcessingTransaction
        {
            get => _processingTransaction;
            set => OnPropertyChanged(_processingTransaction = value);
        }

        /// <summary>
        /// The property builds a new Command each time it is read, so a binding keeps whichever
        /// instance it read.
        /// </summary>
        public ICommand OnOptionsClicked => new Command(OptionsClicked);
        /// <summary>
        /// Shows the options sheet and acts on the chosen caption. Cancel, or a dismissed sheet,
        /// matches no case and falls to default, which does nothing, so the captions passed to the
        /// sheet and those in the switch must stay identical.
        /// </summary>
        private async void OptionsClicked()
        {
            string action = await ContentPage.DisplayActionSheet("More Options", "Cancel", null, "Enter PO#", "Search Inventory", "Change Location/Tax Authority", "Discounts", "Change Mode", "Enter Invoice Notes", "Clear Transaction");

            switch (action)
            {
                case "Enter PO#":
                    // The PO page is opened for the customer's account number, so without a
                    // customer there is nothing to pass and the choice is refused.
                    if (Services.PointOfSale.Customer == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "Must have a customer selected", "Ok");
                        return;
                    }
                    Services.Navigation.Push<SelectPOViewModel>(new { Acct = Services.PointOfSale.Customer.Acct });
                    break;
                case "Search Inventory":
                    // The flag is set on the shared service and also passed in the navigation
                    // data, along with the page name to return to.
                    Services.SearchInventory.FromSearchInventory = false;
                    Services.Navigation.Push<SearchInventoryAdvancedSearchViewModel>(new { FromSearchInventory = false, TakeToStr = "Point Of Sale" });
                    break;
                case "Change Location/Tax Authority":
                    Services.Navigation.Push<ChangeTaxAuthorityViewModel>();
                    break;
                case "Discounts":
                    Services.Navigation.Push<DiscountsViewModel>();
                    break;
                case "Change Mode":
                    // FromPOS tells the shared service that the mode page was opened from this
                    // sale.
                    Services.PointOfSale.FromPOS = true;
                    Services.Navigation.Push<ChangeModeViewModel>();
                    break;
                case "Enter Invoice Notes":
                    // The popup edits the notes kept on the contract-return service; it opens with
                    // the sale's notes and hands them back to the sale when it closes.
                    Services.ContractReturn.Notes = Services.PointOfSale.Notes;
                    Controls.NotesPopup.ShowPopup().ShowOnBackground().OnClose(OnClosePopup);
                    break;
                case "Clear Transaction":
                    ClearTrans();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Runs when the notes popup closes. The notes copied back here are the ones FinalizeTrans
        /// later sends with the transaction.
        /// </summary>
        private void OnClosePopup()
        {
            Services.PointOfSale.Notes = Services.ContractReturn.Notes;
        }

        /// <summary>
        /// Asks first and does nothing on No. On Yes it empties the local lines, their request form
        /// and the priced list, drops the shared lines and customer, and zeroes both sets of
        /// totals. Notes, PO number, deposit and mode in Services.PointOfSale are left as they are.
        /// </summary>
        private async void ClearTrans()
        {
            bool action = await ContentPage.DisplayAlert("Clear Transaction", "Are you sure you want to clear this transaction?", "Yes", "No");
            if (action.Equals(true))
            {
                ItemsWithDiscount.Clear();
                ItemsWithPrice.Clear();
                POSItems.Clear();
                // The shared list can be null here, since a successful FinalizeTrans sets it to
                // null; after a totals reply or RefreshList it is the same collection object as
                // POSItems, so the line above has often emptied it already.
                Services.PointOfSale.POSItems?.Clear();
                Services.PointOfSale.Customer = null;
                CustomerName = "Cash Sale";
                ShowSelectCustomer = true;
                Services.PointOfSale.Total = 0;
                Services.PointOfSale.SubTotal = 0;
                Services.PointOfSale.TaxTotal = 0;
                Total = 0;
                Subtotal = 0;
                Taxtotal = 0;
            }
        }

        #region Bar Code

        public ICommand HandleBarcodeScanned => new Command(ScanResult);
        /// <summary>
        /// Handles each decode on the main thread. While a code is being handled IsScanning is
        /// false, so further events are dropped; an empty result is skipped without a beep, and the
        /// scanner is switched back on after the pause either way.
        /// </summary>
        private void ScanResult()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (IsScanning)
                {
                    var service = new SoundService();
                    IsScanning = false;
                    IsAnalyzing = false;
                    IsVisible = false;
                    // GetScannedItem is async void and is not awaited, so the lookup runs on while
                    // the pause below counts down; it sets IsVisible back to true for its own busy
                    // state.
                    if (Result.ToString().IsNotEmpty())
                    {
                        service.PlaySoundAsync("beep.wav");
                        GetScannedItem(Result.ToString());
                    }
                    // Keeps the scanner off for 500 ms after each handled event before IsScanning,
                    // IsVisible and IsAnalyzing are turned back on.
                    await Task.Delay(500);
                    IsScanning = true;
                    IsVisible = true;
                    IsAnalyzing = true;
                }
            });
        }

        #endregion Bar Code

        #endregion Properties
        #region Constructors
        /// <summary>
        /// Used when the page opens with no data. Collections are created first because later calls
        /// such as GetDiscountedItem and RefreshList work on them. GetLocationInfo and
        /// GetLocationId both match the cached client location by description, setting the shared
        /// SelectedLocation and LocationId, and GetDiscountModes leaves Manual as the selected
        /// discount mode.
        /// </summary>
        public PointOfSaleViewModel(IAppServices services) : base(services)
        {
            ItemsWithDiscount = new List<ScanItemWithDiscount>();
            InventoryRecords = new ObservableCollection<InventoryLookupModel>();
            POSItems = new ObservableCollection<POSItem>();
            ItemsWithPrice = new ObservableCollection<ItemWithPrice>();
            PointOfSaleObj = new PointOfSaleModel();
            // GetLocationId also assigns LocationId itself; it returns 0 when no cached location
            // matches the client location, and that 0 is then what the shared LocationID holds.
            LocationId = GetLocationId();
            GetLocationInfo();
            Services.PointOfSale.LocationID = GetLocationId();
            ClientLocation = Services.Cache.ClientLocation;
            SelectedTaxAuthority = Services.Cache.TaxAuthorityName;
            GetDiscountModes();
            GetTaxAuthorities();
            // A fresh page starts with no blanket discount pending and with empty notes in the
            // shared service.
            Services.PointOfSale.BlanketDiscountAvailable = false;
            Services.PointOfSale.Notes = "";
            PosItemsNoPrice = new ObservableCollection<POSItem>();
            PageEnabled = true;
        }

        /// <summary>
        /// Used when the page is opened with navigation data. The data object is dynamic, so it
        /// must carry an Acct member or the first line throws at run time; the value is kept for
        /// LoadSearchCustomer. The rest repeats the other constructor's setup, with GetLocationInfo
        /// running before GetLocationId here.
        /// </summary>
        public PointOfSaleViewModel(IAppServices services, dynamic data) : base(services)
        {
            Acct = data.Acct;
            ItemsWithDiscount = new List<ScanItemWithDiscount>();
            InventoryRecords = new ObservableCollection<InventoryLookupModel>();
            POSItems = new ObservableCollection<POSItem>();
            ItemsWithPrice = new ObservableCollection<ItemWithPrice>();
            PointOfSaleObj = new PointOfSaleModel();
            GetLocationInfo();
            LocationId = GetLocationId();
            Services.PointOfSale.LocationID = GetLocationId();
            ClientLocation = Services.Cache.ClientLocation;
            SelectedTaxAuthority = Services.Cache.TaxAuthorityName;
            Services.PointOfSale.Notes = "";
            GetDiscountModes();
            GetTaxAuthorities();
            Services.PointOfSale.BlanketDiscountAvailable = false;
            PosItemsNoPrice = new ObservableCollection<POSItem>();
            PageEnabled = true;
        }

        /// <summary>
        /// Leaves every collection null, so POSItems, ItemsWithDiscount and the methods that use
        /// them need one of the other constructors.
        /// </summary>
        public PointOfSaleViewModel()
        {
        }
        #endregion

        #region MobileRestClient Methods
        /// <summary>
        /// Brings in the lines handed over by contract fulfillment. Each line is looked up by a
        /// code that matches its kind: a NICS code built from category, sub-category and price, a
        /// serial for SAS lines, or the Sku. LoadSearchCustomer and GetScannedItem are not awaited,
        /// so their replies can arrive in any order.
        /// </summary>
        public async void PullInContractAccessories()
        {
            List<string> unhandledItems = Services.ContractFulfillment.UnhandledItems;
            List<PosLineItem> items = Services.ContractFulfillment.POSItems;

            // A customer account from fulfillment replaces Acct before the search, since the
            // search reply keeps only the customer whose Acct matches.
            if (Services.ContractFulfillment.POSCustomerAcct != null)
            {
                Acct = Services.ContractFulfillment.POSCustomerAcct.Value;
                LoadSearchCustomer(Acct.ToString());
            }

            // Unhandled items are shown in one alert, one item per line.
            if (unhandledItems != null && unhandledItems.Any())
            {
                string unhandledDisplay = "";
                foreach (var item in unhandledItems)
                {
                    unhandledDisplay += item + Environment.NewLine;
                }
                await ContentPage.DisplayAlert("Alert!", unhandledDisplay, "OK");
            }

            if (items?.Any() == true)
            {
                // GetScannedItem is async void, so each line's lookup starts without waiting for
                // the one before; several can be in flight at once, and each adds its line and
                // requests totals when its own reply comes.
                foreach (PosLineItem lineItem in items)
                {
                    if (lineItem.NicsCat != null)
                    {
                        //NICS
                        string barCode = $"NICS-{lineItem.NicsCat}";

                        if (lineItem.NicsSub != null)
                        {
                            barCode += $"-{lineItem.NicsSub}";
                        }
                        if (lineItem.PriceOverride != null)
                        {
                            barCode += $"${lineItem.PriceOverride}";
                        }

                        // For NicsCat 12, NicsSub 3 and PriceOverride 9.99 the code is
                        // NICS-12-3$9.99; without a sub-category or price those parts are left
                        // off, giving NICS-12.
                        GetScannedItem(barCode, "NI");
                    }
                    else if (lineItem.SasPk != null)
                    {
                        //SAS
                        GetScannedItem(lineItem.Serial, "SAS");
                    }
                    else
                    {
                        if (lineItem.Sku == null)
                        {
                            // A line without a Sku is skipped; the lines after it are still added.
                            continue;
                        }
                        GetScannedItem(lineItem.Sku, "SKU");
                    }
                }
            }
        }

        /// <summary>
        /// Loads all locations and shares them. IsLoading here is a member other than IsVisible.
        /// When the reply has no Locations, nothing is stored and no default is picked.
        /// </summary>
        public void GetLocations()
        {
            IsLoading = true;
            Services.MobileRestClient.GetLocations(new GetLocations(),
                (queueLocations, response) =>
                {
                    IsLoading = false;
                    if (response?.Locations == null)
                        return;
                    Services.PointOfSale.Locations = response.Locations;
                    Locations = response.Locations;

                    // A negative index means no location has been picked yet. When the client
                    // location is not in the list, FirstOrDefault gives null and IndexOf of that
                    // null is -1, so the index stays negative.
                    if (Services.PointOfSale.SelectedLocationIndex < 0)
                    {
                        LocationInfo clientLocation = Locations.FirstOrDefault(o => o.Desc == Services.Cache.ClientLocation);
                        int ind = Locations.IndexOf(clientLocation);
                        Services.PointOfSale.SelectedLocationIndex = ind; //Just Set ClientLocation for a default
                    }
                    // A user whose sign-in loads no locations (not an admin) gets the sale's
                    // location, the user's own, from this list.
                    if (Services.PointOfSale.SelectedLocation == null)
                    {
                        Services.PointOfSale.SelectedLocation = Locations.FirstOrDefault(o => o.Desc == Services.Cache.ClientLocation);
                        SelectedLocation = Services.PointOfSale.SelectedLocation?.Desc;
                    }
                });
        }

        /// <summary>
        /// Loads tax authorities into both the shared service and TaxAuthorities. With no prior
        /// pick, the authority named in the cache becomes the selection and its index is stored, -1
        /// if it is not in the list.
        /// </summary>
        public void GetTaxAuthorities()
        {
            Services.MobileRestClient.GetTaxAuthorities(new GetTaxAuthorities(),
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Services.PointOfSale.TaxAuthorities = response.TaxAuthorities;
                        TaxAuthorities = response.TaxAuthorities;
                        if (Services.PointOfSale.SelectedTaxAuthorityIndex < 0)
                        {
                            TaxAuthorityInfo taxAuth = TaxAuthorities.FirstOrDefault(o => o.Desc == Services.Cache.TaxAuthorityName);
                            Services.PointOfSale.SelectedTaxAuthority = taxAuth;
                            var ind = TaxAuthorities.IndexOf(taxAuth);
                            Services.PointOfSale.SelectedTaxAuthorityIndex = ind; //Just Set TaxAuthorityName for a default
                        }
                        // Runs even when an index was already picked: any authority whose
                        // description equals the cached name replaces the shared
                        // SelectedTaxAuthority, the last match winning. An empty cached name skips
                        // this.
                        if (!Services.Cache.TaxAuthorityName.Equals(string.Empty))
                        {
                            foreach (TaxAuthorityInfo authority in response.TaxAuthorities)
                            {
                                if (authority.Desc.Equals(Services.Cache.TaxAuthorityName))
                                {
                                    Services.PointOfSale.SelectedTaxAuthority = authority;
                                }
                            }
                        }
                    });
                });

        }

        /// <summary>
        /// Finds the cached location whose description equals the cached client location and makes
        /// it the shared SelectedLocation. Every entry is visited, so the last match wins; with no
        /// match null is returned and the shared selection is left unchanged. GetScannedItem reads
        /// SelectedLocation.ShortDesc, so it relies on a selection made here or elsewhere.
        /// </summary>
        public LocationInfo GetLocationInfo()
        {
            LocationInfo locationInfo = null;
            string clientLoc = Services.Cache.ClientLocation;

            foreach (LocationInfo loc in Services.Cache.Locations)
            {
                if (loc.Desc.Equals(clientLoc))
                {
                    locationInfo = loc;
                    Services.PointOfSale.SelectedLocation = loc;
                }
            }

            return locationInfo;
        }

        /// <summary>
        /// Lets the user pick a serial for a serialized item scanned without one. The inventory
        /// detail is requested by a key chosen from the item type, the variant with the lookup's
        /// Sku is found, and only serials at the selected location with no customer account are
        /// offered. A chosen serial not already in the sale becomes a new line with quantity one,
        /// and totals are requested.
        /// </summary>
        public async void GetSerials(InventoryLookupModel inventoryLookupModel, string scannedItem)
        {

            long pk;
            string pkType;
            // Key choice by InventoryType: A uses SkuPk as SKU; S uses SasPk as SAS when present,
            // else SkuPk as SKU; any other type uses SadPk as SAD. For example an S item with
            // SasPk null and SkuPk 500 is requested as Pk 500, PkType SKU.
            if (inventoryLookupModel.InventoryType.Equals("A"))
            {
                pk = inventoryLookupModel.SkuPk;
                pkType = "SKU";
            }
            else if (inventoryLookupModel.InventoryType.Equals("S"))
            {
                if (inventoryLookupModel.SasPk != null)
                {
                    pk = inventoryLookupModel.SasPk.Value;
                    pkType = "SAS";
                }
                else
                {
                    pk = inventoryLookupModel.SkuPk;
                    pkType = "SKU";
                }
            }
            else
            {
                pk = inventoryLookupModel.SadPk;
                pkType = "SAD";
            }


            InventoryDetail details = new InventoryDetail
            {
                Pk = pk,
                PkType = pkType,
                IncludeSerialInfo = true
            };

            // The reply's work is posted to the main thread because it changes bound properties
            // and shows dialogs.
            await Services.MobileRestClient.InventoryDetail(details,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        //Ensure the response is returned fine
                        if (response != null && response.Status.ErrorMessage.IsEmpty())
                        {
                            // Variants are matched on Sku without regard to case, against the Sku
                            // the lookup found, so any barcode of the item finds its serials.
                            InventoryDetailByVariant variant = response.VariantDetails.FirstOrDefault(
                                o => o.Sku.ToUpper() == inventoryLookupModel.Sku.ToUpper());

                            List<InventoryDetailBySerial> serials;

                            //Get the serials from the selected location
                            serials = variant?.LocationDetails.FirstOrDefault(o => o.Loc == Services.PointOfSale.SelectedLocation.ShortDesc)?.Serials;

                            //Get only serials that do not have a customer acct
                            serials = serials?.Where(o => o.CustomerAcct == 0).ToList();

                            // A variant or location with no match leaves serials null and ends
                            // here, as does a list with no free serials; the busy state is dropped
                            // before the alert.
                            if (serials == null || !serials.Any())
                            {
                                IsVisible = false;
                                PageEnabled = true;
                                await ContentPage.DisplayAlert("Alert!", "No available serials.", "OK");
                            }
                            else
                            {
                                List<string> items = new List<string>();

                                foreach (var serial in serials)
                                {
                                    items.Add(serial.Serial);
                                }

                                // The sheet lists serial texts; the chosen caption is then used to
                                // find its record in serials.
                                string action = await ContentPage.DisplayActionSheet("Choose serial", "Cancel", null, items.ToArray());

                                // Any answer other than Cancel is treated as a chosen serial text.
                                if (action != "Cancel")
                                {
                                    var serialRec = serials.FirstOrDefault(o => o.Serial == action);
                                    // Price and PriceEach start at 0 and Recalculate is set; the
                                    // real prices come from the totals reply that
                                    // GetDiscountedItem requests. SasPk comes from the chosen
                                    // serial record, not from the lookup.
                                    POSItem posItem = new POSItem
                                    {
                                        AvailableQty = inventoryLookupModel.AvailableQty,
                                        ComputerQty = inventoryLookupModel.ComputerQty,
                                        Serial = serialRec.Serial,
                                        ScanQuantity = 1,
                                        InventoryType = inventoryLookupModel.InventoryType,
                                        SadPk = inventoryLookupModel.SadPk,
                                        SasPk = serialRec.SasPk,
                                        Sku = inventoryLookupModel.Sku,
                                        SkuPk = inventoryLookupModel.SkuPk,
                                        Description = inventoryLookupModel.Description,
                                        ResultType = inventoryLookupModel.ResultType,
                                        Price = 0,
                                        PriceEach = 0,
                                        Discount = null,
                                        Recalculate = true
                                    };

                                    // A serial can be in the sale only once; the check runs after
                                    // the choice, and on a duplicate the line is not added.
                                    if (POSItems.Any(o => o.Serial != null && o.Serial == serialRec.Serial))
                                    {
                                        IsVisible = false;
                                        PageEnabled = true;
                                        await ContentPage.DisplayAlert("Alert!", "This serial number is already scanned", "OK");
                                        return;
                                    }
                                    POSItems.Add(posItem);
                                    MoveItemOnTop(posItem);
                                    GetDiscountedItem(posItem);
                                }
                            }
                        }
                        else
                        {
                            IsVisible = false;
                            PageEnabled = true;
                        }
                    });
                });
            IsVisible = false;
        }

        /// <summary>
        /// Looks up a code and turns the result into a sale line. invType is passed through to the
        /// lookup; PullInContractAccessories sets it to match the code it built. Outcomes: not
        /// found, refused as an A&amp;D book item, sent to GetSerials, added as a NICS line, merged
        /// into an existing non-serialized line, or added as a new line.
        /// </summary>
        public async void GetScannedItem(string scannedItem = null, string invType = "")
        {
            IsVisible = true;
            PageEnabled = false;
            SearchString = scannedItem;

            // The lookup uses the shared location's ShortDesc and the selected mode, an empty
            // string when no mode is set; the page stays disabled until one of the branches below
            // ends the busy state.
            await InventoryLookupUtils.GetInventoryLookup(scannedItem, Services.PointOfSale.SelectedLocation.ShortDesc,
                ContentPage, Services.PointOfSale.SelectedMode ?? "", (inventoryLookupModel) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // A miss only offers to create a new item in Order mode; in other modes
                        // the page is just unlocked.
                        if (inventoryLookupModel == null)
                        {
                            IsVisible = false;
                            PageEnabled = true;
                            if (!string.IsNullOrEmpty(Services.PointOfSale.SelectedMode) && Services.PointOfSale.SelectedMode.Equals("Order"))
                            {
                                var action = await ContentPage.DisplayAlert("Alert!", "Item not found. Do you want to add as new item?", "Yes", "No");
                                if (action)
                                {
                                    Services.Navigation.Push<PointOfSaleNewItemViewModel>(new { Barcode = scannedItem });
                                }
                            }
                            return;
                        }

                        // Items flagged IsADBook are refused before any line is made.
                        if(inventoryLookupModel.IsADBook)
                        {
                            IsVisible = false;
                            PageEnabled = true;
                            await ContentPage.DisplayAlert("Alert!", "Item is marked as an A&D book item and unable to be sold on AIM Mobile.", "OK");
                            return;
                        }

                        // A serialized item found without a specific serial needs one chosen, but
                        // only with no mode or Approval mode; in other modes such as Order it
                        // falls through and is added by Sku as a line without a serial.
                        if (inventoryLookupModel.Serial == null && inventoryLookupModel.InventoryType == "S")
                        {
                            if (string.IsNullOrEmpty(Services.PointOfSale.SelectedMode) || Services.PointOfSale.SelectedMode == "Approval")
                            {
                                IsVisible = false;
                                PageEnabled = true;
                                GetSerials(inventoryLookupModel, scannedItem);
                                return;
                            }
                        }

                        POSItem posItem = new POSItem();

                        // A non-inventory line (type N) has an empty Sku and carries category,
                        // sub-category and price override instead. It is always added as a new
                        // line and never merged with an earlier one.
                        if (inventoryLookupModel.InventoryType == "N")
                        {
                            posItem.Sku = "";
                            posItem.AvailableQty = inventoryLookupModel.AvailableQty;
                            posItem.ComputerQty = inventoryLookupModel.ComputerQty;
                            posItem.Description = inventoryLookupModel.Description;
                            posItem.InventoryType = inventoryLookupModel.InventoryType;
                            posItem.ScanQuantity = 1;
                            posItem.Recalculate = true;
                            posItem.Price = 0;
                            posItem.PriceEach = 0;
                            posItem.Discount = null;
                            posItem.NicsCat = inventoryLookupModel.Category;
                            posItem.NicsSub = inventoryLookupModel.SubCategory;
                            posItem.PriceOverride = inventoryLookupModel.NicsPrice;


                            POSItems.Add(posItem);
                            MoveItemOnTop(posItem);
                            GetDiscountedItem();

                            return;
                        }

                        posItem.AvailableQty = inventoryLookupModel.AvailableQty;
                        posItem.ComputerQty = inventoryLookupModel.ComputerQty;
                        posItem.Serial = inventoryLookupModel.Serial;
                        posItem.ScanQuantity = 1;
                        posItem.InventoryType = inventoryLookupModel.InventoryType;
                        posItem.SadPk = inventoryLookupModel.SadPk;
                        posItem.SasPk = inventoryLookupModel.SasPk;
                        posItem.Sku = inventoryLookupModel.Sku;
                        posItem.SkuPk = inventoryLookupModel.SkuPk;
                        posItem.Description = inventoryLookupModel.Description;
                        posItem.ResultType = inventoryLookupModel.ResultType;
                        posItem.Price = 0;
                        posItem.PriceEach = 0;
                        posItem.Discount = null;
                        posItem.Recalculate = true;
                        // Only items with a SasPk are checked for a repeated serial, and a line
                        // whose Serial is null never counts as a match.
                        if (inventoryLookupModel.SasPk != null)
                        {
                            if (POSItems.Any(o => o.Serial != null && o.Serial == inventoryLookupModel.Serial))
                            {
                                IsVisible = false;
                                PageEnabled = true;
                                await ContentPage.DisplayAlert("Alert!", "This serial number is already scanned", "OK");
                                return;
                            }
                        }
                        // A repeat scan of a Sku already present as a non-serialized line raises
                        // that line's quantity instead of adding a second line.
                        if (POSItems.Any((o => o.Sku == inventoryLookupModel.Sku && o.InventoryType != "S")))
                        {
                            POSItem item = POSItems.FirstOrDefault(o => o.Sku == inventoryLookupModel.Sku);
                            if (item.InventoryType == "S")
                            {
                                await ContentPage.DisplayAlert("Can't Add", "This serial is already scanned", "OK");
                            }
                            else
                            {
                                // Remove and Add put the line at the end and MoveItemOnTop then
                                // moves it to index 0, so with lines [A, B, C] a second scan of B
                                // gives [B, A, C] with B's quantity one higher; the remove and add
                                // also raise collection change events for it.
                                item.ScanQuantity = item.ScanQuantity + 1;
                                POSItems.Remove(item);
                                POSItems.Add(item);
                                MoveItemOnTop(item);
                                GetDiscountedItem(item);
                            }
                        }
                        else
                        {
                            POSItems.Add(posItem);
                            MoveItemOnTop(posItem);
                            GetDiscountedItem(posItem);
                        }
                    });
                }, invType);
            IsVisible = false;
        }

        /// <summary>
        /// Moves a line to index 0 and ends the busy state. The line must already be in POSItems:
        /// IndexOf gives -1 otherwise and Move rejects that index. Every caller here adds the line
        /// first. Example: with [A, B, C], moving C gives [C, A, B].
        /// </summary>
        public void MoveItemOnTop(POSItem item)
        {
            int index = POSItems.IndexOf(item);
            POSItems.Move(index, 0);
            IsVisible = false;
            PageEnabled = true;
        }

        /// <summary>
        /// Builds a line for an item that is not in inventory from its ExceptionInfo: the barcode
        /// becomes the Sku, the entered price each becomes PriceEach and, converted to decimal,
        /// PriceOverride, and SkuPk is null. When requests are built, such lines send null Sku and
        /// Description and rely on ExceptionInfo.
        /// </summary>
        public void AddNewPOSItem(POSItem posItem)
        {
            POSItem newItem = new POSItem
            {
                Sku = posItem.ExceptionInfo.Barcode,
                Description = posItem.ExceptionInfo.Description,
                ExceptionInfo = posItem.ExceptionInfo,
                ScanQuantity = posItem.ScanQuantity,
                PriceEach = posItem.PriceEach,
                PriceOverride = (decimal)posItem.PriceEach,
                SkuPk = null
            };

            POSItems.Add(newItem);
            MoveItemOnTop(newItem);
            GetDiscountedItem(newItem);
        }

        /// <summary>
        /// Prices the whole sale with manual discounting. It rebuilds ItemsWithDiscount from every
        /// line, sends it to GetPOSTotals, and on a reply with items copies the totals to both
        /// local and shared properties and each line's price back by position. The posItem argument
        /// is optional; the request always covers all lines.
        /// </summary>
        public void GetDiscountedItem(POSItem posItem = null)
        {
            ItemsWithDiscount.Clear();
            IsVisible = true;
            PageEnabled = false;
            Services.PointOfSale.ModeChanged = false;

            foreach (var item in POSItems)
            {
                ScanItemWithDiscount scanItem = new ScanItemWithDiscount();

                // Lines with ExceptionInfo send no Sku or Description; ExceptionInfo alone
                // describes them.
                if (item.ExceptionInfo != null)
                {
                    scanItem.Sku = null;
                    scanItem.Description = null;
                }
                else
                {
                    scanItem.Sku = item.Sku;
                    scanItem.Description = item.Description;
                }

                scanItem.ExceptionInfo = item.ExceptionInfo;
                scanItem.SkuPk = item.SkuPk;
                scanItem.Serial = item.Serial;
                scanItem.SasPk = item.SasPk;
                scanItem.Discount = item.Discount;
                scanItem.Quantity = item.ScanQuantity;
                scanItem.NicsCat = item.NicsCat;
                scanItem.NicsSub = item.NicsSub;
                scanItem.PriceOverride = item.PriceOverride;

                ItemsWithDiscount.Add(scanItem);
            }
            GetPOSTotals posTotals;
            // Account and location go together: both are sent only when a customer and a shared
            // location are set, otherwise both are null, so a customer with no selected location
            // is priced like a cash sale. The tax authority is sent when one is selected.
            if (Services.PointOfSale.Customer != null && Services.PointOfSale.SelectedLocation != null)
            {
                posTotals = new GetPOSTotals
                {
                    Acct = Services.PointOfSale.Customer.Acct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                    Items = ItemsWithDiscount,
                    DiscountDetail = null,
                    DiscountMode = "MANUAL"
                };
            }
            else
            {
                posTotals = new GetPOSTotals
                {
                    Acct = null,
                    LocId = null,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority?.Id,
                    Items = ItemsWithDiscount,
                    DiscountDetail = null,
                    DiscountMode = "MANUAL"
                };
            }

            Services.MobileRestClient.GetPOSTotals(posTotals,
                (queue, response) =>
                {
                    // Set on the callback's own thread before any check, so it turns false on
                    // every reply, errors included.
                    ShowSelectCustomer = false;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (response != null && response.Items != null)
                        {
                            Total = response.Total;
                            Subtotal = response.SubTotal;
                            Taxtotal = response.TaxTotal;
                            Services.PointOfSale.Total = response.Total;
                            Services.PointOfSale.SubTotal = response.SubTotal;
                            Services.PointOfSale.TaxTotal = response.TaxTotal;
                            // Reply items are applied by position, so response item i prices
                            // POSItems[i]; this holds only while the server answers in the order
                            // sent and POSItems keeps the order the request was built from.
                            for (int i = 0; i < response.Items.Count; i++)
                            {
                                POSItems[i].Price = response.Items[i].Price;
                                POSItems[i].PriceEach = response.Items[i].PriceEach;
                                // A zero discount is stored as null, so the line holds no discount
                                // and the next request sends null for it.
                                if (response.Items[i].Discount == 0)
                                {
                                    POSItems[i].Discount = null;
                                }
                                else
                                {
                                    POSItems[i].Discount = response.Items[i].Discount;
                                }
                            }
                            ObservableCollection<POSItem> refreshed = new ObservableCollection<POSItem>();
                            foreach (var item in POSItems)
                            {
                                refreshed.Add(item);
                            }
                            // Only the old collection object is cleared here. The items themselves
                            // are now held by refreshed, so they stay in the new list, which the
                            // shared list then points at.
                            POSItems.Clear();
                            POSItems = refreshed;
                            Services.PointOfSale.POSItems = POSItems;
                            IsVisible = false;
                            PageEnabled = true;
                        }
                        else
                        {
                            // An error code in the reply status shows the server's message;
                            // otherwise the reply or its items were missing. Both branches unlock
                            // the page.
                            if (response?.Status?.ErrorCode != null)
                            {
                                PageEnabled = true;
                                IsVisible = false;
                                await ContentPage.DisplayAlert("Warning", response.Status.ErrorMessage, "Ok");
                            }
                            else
                            {
                                PageEnabled = true;
                                IsVisible = false;
                                await ContentPage.DisplayAlert("No Response", "No calculations were returned from the server.",
                                    "OK");
                            }
                        }
                    });
                });

            // This runs before the server answers, so at that moment it holds the old collection
            // object; the callback points it at refreshed when it swaps POSItems.
            Services.PointOfSale.POSItems = POSItems;
        }

        /// <summary>
        /// Prices the sale with the shared blanket discount and the selected discount mode's
        /// AIMName. Request lines are built as in GetDiscountedItem, except that a zero discount is
        /// sent as null, and ItemsWithDiscount is replaced by the new list rather than cleared.
        /// SelectedTaxAuthority and SelectedDiscountMode must both be set, since their Id and
        /// AIMName are read directly.
        /// </summary>
        public void ApplyBlanketDiscount()
        {
            // The request is built from the sale's lines as they stand: the item page's save and
            // delete change POSItems, not the list kept from the last scan.
            List<ScanItemWithDiscount> scanItems = new List<ScanItemWithDiscount>();
            foreach (var item in POSItems)
            {
                ScanItemWithDiscount posItem = new ScanItemWithDiscount
                {
                    Sku = item.ExceptionInfo == null ? item.Sku : null,
                    Description = item.ExceptionInfo == null ? item.Description : null,
                    ExceptionInfo = item.ExceptionInfo,
                    SkuPk = item.SkuPk,
                    Serial = item.Serial,
                    SasPk = item.SasPk,
                    Discount = item.Discount == 0 ? null : item.Discount,
                    Quantity = item.ScanQuantity,
                    NicsCat = item.NicsCat,
                    NicsSub = item.NicsSub,
                    PriceOverride = item.PriceOverride
                };
                scanItems.Add(posItem);
            }
            ItemsWithDiscount = scanItems;

            GetPOSTotals posTotals;
            // As in GetDiscountedItem, account and location are sent only as a pair; the tax
            // authority is always sent here.
            if (Services.PointOfSale.Customer != null && Services.PointOfSale.SelectedLocation != null)
            {
                posTotals = new GetPOSTotals
                {
                    Acct = Services.PointOfSale.Customer.Acct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority.Id,
                    Items = scanItems,
                    DiscountDetail = Services.PointOfSale.BlanketDiscount,
                    DiscountMode = Services.PointOfSale.SelectedDiscountMode.AIMName
                };
            }
            else
            {
                posTotals = new GetPOSTotals
                {
                    Acct = null,
                    LocId = null,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority.Id,
                    Items = scanItems,
                    DiscountDetail = Services.PointOfSale.BlanketDiscount,
                    DiscountMode = Services.PointOfSale.SelectedDiscountMode.AIMName
                };
            }

            Services.MobileRestClient.GetPOSTotals(posTotals,
                (queue, response) =>
                {
                    // The busy indicator is turned on when the reply arrives, before the hop to
                    // the main thread, and turned off at the end of the main-thread work for every
                    // outcome; PageEnabled is not changed here.
                    IsVisible = true;
                    ShowSelectCustomer = false;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        if (response != null && response.Items != null)
                        {
                            Total = response.Total;
                            Subtotal = response.SubTotal;
                            Taxtotal = response.TaxTotal;
                            Services.PointOfSale.Total = response.Total;
                            Services.PointOfSale.SubTotal = response.SubTotal;
                            Services.PointOfSale.TaxTotal = response.TaxTotal;
                            // Items are matched by index, as in GetDiscountedItem; ItemsWithDiscount
                            // is the list just sent, built from POSItems.
                            for (int i = 0; i < response.Items.Count; i++)
                            {
                                POSItems[i].Price = response.Items[i].Price;
                                POSItems[i].PriceEach = response.Items[i].PriceEach;
                                // Discounts are copied as returned, zero included, into both the
                                // line and the matching request line.
                                POSItems[i].Discount = response.Items[i].Discount;
                                ItemsWithDiscount[i].Discount = response.Items[i].Discount;
                            }
                            ObservableCollection<POSItem> refreshed = new ObservableCollection<POSItem>();
                            foreach (var item in POSItems)
                            {
                                refreshed.Add(item);
                            }
                            POSItems.Clear();
                            POSItems = refreshed;
                            Services.PointOfSale.POSItems = POSItems;
                        }
                        else
                        {
                            if (response?.Status?.ErrorCode != null)
                            {
                                await ContentPage.DisplayAlert("Warning", response.Status.ErrorMessage, "Ok");
                            }
                            else
                            {
                                await ContentPage.DisplayAlert("No Response", "No calculations were returned from the server.",
                                    "OK");
                            }
                        }
                        IsVisible = false;
                    });
                });

            // These run right after the request is sent, not after the reply. ItemsWithDiscount
            // gets its discounts only when the callback runs later, and POSItems is replaced and
            // stored again there.
            Services.PointOfSale.BlanketDiscountAvailable = false;
            // The shared service gets the same list objects, so the discounts the callback later
            // writes into ItemsWithDiscount show there as well.
            Services.PointOfSale.ItemsWithDiscount = ItemsWithDiscount;
            Services.PointOfSale.ItemsWithPrice = ItemsWithPrice;
            Services.PointOfSale.POSItems = POSItems;
        }

        /// <summary>
        /// Returns the Id of the cached location whose description equals the cached client
        /// location, narrowed to int, and also stores it in LocationId. The last match wins; with
        /// no match it returns 0 and leaves LocationId unchanged.
        /// </summary>
        public int GetLocationId()
        {
            var locInt = 0;
            var clientLoc = Services.Cache.ClientLocation;
            foreach (var loc in Services.Cache.Locations)
            {
                if (loc.Desc.Equals(clientLoc))
                {
                    locInt = (int)loc.Id;
                    LocationId = (int)loc.Id;
                }
            }

            return locInt;
        }

        /// <summary>
        /// Takes the shared list as this page's list. With a shared list, POSItems becomes that
        /// same collection object, so changes through either reference affect both; with none, as
        /// after a successful FinalizeTrans, both the lines and their request form start empty.
        /// </summary>
        public void RefreshList()
        {
            if (Services.PointOfSale.POSItems != null)
            {
                POSItems = new ObservableCollection<POSItem>();
                POSItems = Services.PointOfSale.POSItems;
            }
            else
            {
                POSItems = new ObservableCollection<POSItem>();
                ItemsWithDiscount = new List<ScanItemWithDiscount>();
            }
        }
        /// <summary>
        /// Searches customers by text and attaches the one whose Acct equals the Acct field. Only
        /// the page of results asked for is checked, ten from offset 0 by default, so a matching
        /// account beyond it is not found. With no match, the customer and CustomerName are left
        /// unchanged.
        /// </summary>
        public void LoadSearchCustomer(string searchString = null, long startOffset = 0, int pageSize = 10,
            EventHandler OnFinish = null)
        {

            IsLoading = true;

            SearchCustomers request = new SearchCustomers()
            {
                SearchString = searchString,
                StartOffset = startOffset,
                RecordCount = pageSize,
            };

            Services.MobileRestClient.SearchCustomer(request,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsLoading = false;
                        if (response != null && response.Customers != null && response.Customers.Count > 0)
                        {
                            foreach (var cust in response.Customers)
                            {
                                // Every result is visited, so if several had the same Acct the
                                // last would win.
                                if (cust.Acct == Acct)
                                {
                                    Services.PointOfSale.Customer = cust;
                                    CustomerName = $"Customer Name: {cust.Name}";
                                }
                            }
                        }
                    });
                });
        }

        /// <summary>
        /// Publishes the four blanket modes offered for selection and starts the selection at
        /// Manual, which is not one of the four. AIMName is the value ApplyBlanketDiscount sends as
        /// DiscountMode, while GetDiscountedItem and RecalcTax send MANUAL directly.
        /// </summary>
        public void GetDiscountModes()
        {
            var Modes = new ObservableCollection<DiscountModeModel>();
            Modes.Add(new DiscountModeModel { Name = "Blanket Percent", AIMName = "BLANKET_PERCENT" });
            Modes.Add(new DiscountModeModel { Name = "Blanket Amount", AIMName = "BLANKET_AMOUNT" });
            Modes.Add(new DiscountModeModel { Name = "Back Into Total", AIMName = "BACK_INTO_TOTAL" });
            Modes.Add(new DiscountModeModel { Name = "Back Into Total with Tax", AIMName = "BACK_INTO_TOTAL_WITH_TAX" });
            Services.PointOfSale.DiscountModes = Modes;
            Services.PointOfSale.SelectedDiscountMode = new DiscountModeModel { Name = "Manual", AIMName = "MANUAL" };
        }

        /// <summary>
        /// Parses the entered deposit and shares it; the tender button reads Finalize for zero and
        /// Tender for any positive amount, and a negative amount leaves the caption as it was.
        /// </summary>
        public void ApplyDeposit(string deposit)
        {
            Deposit = deposit.ToDecimal();
            Services.PointOfSale.Deposit = Deposit;
            if (Deposit == 0)
            {
                TenderButtonText = "Finalize";
            }
            else if (Deposit > 0)
            {
                TenderButtonText = "Tender";
            }
        }
        /// <summary>
        /// Empties the lines, their request forms and all totals, local and shared. Customer,
        /// notes, PO number and deposit are not touched.
        /// </summary>
        public void ClearPointOfSale()
        {
            if (Services.PointOfSale.ItemsWithDiscount != null)
            {
                Services.PointOfSale.ItemsWithDiscount.Clear();
            }
            // FinalizeTrans sets Services.PointOfSale.POSItems to null on success.
            Services.PointOfSale.POSItems?.Clear();
            POSItems.Clear();
            ItemsWithDiscount.Clear();
            Services.PointOfSale.TaxTotal = 0;
            Services.PointOfSale.SubTotal = 0;
            Services.PointOfSale.Total = 0;
            Total = 0;
            Subtotal = 0;
            Taxtotal = 0;
        }
        /// <summary>
        /// Returns the page to its default mode: an empty SelectedMode, which FinalizeTrans submits
        /// as INVOICE, with the deposit button hidden, totals shown and zeroed and the tender
        /// caption back to Tender. RefreshList then reloads the lines from the shared service.
        /// </summary>
        public void ResetMode()
        {
            Services.PointOfSale.SelectedMode = "";
            PageTitle = "Point Of Sale";
            ShowDepositBtn = false;
            Services.PointOfSale.ShowDepositBtn = false;
            ShowTotal = true;
            TenderButtonText = "Tender";
            Total = 0;
            Subtotal = 0;
            Taxtotal = 0;
            IOC.Services.PointOfSale.ResetForm = false;
            RefreshList();
        }

        /// <summary>
        /// Submits the sale. Request lines are rebuilt from POSItems as in GetDiscountedItem and
        /// shared, then the request is built for the selected mode. The mode check is an exact
        /// string match: null, empty or any other text falls through to INVOICE. Deposit is sent
        /// for ORDER, APPROVAL and INVOICE only, and TenderType is null except for LOANER, which
        /// sends an empty string.
        /// </summary>
        public void FinalizeTrans()
        {
            SubmitPOSTransaction posTransactions = new SubmitPOSTransaction();

            // A new list each time, so the list an earlier call left in Services.PointOfSale is
            // not changed by this rebuild.
            ItemsWithDiscount = new List<ScanItemWithDiscount>();

            foreach (var item in POSItems)
            {
                ScanItemWithDiscount scanItem = new ScanItemWithDiscount();

                if (item.ExceptionInfo != null)
                {
                    scanItem.Sku = null;
                    scanItem.Description = null;
                }
                else
                {
                    scanItem.Sku = item.Sku;
                    scanItem.Description = item.Description;
                }

                scanItem.ExceptionInfo = item.ExceptionInfo;
                scanItem.SkuPk = item.SkuPk;
                scanItem.Serial = item.Serial;
                scanItem.SasPk = item.SasPk;
                scanItem.Discount = item.Discount;
                scanItem.Quantity = item.ScanQuantity;
                scanItem.NicsCat = item.NicsCat;
                scanItem.NicsSub = item.NicsSub;
                scanItem.PriceOverride = item.PriceOverride;

                ItemsWithDiscount.Add(scanItem);
            }

            Services.PointOfSale.ItemsWithDiscount = new List<ScanItemWithDiscount>();
            Services.PointOfSale.ItemsWithDiscount = ItemsWithDiscount;
            if (Services.PointOfSale.SelectedMode == "Proposal") //Proposal
            {
                // Acct may be null for a cash sale, but a selected location and tax authority are
                // needed in every mode, since their Id is read directly.
                posTransactions = new SubmitPOSTransaction()
                {
                    Acct = Services.PointOfSale.Customer?.Acct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority.Id,
                    Items = ItemsWithDiscount,
                    TenderType = null,
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false,
                    TransactionMode = "PROPOSAL",
                    PONumber = Services.PointOfSale.PoNumber,
                    Notes = Services.PointOfSale.Notes
                };
            }
            else if (Services.PointOfSale.SelectedMode == "Order") //Order
            {
                posTransactions = new SubmitPOSTransaction()
                {
                    Acct = Services.PointOfSale.Customer?.Acct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority.Id,
                    Items = ItemsWithDiscount,
                    TenderType = null,
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false,
                    TransactionMode = "ORDER",
                    PONumber = Services.PointOfSale.PoNumber,
                    Deposit = Services.PointOfSale.Deposit,
                    Notes = Services.PointOfSale.Notes
                };
            }
            else if (Services.PointOfSale.SelectedMode == "Approval") //Approval
            {
                posTransactions = new SubmitPOSTransaction()
                {
                    Acct = Services.PointOfSale.Customer?.Acct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority.Id,
                    Items = ItemsWithDiscount,
                    TenderType = null,
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false,
                    TransactionMode = "APPROVAL",
                    PONumber = Services.PointOfSale.PoNumber,
                    Deposit = Services.PointOfSale.Deposit,
                    Notes = Services.PointOfSale.Notes
                };
            }
            else if (Services.PointOfSale.SelectedMode == "Loaner") //Loaner
            {
                posTransactions = new SubmitPOSTransaction()
                {
                    Acct = Services.PointOfSale.Customer?.Acct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority.Id,
                    Items = ItemsWithDiscount,
                    TenderType = string.Empty,
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false,
                    TransactionMode = "LOANER",
                    PONumber = Services.PointOfSale.PoNumber,
                    Notes = Services.PointOfSale.Notes
                };
            }
            else //Invoice
            {
                posTransactions = new SubmitPOSTransaction()
                {
                    Acct = Services.PointOfSale.Customer?.Acct,
                    LocId = Services.PointOfSale.SelectedLocation.Id,
                    TaxId = Services.PointOfSale.SelectedTaxAuthority.Id,
                    Items = ItemsWithDiscount,
                    TenderType = null,
                    CardToken = null,
                    TokenPk = null,
                    SaveCard = false,
                    TransactionMode = "INVOICE",
                    PONumber = Services.PointOfSale.PoNumber,
                    Deposit = Services.PointOfSale.Deposit,
                    Notes = Services.PointOfSale.Notes
                };
            }

            // The reply handler first keeps the finalize button disabled, then takes one of four
            // outcomes: success, line errors, a raw status without usable error items, or no
            // reply; each outcome ends by re-enabling it.
            Services.MobileRestClient.SubmitPOSTransaction(posTransactions,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        EnableFinalize = false;
                        ProcessingTransaction = true;
                        // Success means ErrorItems is present and empty; a reply whose ErrorItems
                        // is null does not count as success and falls to the later branches.
                        if (response != null && response.ErrorItems != null && response.ErrorItems.Count <= 0)
                        {
                            Services.PointOfSale.Total = 0;
                            Services.PointOfSale.SubTotal = 0;
                            Services.PointOfSale.TaxTotal = 0;
                            Services.PointOfSale.POSItems = null;
                            Services.PointOfSale.ItemsWithDiscount = null;
                            Services.PointOfSale.Notes = "";
                            Services.PointOfSale.PoNumber = "";
                            // The chained assignment zeroes both the local Deposit property and
                            // the shared one.
                            Services.PointOfSale.Deposit = Deposit = 0;
                            // The page's own list goes too, so leaving for the receipt does not
                            // hand the sold lines back to the sale.
                            RefreshList();

                            // Print is given the customer account before Customer is cleared on
                            // the next line, so the order of these two lines matters.
                            PrintUtils.Print(response.RefNumber, ContentPage, false, this, Services.PointOfSale.Customer?.Acct);
                            Services.PointOfSale.Customer = null;
                            CustomerName = "Cash Sale";
                            ShowSelectCustomer = true;
                            EnableFinalize = true;
                            ProcessingTransaction = false;
                        }
                        else if (response?.ErrorItems != null && response.ErrorItems.Count > 0)
                        {
                            // Only the first error item's message is shown.
                            await ContentPage.DisplayAlert("Charge Unsuccessful", response.ErrorItems[0].ErrorMessage, "OK");
                            EnableFinalize = true;
                            ProcessingTransaction = false;
                        }
                        else if (!Utils.IsEmpty(queue.RestResponse.StatusCode))
                        {
                            // Without usable error items, the raw response's status description is
                            // shown when it has a status code.
                            await ContentPage.DisplayAlert("Charge Unsuccessful", queue.RestResponse.StatusDescription, "OK");
                            EnableFinalize = true;
                            ProcessingTransaction = false;
                        }
                        else
                        {
                            await ContentPage.DisplayAlert("Null", "Null response from server.", "OK");
                            EnableFinalize = true;
                            ProcessingTransaction = false;
                        }
                    });
                });
            // The finalize button stays disabled while the submission is in flight; the callback
            // enables it again.
            EnableFinalize = false;
            ProcessingTransaction = true;
        }

        /// <summary>
        /// Reprices the sale with manual discounting, for example after a tax change. Unlike
        /// GetDiscountedItem it sends the shared LocationID rather than the selected location's Id,
        /// and sends the account whenever a customer is set. The reply's prices and discounts, zero
        /// included, are written into the existing lines by position, and the collection itself is
        /// not replaced.
        /// </summary>
        public void RecalcTax()
        {
            ItemsWithDiscount.Clear();

            foreach (var item in POSItems)
            {
                ScanItemWithDiscount scanItem = new ScanItemWithDiscount();

                scanItem.Sku = item.ExceptionInfo == null ? item.Sku : null;
                scanItem.ExceptionInfo = item.ExceptionInfo;
                scanItem.SkuPk = item.SkuPk;
                scanItem.Serial = item.Serial;
                scanItem.SasPk = item.SasPk;
                scanItem.Discount = item.Discount;
                scanItem.Quantity = item.ScanQuantity;
                scanItem.NicsCat = item.NicsCat;
                scanItem.NicsSub = item.NicsSub;
                scanItem.PriceOverride = item.PriceOverride;
                scanItem.Description = item.ExceptionInfo == null ? item.Description : null;

                ItemsWithDiscount.Add(scanItem);
            }


            // Acct and LocId are sent independently here; the constructors set LocationID from
            // GetLocationId, which gives 0 when the client location was not found. The selected
            // tax authority must be set.
            GetPOSTotals posTotals = new GetPOSTotals()
            {
                Acct = Services.PointOfSale?.Customer?.Acct,
                LocId = Services.PointOfSale?.LocationID,
                TaxId = Services.PointOfSale.SelectedTaxAuthority.Id,
                Items = ItemsWithDiscount,
                DiscountDetail = null,
                DiscountMode = "MANUAL"
            };

            Services.MobileRestClient.GetPOSTotals(posTotals,
                (queue, response) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // RecalcTotal is cleared on no reply, on an error message and on a reply
                        // with items; a reply with no error and no items leaves it set.
                        if (response == null)
                        {
                            Services.PointOfSale.RecalcTotal = false;
                            await ContentPage.DisplayAlert("Alert!", "No response from server.", "Ok");
                            return;
                        }

                        if (response.Status.ErrorMessage.IsNotEmpty())
                        {
                            Services.PointOfSale.RecalcTotal = false;
                            await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                            return;
                        }

                        if (response.Items != null)
                        {
                            Services.PointOfSale.RecalcTotal = false;
                            Total = response.Total;
                            Subtotal = response.SubTotal;
                            Taxtotal = response.TaxTotal;
                            Services.PointOfSale.Total = response.Total;
                            Services.PointOfSale.SubTotal = response.SubTotal;
                            Services.PointOfSale.TaxTotal = response.TaxTotal;
                            for (int i = 0; i < response.Items.Count; i++)
                            {
                                POSItems[i].Price = response.Items[i].Price;
                                POSItems[i].PriceEach = response.Items[i].PriceEach;
                                POSItems[i].Discount = response.Items[i].Discount;
                            }
                            // The shared service gets the same collection object, now holding the
                            // new prices.
                            Services.PointOfSale.POSItems = POSItems;
                        }
                    });
                });
        }
        #endregion
    }
}
