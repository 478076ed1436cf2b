/*
 * Edits one inventory record, identified by a key (_pk) and its kind (_pkType). The loaded server
 * detail becomes InventoryDetail, the baseline every Edit* property starts from. Load copies that
 * baseline into the editable fields, barcodes and locators, and SearchItem and GetItemDetails swap
 * in another record through the same Load. Auto-pricing takes two steps: the auto-price command
 * lists rules and pushes a picker, which leaves its choice in Services.EditInventory for
 * GetAutoPrice to apply. EditSave builds one EditInventory request holding the fields that differ
 * from the baseline, and on success folds the sent values back into the baseline so the next save
 * compares against them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Enums;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using EditInventory = ZendaDex.Core.AIMSiRestClient.RestRequestModels.EditInventory;
using InventoryAutoPrice = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryAutoPrice;
using InventoryDetail = ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetail;
using InventoryLookup = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup;
using LocatorListing = ZendaDex.Core.AIMSiRestClient.RestRequestModels.LocatorListing;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Edits one item: description, quantity and locator at this location, prices (by hand or from
    /// an auto-price rule) and barcodes. Update sends only what changed.
    /// </summary>
    public class EditInventoryItemViewModel : BaseViewModel, IBaseViewModel
    {
        /// <summary>
        /// Key of the record being edited; only Load sets it, from detail.inventorypk, and it is
        /// sent with every auto-price and edit request.
        /// </summary>
        long _pk;
        /// <summary>
        /// Kind of that key: "SAS" for a serial, "SKU" or "SAD" otherwise; "SAS" hides the
        /// all-locations switch and makes the title and the printed label carry the serial.
        /// </summary>
        string _pkType;

        #region [ CTOR ]
        public EditInventoryItemViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// Data is the server's InventoryDetail of the item, its inventorypk set to the key that
        /// EditInventory.SearchInventoryType names.
        /// </summary>
        public EditInventoryItemViewModel(IAppServices services, object data) : base(services)
        {
            // A data object that is not an InventoryDetail becomes null here, so Load returns at
            // once with nothing loaded and EditSave later does nothing.
            Load(data as InventoryDetail, Services.EditInventory.SearchInventoryType);
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            // Load fills these two collections, so they must exist before it runs; afterwards the
            // same instances are cleared and refilled rather than replaced.
            Barcodes = new ObservableCollection<string>();
            Locators = new ObservableCollection<string>();
        }
        #endregion

        #region [ Public Props ]
        public InventoryDetailModel InventoryDetail { get; private set; }

        public ObservableCollection<string> Barcodes { get; private set; }

        public ObservableCollection<string> Locators { get; private set; }

        string _TitleString;
        public string TitleString
        {
            get { return _TitleString; }
            set { OnPropertyChanged(ref _TitleString, value); }
        }

        string _UpdateButtonDesc = "Update";
        public string UpdateButtonDesc
        {
            get { return _UpdateButtonDesc; }
            set { OnPropertyChanged(ref _UpdateButtonDesc, value); }
        }

        bool _EnableBtn = true;
        /// <summary>
        /// Off while an update is on its way; the buttons and tabs wait for it.
        /// </summary>
        public bool EnableBtn
        {
            get { return _EnableBtn; }
            set
            {
                OnPropertyChanged(ref _EnableBtn, value);
                // EnablePages and BackgroundColor are computed from EnableBtn and raise no change
                // of their own, so they are announced here; false greys the page to LightGray.
                OnPropertyChanged(nameof(EnablePages));
                OnPropertyChanged(nameof(BackgroundColor));
            }
        }

        public bool EnablePages => EnableBtn;

        public Color BackgroundColor => EnableBtn ? Color.SteelBlue : Color.LightGray;

        public bool EnableDescription => true;

        /// <summary>
        /// A serialized item's quantity follows its serials.
        /// </summary>
        public bool EnableQuantity => InventoryDetail?.InvType != "S";

        public bool EnableBarcodeInput => EnableBtn;

        /// <summary>
        /// Both the item's own AllowPriceChange flag and the user's ChangePrice right are needed;
        /// with no item loaded the flag comparison is false.
        /// </summary>
        public bool AllowPriceChanges => InventoryDetail?.AllowPriceChange == true && Services.AccessList.HasAccess(AccessControlListEnums.ChangePrice);

        /// <summary>
        /// Prices of a SKU may be set for every location at once; a serial has its own.
        /// </summary>
        public bool ShowAllLocationSwitch => AllowPriceChanges && _pkType != "SAS";

        /// <summary>
        /// Only UpdateAllLocationsSwitch sets this and EditSave reads it; it raises no property
        /// change.
        /// </summary>
        public bool UpdateAllLocations { get; private set; }

        string _EditDescription;
        public string EditDescription
        {
            get { return _EditDescription; }
            set { OnPropertyChanged(ref _EditDescription, value); }
        }

        /// <summary>
        /// Kept as text so EditSave can tell an untouched field by comparing it with Qty.ToString()
        /// before any parsing.
        /// </summary>
        string _EditQuantity;
        public string EditQuantity
        {
            get { return _EditQuantity; }
            set { OnPropertyChanged(ref _EditQuantity, value); }
        }

        string _EditLocator;
        public string EditLocator
        {
            get { return _EditLocator; }
            set { OnPropertyChanged(ref _EditLocator, value); }
        }

        double _EditRetailPrice;
        public double EditRetailPrice
        {
            get { return _EditRetailPrice; }
            set { OnPropertyChanged(ref _EditRetailPrice, value); }
        }

        double _EditOurPrice;
        public double EditOurPrice
        {
            get { return _EditOurPrice; }
            set { OnPropertyChanged(ref _EditOurPrice, value); }
        }

        double _EditMinPrice;
        public double EditMinPrice
        {
            get { return _EditMinPrice; }
            set { OnPropertyChanged(ref _EditMinPrice, value); }
        }

        double _EditPriceA;
        public double EditPriceA
        {
            get { return _EditPriceA; }
            set { OnPropertyChanged(ref _EditPriceA, value); }
        }

        double _EditPriceB;
        public double EditPriceB
        {
            get { return _EditPriceB; }
            set { OnPropertyChanged(ref _EditPriceB, value); }
        }

        double _EditPriceC;
        public double EditPriceC
        {
            get { return _EditPriceC; }
            set { OnPropertyChanged(ref _EditPriceC, value); }
        }
        #endregion

        #region [ Commands ]
        public ICommand OnEditSaveClick => new Command(EditSave);

        /// <summary>
        /// Lists the auto-price rules of the item; the pick comes back through
        /// EditInventory.SelectedAutoPriceRecord and GetAutoPrice.
        /// </summary>
        public ICommand OnAutoPriceClick => new Command(() =>
        {
            IsLoading = true;
            // This first call carries no AutoPriceId and its AutoPriceRecords are listed for
            // picking; GetAutoPrice repeats the call with the chosen Id to get the prices.
            Services.MobileRestClient.InventoryAutoPrice(new InventoryAutoPrice { Pk = _pk, PkType = _pkType }, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // Goes on only when a Status came back without an error: a missing response or
                    // Status makes the chain null, and null != false is true, so it counts as
                    // failure.
                    if (response?.Status?.ErrorMessage.IsNotEmpty() != false)
                    {
                        await ContentPage.DisplayAlert("Alert!", response?.Status?.ErrorMessage ?? "No response from server", "Ok");
                        return;
                    }
                    // A null record list is pushed as an empty one, so the picker always receives
                    // a list.
                    Services.Navigation.Push<SelectAutoPriceRecordViewModel>(new { AutoPriceRecords = (response.AutoPriceRecords ?? new List<AutoPriceRecord>()).ToList() });
                });
            });
        });
        #endregion

        #region [ Public Methods ]
        /// <summary>
        /// Fills the prices from the auto-price rule picked.
        /// </summary>
        public void GetAutoPrice()
        {
            // The pick is read and then cleared, so returning to this page applies it once; a
            // picker left without a choice leaves null and nothing happens.
            var record = Services.EditInventory.SelectedAutoPriceRecord;
            Services.EditInventory.SelectedAutoPriceRecord = null;
            if (record == null)
            {
                return;
            }
            IsLoading = true;
            Services.MobileRestClient.InventoryAutoPrice(new InventoryAutoPrice { Pk = _pk, PkType = _pkType, AutoPriceId = record.Id }, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response?.Status?.ErrorMessage.IsNotEmpty() != false)
                    {
                        await ContentPage.DisplayAlert("Alert!", response?.Status?.ErrorMessage ?? "No response from server", "Ok");
                        return;
                    }
                    // Each price keeps its current value when the response has none; the retail
                    // price is not touched by an auto-price rule.
                    EditOurPrice = (double?)response.OurPrice ?? EditOurPrice;
                    EditMinPrice = (double?)response.MinimumPrice ?? EditMinPrice;
                    EditPriceA = (double?)response.PriceA ?? EditPriceA;
                    EditPriceB = (double?)response.PriceB ?? EditPriceB;
                    EditPriceC = (double?)response.PriceC ?? EditPriceC;
                });
            });
        }

        /// <summary>
        /// Looks up a scanned or typed code and edits that item instead; with several matches the
        /// user picks one.
        /// </summary>
        public void SearchItem(string code)
        {
            IsLoading = true;
            Services.MobileRestClient.InventoryLookup(new InventoryLookup { Item = code }, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response?.Results == null || !response.Results.Any())
                    {
                        await ContentPage.DisplayAlert("Warning!", "Inventory Item Not Found.", "OK");
                        return;
                    }
                    var item = response.Results.First();
                    if (response.Results.Count > 1)
                    {
                        // Labels read "SKU Serial - Description"; one pass of Replace turns double
                        // spaces into single ones, so an empty serial gives "ABC - Drum" rather
                        // than "ABC  - Drum".
                        var names = response.Results.Select(o => $"{o.Sku} {o.Serial} - {o.Description}".Replace("  ", " ")).ToList();
                        var picked = await ContentPage.DisplayActionSheet("Select an item", "Cancel", null, names.ToArray());
                        // Cancel or dismissing the sheet returns text that is not in the list, so
                        // nothing changes; identical labels map through IndexOf to the first of
                        // them.
                        if (!names.Contains(picked))
                        {
                            return;
                        }
                        item = response.Results[names.IndexOf(picked)];
                    }
                    GetItemDetails(item);
                });
            });
        }

        public void AddBarcode(string code)
        {
            code = code?.Trim();
            // Codes are trimmed, and empty ones and ones already listed (compared with IsEqual)
            // are ignored, so the list holds no duplicates.
            if (code.IsEmpty() || Barcodes.Any(o => o.IsEqual(code)))
            {
                return;
            }
            Barcodes.Add(code);
        }

        public void DeleteBarcode(string code)
        {
            // Removes the first exact match; a code not in the list is ignored.
            Barcodes.Remove(code);
        }

        /// <summary>
        /// Shows the barcodes of the item as loaded.
        /// </summary>
        public void GetBarcodes()
        {
            // Resets the list to the loaded baseline, dropping unsaved additions and deletions.
            Barcodes.Clear();
            foreach (var code in InventoryDetail?.Barcodes ?? new List<string>())
            {
                Barcodes.Add(code);
            }
        }

        /// <summary>
        /// Prints a label of the item (of the serial when a serial is edited).
        /// </summary>
        public void PrintBarcodes()
        {
            // Only a serial record ("SAS") prints its first serial; other kinds print the SKU
            // alone, as a single label.
            var serial = _pkType == "SAS" ? InventoryDetail?.Serials?.FirstOrDefault() : null;
            PrintUtils.PrintBarcode(new List<ScanItem>
            {
                new ScanItem
                {
                    Sku = InventoryDetail?.VariantDetail?.Sku,
                    SkuPk = InventoryDetail?.SkuPk,
                    Serial = serial?.Serial,
                    SasPk = serial?.SasPk,
                    Quantity = 1
                }
            }, ContentPage);
        }

        public void UpdateAllLocationsSwitch(bool value)
        {
            UpdateAllLocations = value;
        }
        #endregion

        #region [ Private Methods ]
        /// <summary>
        /// Shows an item and its values, ready to edit.
        /// </summary>
        void Load(InventoryDetail detail, string pkType)
        {
            if (detail == null)
            {
                return;
            }
            _pk = detail.inventorypk;
            _pkType = pkType.IsEmpty() ? "SAD" : pkType;
            // SearchInventoryItem, the text last searched, goes along with the detail; null
            // becomes an empty string.
            InventoryDetail = InventoryDetailModel.Create(detail, Services.EditInventory.SearchInventoryItem ?? "");
            var serial = _pkType == "SAS" ? InventoryDetail.Serials?.FirstOrDefault()?.Serial : null;
            // Example: SKU "GTR-100" with serial "S55" gives the title "GTR-100 (S55)"; without a
            // serial the title is the SKU alone, or Model when there is no variant detail.
            TitleString = serial.IsEmpty() ? InventoryDetail.VariantDetail?.Sku ?? InventoryDetail.Model : $"{InventoryDetail.VariantDetail?.Sku} ({serial})";

            // These copies are what the user edits; InventoryDetail stays as loaded so EditSave
            // can compare against it.
            EditDescription = InventoryDetail.Description;
            EditQuantity = InventoryDetail.Qty.ToString();
            EditLocator = InventoryDetail.Locator;
            EditRetailPrice = InventoryDetail.RetailPrice;
            EditOurPrice = InventoryDetail.OurPrice;
            EditMinPrice = InventoryDetail.MinPrice;
            EditPriceA = InventoryDetail.PriceA;
            EditPriceB = InventoryDetail.PriceB;
            EditPriceC = InventoryDetail.PriceC;
            GetBarcodes();
            // Locators arrive through a callback, possibly after Load has returned.
            GetLocators();
            OnPropertyChanged();
        }

        void GetLocators()
        {
            // Asks for the locators of the item's location; IsLoading is not set, so the page
            // stays usable while they arrive.
            Services.MobileRestClient.LocatorListing(new LocatorListing { StLoc = InventoryDetail?.Loc }, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Locators.Clear();
                    // A failed or empty answer leaves the list empty.
                    foreach (var locator in response?.LocatorListing ?? new List<LocatorInfo>())
                    {
                        Locators.Add(locator.Locator);
                    }
                });
            });
        }

        void GetItemDetails(InventoryLookupObj item)
        {
            // Example: a result with SasPk 42 is a serial, key 42 of kind "SAS"; with no SasPk,
            // InventoryType "A" or "S" gives its SkuPk as "SKU", and any other type uses SadPk as
            // "SAD".
            var pkType = item.SasPk.HasValue ? "SAS" : item.InventoryType == "A" || item.InventoryType == "S" ? "SKU" : "SAD";
            var pk = pkType == "SAS" ? item.SasPk.Value : pkType == "SKU" ? item.SkuPk : item.SadPk;
            IsLoading = true;
            // Serial info is requested so that a "SAS" record has Serials for the title and the
            // label.
            Services.MobileRestClient.InventoryDetail(new AIMSiRestClient.RestRequestModels.InventoryDetail { Pk = pk, PkType = pkType, IncludeSerialInfo = true }, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response?.Status?.ErrorMessage.IsNotEmpty() != false)
                    {
                        await ContentPage.DisplayAlert("Warning!", "Inventory Item Not Found.", "OK");
                        return;
                    }
                    // Load takes the key from inventorypk, so the key just requested is written
                    // there first.
                    response.inventorypk = pk;
                    // Key and kind are also kept in Services.EditInventory, where the data
                    // constructor reads SearchInventoryType from.
                    Services.EditInventory.SearchInventoryPk = pk;
                    Services.EditInventory.SearchInventoryType = pkType;
                    Load(response, pkType);
                });
            });
        }

        /// <summary>
        /// Sends the values that differ from the item as loaded.
        /// </summary>
        async void EditSave()
        {
            // With nothing loaded there is no baseline to compare against, so nothing is sent.
            if (InventoryDetail == null)
            {
                return;
            }
            double? quantity = null;
            // Quantity goes only when it is editable and its text differs from the loaded one; for
            // example, Qty 5 with "5.0" typed differs as text, parses to 5, and 5 is sent.
            if (EnableQuantity && EditQuantity != InventoryDetail.Qty.ToString())
            {
                // Text that is not a number or is below zero, such as "-1", stops the save with an
                // alert; zero is accepted.
                if (!double.TryParse(EditQuantity, out var qty) || qty < 0)
                {
                    await ContentPage.DisplayAlert("Alert!", "Please enter a valid quantity.", "Ok");
                    return;
                }
                quantity = qty;
            }
            // Null fields carry no change, and Changed returns null for unchanged values; barcodes
            // count as changed when content or order differs, since SequenceEqual compares
            // position by position, and then the whole list is sent.
            var request = new EditInventory
            {
                Pk = _pk,
                PkType = _pkType,
                Description = Changed(EditDescription, InventoryDetail.Description),
                Quantity = quantity,
                Locator = Changed(EditLocator, InventoryDetail.Locator),
                Barcodes = Barcodes.SequenceEqual(InventoryDetail.Barcodes ?? new List<string>()) ? null : Barcodes.ToList(),
                UpdateAllLocations = UpdateAllLocations
            };
            // For every location all prices go, so that each location gets these.
            if (AllowPriceChanges)
            {
                // With the switch off, each price goes only when changed, so unchanged prices stay
                // null.
                request.Retail = UpdateAllLocations ? EditRetailPrice : Changed(EditRetailPrice, InventoryDetail.RetailPrice);
                request.OurPrice = UpdateAllLocations ? EditOurPrice : Changed(EditOurPrice, InventoryDetail.OurPrice);
                request.MinPrice = UpdateAllLocations ? EditMinPrice : Changed(EditMinPrice, InventoryDetail.MinPrice);
                request.PriceA = UpdateAllLocations ? EditPriceA : Changed(EditPriceA, InventoryDetail.PriceA);
                request.PriceB = UpdateAllLocations ? EditPriceB : Changed(EditPriceB, InventoryDetail.PriceB);
                request.PriceC = UpdateAllLocations ? EditPriceC : Changed(EditPriceC, InventoryDetail.PriceC);
            }

            // Disabling before the call keeps a second tap from sending again and holds the tabs;
            // both are restored before the result is checked, on success or failure.
            EnableBtn = false;
            UpdateButtonDesc = "Updating...";
            Services.MobileRestClient.EditInventory(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    EnableBtn = true;
                    UpdateButtonDesc = "Update";
                    if (response?.Status?.ErrorMessage.IsNotEmpty() != false)
                    {
                        await ContentPage.DisplayAlert("Alert!", response?.Status?.ErrorMessage ?? "No response from server", "Ok");
                        return;
                    }
                    // On success the baseline takes the sent values so the next save compares
                    // against them; an unsent quantity keeps the loaded Qty.
                    InventoryDetail.FieldsChanges(EditRetailPrice, EditOurPrice, EditMinPrice, EditPriceA, EditPriceB, EditPriceC, EditDescription, EditLocator, quantity ?? InventoryDetail.Qty);
                    // A copy is stored, so later edits to Barcodes leave the baseline as it is.
                    InventoryDetail.Barcodes = Barcodes.ToList();
                    await ContentPage.DisplayAlert("Success!", "Inventory Item Updated.", "Ok");
                });
            });
        }

        static string Changed(string value, string loaded)
        {
            // Null and empty count as equal; a real change returns the new text, and null against
            // a loaded "Blue" returns "", so it is sent as empty text.
            return (value ?? "") == (loaded ?? "") ? null : value ?? "";
        }

        static double? Changed(double value, double loaded)
        {
            // Differences under half a cent are ignored: 9.99 against 9.994 differs by 0.004 and
            // returns null, while 10.00 against 9.99 differs by about 0.01 and returns 10.00.
            return System.Math.Abs(value - loaded) < 0.005 ? (double?)null : value;
        }
        #endregion
    }
}
