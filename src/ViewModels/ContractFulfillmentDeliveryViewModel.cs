/*
 * Backs the delivery step of a contract fulfillment page. It copies the contract held by the
 * shared ContractFulfillment service into bound properties, looks up an instrument serial and its
 * price levels, locks or unlocks the contract, and finally submits the delivery or starts an
 * invoice. InitlizeModel must run first: it fills the accessory list, resets the new and deleted
 * accessory lists, records the original accessories and starts the customer match that submit
 * later reads. Each server call goes through MobileRestClient with a callback, and most callbacks
 * switch to the main thread before they touch bound properties or show alerts. A serial lookup
 * feeds GetOurPrice through SerialItem, and SubmitButtonClicked sends SerialItem, the accessory
 * delivery flags and the service's accessory edit lists in one request.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using OnlineContractPOS = ZendaDex.Core.AIMSiRestClient.RestRequestModels.OnlineContractPOS;
using SearchCustomers = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchCustomers;
using InventoryLookup = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup;
using InventoryDetail = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryDetail;
using C2BToggleContractLock = ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BToggleContractLock;
using C2BSetContractSerial = ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BSetContractSerial;
using ContractPackingSlip = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractPackingSlip;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Most bound properties raise PropertyChanged from their setters so the view refreshes. State
    /// shared with other pages lives on Services.ContractFulfillment, not on this object.
    /// </summary>
    public class ContractFulfillmentDeliveryViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        public ToolbarItem OptionsButton;

        /// <summary>
        /// Holds only contract accessories of Type "A" or "M". It is filled with AddNoNotify, so
        /// code that adds items this way must call SendNotifications before a bound view sees them.
        /// </summary>
        public RangeObservableCollection<C2BAccessory> Accessories { get; set; }
        public UnfinishedContract CurrentContract { get; set; }
        public String Serial { get; set; }
        /// <summary>
        /// A null value means no price is sent. SubmitButtonClicked turns 0 into null before it
        /// builds the request.
        /// </summary>
        public Decimal? CashPrice { get; set; }
        /// <summary>
        /// The inventory row picked by the last serial lookup that had exactly one match.
        /// GetOurPrice reads its SasPk, and submit sends that key, or null when no row is set.
        /// </summary>
        public InventoryLookupObj SerialItem { get; set; }
        /// <summary>
        /// Starts at -1 so the first ItemFunc call yields index 0.
        /// </summary>
        public int mRecordIndex = -1;
        /// <summary>
        /// Each call builds a cell for the next accessory, cycling through Accessories by means of
        /// mRecordIndex.
        /// </summary>
        public Func<C2BAccessoriesCell> ItemFunc;
        /// <summary>
        /// Rebuilt by GetOurPrice, with one row for each non-zero price level.
        /// </summary>
        public ObservableCollection<PricesObj> Prices { get; set; }
        public CustomerSearchRecord SelectedCustomer { get; set; }
        public string _matchCustomerText = "";
        public string _itemDesc = "";
        public double _ourPrice = 0;
        public string _ourPriceStr = "";
        public DateTime? _deliveryDate = null;
        public string _titleTxt = "";
        public Color _buttonColor = Color.SteelBlue;
        /// <summary>
        /// Defaults to false, so submit sends a delivery date only after something turns this on.
        /// </summary>
        private bool _delivDateEnabled = false;
        private bool _IsLoading = false;
        public string _lockStr = "";
        private string _searchStr = "";
        public double OurPrice { get { return _ourPrice; } set { _ourPrice = value; OnPropertyChanged(nameof(OurPrice)); } }
        public DateTime? DeliveryDate { get { return _deliveryDate; } set { _deliveryDate = value; OnPropertyChanged(nameof(DeliveryDate)); } }
        public bool DelivDateEnabled { get { return _delivDateEnabled; } set { _delivDateEnabled = value; OnPropertyChanged(nameof(DelivDateEnabled)); } }
        public string MatchCustomerText { get { return _matchCustomerText; } set { _matchCustomerText = value; OnPropertyChanged(nameof(MatchCustomerText)); } }
        public string ItemDesc { get { return _itemDesc; } set { _itemDesc = value; OnPropertyChanged(nameof(ItemDesc)); } }
        /// <summary>
        /// Setting this stores the text of OurPrice, not the assigned value. For example, with
        /// OurPrice at 12.5, any assignment leaves "12.5".
        /// </summary>
        public String OurPriceStr { get { return _ourPriceStr; } set { _ourPriceStr = OurPrice.ToString(); OnPropertyChanged(nameof(OurPriceStr)); } }
        public string TitleTxt { get { return _titleTxt; } set { _titleTxt = value; OnPropertyChanged(nameof(TitleTxt)); } }
        public Color ButtonColor { get { return _buttonColor; } set { _buttonColor = value; OnPropertyChanged(nameof(ButtonColor)); } }
        public string LockStr { get { return _lockStr; } set { _lockStr = value; OnPropertyChanged(nameof(LockStr)); } }
        public string SearchStr { get { return _searchStr; } set { _searchStr = value; OnPropertyChanged(nameof(SearchStr)); } }
        private string _instrumentDesc = "";
        public string InstrumentDesc { get { return _instrumentDesc; } set { _instrumentDesc = value; OnPropertyChanged(nameof(InstrumentDesc)); } }
        private string _grade = "";
        public string Grade { get { return _grade; } set { _grade = value; OnPropertyChanged(nameof(Grade)); } }
        /// <summary>
        /// Joins the instrument and grade with the grade in parentheses and no space. "Violin" and
        /// "B" give "Violin(B)", a grade alone gives "(B)", and two empty values give "".
        /// InstrumentDesc and Grade raise a change only under their own names, so nothing shown
        /// here tells a bound view that this text changed.
        /// </summary>
        public string InstrumentGradeDesc
        {
            get
            {
                var text = "";
                if (!InstrumentDesc.IsEmpty())
                {
                    text += InstrumentDesc;
                }
                if (!Grade.IsEmpty())
                {
                    text = $"{text}({Grade})";
                }
                return text;
            }
        }
        /// <summary>
        /// Backed by _IsLoading, which is separate from the IsLoading that the other methods set.
        /// GetPackingSlip sets both.
        /// </summary>
        public bool IsVisible { get { return _IsLoading; } set { _IsLoading = value; OnPropertyChanged(nameof(IsVisible)); } }
        public ContractFulfillmentDeliveryViewModel(IAppServices services) : base(services) { }
        /// <summary>
        /// The navigation data is accepted but not used. All setup happens in InitlizeModel.
        /// </summary>
        public ContractFulfillmentDeliveryViewModel(IAppServices services, object data) : base(services) { }

        public ICommand OnOptionsClicked
        {
            // Each read builds a new Command bound to OptionsClicked.
            get { return new Command(OptionsClicked); }
        }

        private async void OptionsClicked()
        {
            string[] buttons;
            // Invoice is offered only while the shared Invoiced flag is false. InitlizeModel
            // copies that flag from the contract's InvoiceCreated.
            if (!IOC.Services.ContractFulfillment.Invoiced)
            {
                 buttons= new string[] { "Add/Remove Accessories", "Invoice" };
            }
            else
            {
                buttons = new string[] { "Add/Remove Accessories" };
            }
            string action = await ContentPage.DisplayActionSheet("More Options", "Cancel", null, buttons);
            // The sheet returns the text of the chosen button, so each case label must match a
            // button string exactly. Cancel or a dismissed sheet matches no case and does nothing.
            switch (action)
            {
                case "Add/Remove Accessories":
                    Services.Navigation.Push<AddAccessoriesViewModel>();
                    break;
                case "Invoice":
                    GetPOSItems();
                    break;
            }
        }
        /// <summary>
        /// Asks the server for the contract's point-of-sale lines, passes them to the sale page
        /// through the shared service, and then opens that page. On success POSCustomerAcct is
        /// replaced. UnhandledItems and POSItems are written only when the response has entries, so
        /// an empty list leaves whatever the service already held.
        /// </summary>
        private void GetPOSItems()
        {
            var request = new OnlineContractPOS
            {
                WebRef = Services.ContractFulfillment.CurrentContract.Ref
            };
            Services.MobileRestClient.OnlineContractPOS(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Cleared before any check, so every path ends the busy state, including the
                    // error paths.
                    IsLoading = false;
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server.", "OK");
                        return;
                    }
                    if (!response.Status.ErrorMessage.IsEmpty())
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }
                    Services.ContractFulfillment.POSCustomerAcct = response.CustomerAcct;
                    if (response.UnhandledItems?.Any() == true)
                    {
                        Services.ContractFulfillment.UnhandledItems = response.UnhandledItems;
                    }
                    if (response.Items?.Any() == true)
                    {
                        Services.ContractFulfillment.POSItems = response.Items;
                    }
                    await ContentPage.Navigation.PushAsync(new PointOfSaleMainView(IOC.Services));
                });
            });
        }

        /// <summary>
        /// Resets page state and copies the shared contract into bound properties. The service's
        /// customer is cleared and is matched again by GetCustomer only when CustomerAcct is
        /// non-zero. Until that reply arrives the button reads "Match Customer".
        /// </summary>
        public override void InitlizeModel()
        {
            base.InitlizeModel();
            Accessories = new RangeObservableCollection<C2BAccessory>();
            Prices = new ObservableCollection<PricesObj>();
            SearchStr = "";
            Services.ContractFulfillment.Customer = null;
            MatchCustomerText = "Match Customer";
            SelectedCustomer = null;
            ButtonColor = Color.SteelBlue;
            // With three accessories, successive calls give indexes 0, 1, 2, 0, and so on.
            ItemFunc = () =>
            {
                mRecordIndex = mRecordIndex + 1 < Accessories.Count ? mRecordIndex + 1 : 0; // resets the index to 0 once it gets to the end
                return new C2BAccessoriesCell(Accessories[mRecordIndex], mRecordIndex);
            };
            // A non-empty LockedBy means someone holds the lock, so the button offers to unlock
            // and names the holder.
            if (!Services.ContractFulfillment.CurrentContract.LockedBy.IsEmpty())
            {
                LockStr = $"UNLOCK (Locked by {Services.ContractFulfillment.CurrentContract.LockedBy})";
            }
            else
            {
                LockStr = "LOCK";
            }
            if (Services.ContractFulfillment.CurrentContract.CustomerAcct != 0)
            {
                GetCustomer(Services.ContractFulfillment.CurrentContract.CustomerAcct);
            }

            InstrumentDesc = Services.ContractFulfillment.CurrentContract.Instrument;
            Grade = Services.ContractFulfillment.CurrentContract.InstrumentGrade;
            DeliveryDate = Services.ContractFulfillment.CurrentContract.DeliveryDate;    
            // No change events are raised for these adds. RefreshAccessories, by contrast, calls
            // SendNotifications after filling the list the same way.
            foreach (var item in Services.ContractFulfillment.CurrentContract.Accessories.Where(o => o.Type == "A" || o.Type == "M"))
            {
                Accessories.AddNoNotify(item);
            }
            // Sets the shared flag that decides whether OptionsClicked offers Invoice.
            IOC.Services.ContractFulfillment.Invoiced = Services.ContractFulfillment.CurrentContract.InvoiceCreated;

            // Fresh edit lists for this visit. SubmitButtonClicked sends them and empties them
            // again after a successful save.
            Services.ContractFulfillment.NewAccessories = new List<Accessory>();
            Services.ContractFulfillment.DeletedAccessories = new List<long>();

            // Keeps only type "A" accessories, unlike the shown list, which also includes "M".
            Services.ContractFulfillment.OrigAccessories = Services.ContractFulfillment.CurrentContract.Accessories.Where(o => o.Type == "A").ToList();
        }
        /// <summary>
        /// Looks up the customer by account number and puts the matched customer's name on the
        /// match button.
        /// </summary>
        public void GetCustomer(int customerAcct)
        {
            var request = new SearchCustomers
            {
                SearchString = customerAcct.ToString(),
                IncludeAdditionalDetails = true
            };
            Services.MobileRestClient.SearchCustomer(request, (queue, response) =>
            {

                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // Searches by account number as text, so the results can hold other accounts.
                    // Only an exact Acct match is taken. If none matches, no customer is selected
                    // and no name shows.
                    if (response?.Customers != null && response.Customers.Count > 0)
                    {
                        var customer = response.Customers.Where(o => o.Acct == customerAcct).FirstOrDefault();
                        SelectedCustomer = customer;
                        MatchCustomerText = SelectedCustomer?.Name;
                    }
                });
            });
        }
        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
        /// <summary>
        /// Looks up a typed serial across all locations and acts on how many results carry a SasPk.
        /// With none, it asks whether to note the miss on the contract. With one, that row becomes
        /// SerialItem and GetOurPrice runs. With more than one, SelectSerialSkuViewModel opens with
        /// the duplicates.
        /// </summary>
        public async void LoadSearchInventory(string searchString = null)
        {
            // The comparison uses the uppercased search text, so "ab12" is skipped when the
            // current serial is "AB12".
            if(Services.ContractFulfillment.CurrentSerial != null && Services.ContractFulfillment.CurrentSerial.Serial == searchString.ToUpper())
            {
                // Don't need to do the inventory lookup if it's the same string and we already know the item, just return instead
                return;
            }
            IsLoading = true;
            var searchText = searchString;
            var request = new InventoryLookup
            {
                Item = searchString,
                LocationCode = "ALL",
            };
            await Services.MobileRestClient.InventoryLookup(request, (queue, response) =>
            {
                IsLoading = true;
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // With no reply, the item fields are cleared so no stale price or description
                    // stays on screen.
                    if (response == null)
                    {
                        IsLoading = false;
                        ItemDesc = "";
                        OurPrice = 0;
                        SearchStr = "";
                        return;
                    }
                    if (response.Results == null && response.Status.ErrorMessage != null)
                    {
                        // Error code 21 clears the fields without any alert and also forgets
                        // CurrentSerial. Any other error message is shown to the user first.
                        if (response.Status.ErrorCode == "21")
                        {
                            IsLoading = false;
                            Services.ContractFulfillment.CurrentSerial = null;
                            OurPrice = 0;
                            ItemDesc = "";
                            SearchStr = "";
                            return;
                        }
                        else
                        {
                            IsLoading = false;
                            await Application.Current.MainPage.DisplayAlert("Alert", response.Status.ErrorMessage, "Ok");
                            OurPrice = 0;
                            ItemDesc = "";
                            SearchStr = "";
                            return;
                        }                        
                    }
                    if (response.Results == null)
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Alert", "No response from the server", "Ok");
                        OurPrice = 0;
                        ItemDesc = "";
                        SearchStr = "";
                        return;
                    }
                    // Only rows with a SasPk are counted, because GetOurPrice needs that key. Rows
                    // without one are dropped before counting.
                    var Searchresults = response.Results.Where(o => o.SasPk != null).ToList();
                    if(Searchresults.Count == 0)
                    {
                        IsLoading = false;
                        var newAccessory = await Application.Current.MainPage.DisplayAlert("Alert", "No matching serial number found. Do you want to add the search string to the notes?", "Yes", "No");
                        if (newAccessory)
                        {
                            // Appends with a leading space, for example " Serial not found: X123",
                            // to whatever notes the shared contract already holds.
                            Services.ContractFulfillment.CurrentContract.Notes += $" Serial not found: {searchString}";
                        }
                        OurPrice = 0;
                        ItemDesc = "";
                        SearchStr = "";
                    }
                    else if (Searchresults.Count == 1)
                    {
                        IsLoading = false;
                        SerialItem = Searchresults.FirstOrDefault();
                        Services.ContractFulfillment.CurrentSerial = SerialItem;

                        GetOurPrice();
                    }
                    else if(Searchresults.Count > 1)
                    {
                        IsLoading = false;
                        // The selection page receives the duplicates as the DuplicateSerials
                        // property of an anonymous object.
                        Services.Navigation.Push<SelectSerialSkuViewModel>(new { DuplicateSerials = Searchresults });
                    }
                    else
                    {
                        IsLoading = false;
                        await Application.Current.MainPage.DisplayAlert("Alert", "The item is not in the inventory.", "Ok");
                        OurPrice = 0;
                        ItemDesc = "";
                    }                    
                });
            });
        }
        /// <summary>
        /// Requires SerialItem with a SasPk set, which LoadSearchInventory ensures before calling.
        /// Loads inventory detail by that key and takes the price from the first variant, that
        /// variant's first location and that location's first serial.
        /// </summary>
        public async void GetOurPrice()
        {
            var request = new InventoryDetail
            {
                Pk = SerialItem.SasPk.Value,
                PkType = "SAS",
            };
            await Services.MobileRestClient.InventoryDetail(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", "No response from the server", "Ok");
                        return;
                    }
                    if (response.Status.ErrorMessage != null)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }
                    if (response?.VariantDetails != null)
                    {
                        // Relies on the reply holding at least one variant, one location and one
                        // serial, because these values are used without null checks.
                        var variants = response.VariantDetails.FirstOrDefault();
                        var locations = variants.LocationDetails.FirstOrDefault();
                        var serials = locations.Serials.FirstOrDefault();
                        OurPrice = serials.OurPrice;
                        ItemDesc = SerialItem.Description;
                        // Each non-zero price level gets one row, in the fixed order A, B, C,
                        // Retail, Min Price. The rows of an earlier lookup are cleared first.
                        Prices.Clear();
                        // For example, PriceA 100, PriceB 0 and Retail 120 give only the rows
                        // Price A and Retail.
                        if (serials.PriceA != 0.0)
                        {
                            var p = new PricesObj
                            {
                                Price = serials.PriceA,
                                Description = "Price A",
                            };
                            Prices.Add(p);
                        }
                        if (serials.PriceB != 0.0)
                        {
                            var p = new PricesObj
                            {
                                Price = serials.PriceB,
                                Description = "Price B",
                            };
                            Prices.Add(p);
                        }
                        if (serials.PriceC != 0.0)
                        {
                            var p = new PricesObj
                            {
                                Price = serials.PriceC,
                                Description = "Price C",
                            };
                            Prices.Add(p);
                        }
                        if (serials.Retail != 0.0)
                        {
                            var p = new PricesObj
                            {
                                Price = serials.Retail,
                                Description = "Retail",
                            };
                            Prices.Add(p);
                        }
                        if (serials.MinPrice != 0.0)
                        {
                            var p = new PricesObj
                            {
                                Price = serials.MinPrice,
                                Description = "Min Price",
                            };
                            Prices.Add(p);
                        }
                    }
                });
            });
        }
        /// <summary>
        /// Sends the given mode for the contract. Once the server accepts it, any value other than
        /// "UNLOCK" counts as locking and records the cached username as the holder. Local state
        /// and LockStr change only after a reply with no error message, so a failed toggle leaves
        /// the button text unchanged.
        /// </summary>
        public async void SetLockStatus(string lockStatus = "UNLOCK")
        {
            var statusLock = lockStatus;
            var request = new C2BToggleContractLock
            {
                Mode = lockStatus,
                WebRef = CurrentContract.Ref,
            };
            await Services.MobileRestClient.C2BToggleContractLock(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", "No response from the server", "Ok");
                        return;
                    }
                    if (response.Status.ErrorMessage != null)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }
                    // The service's contract keeps who holds the lock, as the page reads it on
                    // appearing again.
                    Services.ContractFulfillment.CurrentContract.LockedBy = lockStatus == "UNLOCK" ? null : Services.Cache.Username;
                    // LockStr shows the action now available: "LOCK" after an unlock, or an unlock
                    // prompt that names the holder after a lock.
                    if (lockStatus == "UNLOCK")
                    {
                        LockStr = $"LOCK";
                    }
                    else
                    {
                        LockStr = $"UNLOCK (Locked by {Services.ContractFulfillment.CurrentContract.LockedBy})";
                    }
                });
            });
        }
        /// <summary>
        /// Saves the whole delivery in one request. Without a serial the user must confirm before
        /// anything is sent. With a serial, only its SasPk goes to the server.
        /// </summary>
        public async void SubmitButtonClicked()
        {
            if (SerialItem == null)
            {
                var create = await ContentPage.DisplayAlert("Alert", "Are you sure you want to save without a serial number entered?", "Yes", "No");
                if (!create)
                {
                    return;
                }
            }
            // Each accessory in the shown list is sent as its id and its Delivered flag.
            var accs = new List<C2BSetContractSerial.DeliveredAccessory>();
            foreach (var item in Accessories)
            {
                var value = new C2BSetContractSerial.DeliveredAccessory
                {
                    id = item.Id, 
                    Delivered = item.Delivered
                };
                accs.Add(value);
            }

            // Stays null while the date is disabled, so a date that was picked but not enabled is
            // not sent.
            DateTime? delDate = null;
            if (DelivDateEnabled)
            {
                delDate = DeliveryDate; //required unless not enabled
            }
            // DeletedAccessoryIds and AddedAccessories below read the same shared lists straight
            // from the service.
            var deletedAccessories = Services.ContractFulfillment.DeletedAccessories;
            var newAccessories = Services.ContractFulfillment.NewAccessories;

            if (CashPrice == 0) // sending 0 produces an error, impossible to fix backend.
            {
                CashPrice = null;
            }            

            IsLoading = true;
            var request = new C2BSetContractSerial
            {
                DeliveredAccessories = accs,
                SerialPk = SerialItem?.SasPk,
                CashPrice = CashPrice,
                Notes = CurrentContract.Notes,
                Ref = CurrentContract.Ref,
                DeliveryDate = delDate,
                DeletedAccessoryIds = Services.ContractFulfillment.DeletedAccessories, //List<long>
                AddedAccessories = Services.ContractFulfillment.NewAccessories, //List<Accessory>
                CustomerAcct = SelectedCustomer?.Acct
            };
            await Services.MobileRestClient.C2BSetContractSerial(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response == null)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", "No response from the server", "Ok");
                        return;
                    }
                    if (response.Status.ErrorMessage != null)
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }
                    // reseting these so they don't keep causing problems into other requests.
                    Services.ContractFulfillment.NewAccessories = new List<Accessory>();
                    Services.ContractFulfillment.DeletedAccessories = new List<long>();
                    
                    await Application.Current.MainPage.DisplayAlert("Success!", "Contract submitted successfully.", "Ok");

                    // The page closes only after success. On an error the user stays on the page
                    // with their entries intact.
                    Services.Navigation.Pop();
                });
            });

        }

        /// <summary>
        /// Fetches the contract's packing slip and passes its PdfStream to OnFinish as the sender
        /// argument, with null event arguments. OnFinish is called only when the reply has no error
        /// message, and both busy flags are cleared on every path. Unlike the other callbacks, this
        /// one does not use BeginInvokeOnMainThread.
        /// </summary>
        public void GetPackingSlip(EventHandler OnFinish)
        {
            IsLoading = true;
            IsVisible = true;
            var request = new ContractPackingSlip
            {
                WebRef = CurrentContract.Ref
            };
            var lease = Services.MobileRestClient.ContractPackingSlip(request, (queue, response) =>
            {
                if (response == null)
                {
                    IsLoading = false;
                    IsVisible = false;
                    ContentPage.DisplayAlert("Alert!", "No response from server", "Ok");
                    return;
                }
                if (response.Status.ErrorMessage != null)
                {
                    IsLoading = false;
                    IsVisible = false;
                    ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                    return;
                }
                OnFinish(response?.PdfStream, null);
                IsLoading = false;
                IsVisible = false;
            });
        }
        /// <summary>
        /// Rebuilds the shown list from the shared contract with the same "A"/"M" filter that
        /// InitlizeModel uses. Items are added without notification, and SendNotifications is
        /// called once at the end so bound views learn of the new items.
        /// </summary>
        public void RefreshAccessories()
        {
            Accessories.Clear();
            foreach (var item in Services.ContractFulfillment.CurrentContract.Accessories.Where(o => o.Type == "A" || o.Type == "M"))
            {
                Accessories.AddNoNotify(item);
            }
            Accessories.SendNotifications();
        }
    }
}
