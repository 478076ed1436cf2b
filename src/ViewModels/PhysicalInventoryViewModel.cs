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
using GetLocations = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetLocations;
using PhysicalSpotCheck = ZendaDex.Core.AIMSiRestClient.RestRequestModels.PhysicalSpotCheck;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A physical inventory count at one location: the scanned records with their counts, the
    /// prompt-for-quantity switch and the choice for codes that are not in inventory. The records
    /// are the same collection as Services.PhysicalInventory.InventoryRecords, so the scanner and
    /// item pages work on the same count. Submitting sends them as a PhysicalSpotCheck batch.
    /// </summary>
    public class PhysicalInventoryViewModel : BaseViewModel, IBaseViewModel
    {
        /// <summary>
        /// The exception choices: a code that is not in inventory is either left out or counted as
        /// an exception, which the server then reports back as an error item.
        /// </summary>
        public const string DoNotAddOption = "Do Not Add";
        public const string AddAsExceptionOption = "Add As Exception";

        #region [ Public Props ]
        public ToolbarItem OptionsButton;

        ObservableCollection<InventoryLookupModel> _InventoryRecords;
        public ObservableCollection<InventoryLookupModel> InventoryRecords
        {
            get => _InventoryRecords;
            set => OnPropertyChanged(_InventoryRecords = value);
        }

        bool _IsVisible;
        /// <summary>
        /// Shown while a lookup or the submission is running.
        /// </summary>
        public bool IsVisible
        {
            get => _IsVisible;
            set => OnPropertyChanged(_IsVisible = value);
        }

        bool _PromptForQty;
        /// <summary>
        /// When on, each scan asks how many were counted instead of counting one.
        /// </summary>
        public bool PromptForQty
        {
            get => _PromptForQty;
            set => OnPropertyChanged(_PromptForQty = value);
        }

        string _SelectedLocation;
        /// <summary>
        /// The counted location's description, or a prompt to choose one.
        /// </summary>
        public string SelectedLocation
        {
            get => _SelectedLocation;
            set => OnPropertyChanged(_SelectedLocation = value);
        }

        public List<string> ItemNotFoundOptions { get; set; }

        string _SelectedItemNotFoundOption;
        public string SelectedItemNotFoundOption
        {
            get => _SelectedItemNotFoundOption;
            set => OnPropertyChanged(_SelectedItemNotFoundOption = value);
        }

        bool _ShowIncrementDecrementButtons;
        public bool ShowIncrementDecrementButtons
        {
            get => _ShowIncrementDecrementButtons;
            set => OnPropertyChanged(_ShowIncrementDecrementButtons = value);
        }

        /// <summary>
        /// Users with the PhysicalInventoryForceLocation right must choose the location
        /// themselves; it is not taken from their own location.
        /// </summary>
        public bool ForceLoc { get; set; }
        #endregion

        #region [ CTOR ]
        public PhysicalInventoryViewModel(IAppServices services) : base(services)
        {
            if (Services.PhysicalInventory.InventoryRecords == null)
            {
                Services.PhysicalInventory.InventoryRecords = new ObservableCollection<InventoryLookupModel>();
            }
            InventoryRecords = Services.PhysicalInventory.InventoryRecords;
            PromptForQty = Services.PhysicalInventory.PromptForQty ?? Services.Cache.PhysicalPromptForQty;
            ForceLoc = Services.AccessList.HasAccess(AccessControlListEnums.PhysicalInventoryForceLocation);
            ItemNotFoundOptions = new List<string> { DoNotAddOption, AddAsExceptionOption };
            SelectedItemNotFoundOption = Services.PhysicalInventory.ExceptionChoice.IsNotEmpty()
                ? Services.PhysicalInventory.ExceptionChoice
                : AddAsExceptionOption;
            SelectedLocation = Services.PhysicalInventory.SelectedLocation?.Desc ?? "Please Select Location";
        }

        public PhysicalInventoryViewModel() : this(IOC.Services)
        {
        }
        #endregion

        #region [ Commands ]
        public ICommand OnOptionsClicked => new Command(OptionsClicked);

        async void OptionsClicked()
        {
            string action = await ContentPage.DisplayActionSheet("More Options", "Cancel", null, "Change Location", "Search Inventory", "Clear Items");

            switch (action)
            {
                case "Change Location":
                    Services.Navigation.Push<ChangePhysicalInventoryLocationViewModel>();
                    break;
                case "Search Inventory":
                    // The item picked there comes back through SearchInventoryItem and is counted
                    // when this page appears again.
                    Services.Navigation.Push<SearchInventoryAdvancedSearchViewModel>(new { FromSearchInventory = false, TakeToStr = "Physical Inventory" });
                    break;
                case "Clear Items":
                    if (await ContentPage.DisplayAlert("Clear Items", "Are you sure you want to clear the scanned items?", "Yes", "No"))
                    {
                        InventoryRecords.Clear();
                    }
                    break;
            }
        }
        #endregion

        #region [ Location ]
        /// <summary>
        /// Loads the locations for the location page. With no location chosen yet, users who must
        /// choose are sent to that page; the others get their own location.
        /// </summary>
        public void GetLocations()
        {
            IsVisible = true;
            Services.MobileRestClient.GetLocations(new GetLocations(), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsVisible = false;
                    if (response?.Locations == null)
                    {
                        return;
                    }

                    Services.PhysicalInventory.Locations = response.Locations;
                    if (Services.PhysicalInventory.SelectedLocation == null)
                    {
                        if (ForceLoc)
                        {
                            Services.Navigation.Push<ChangePhysicalInventoryLocationViewModel>();
                        }
                        else
                        {
                            GetLocationInfo();
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Chooses the location last used for a count, or else the device's own location, and
        /// returns it; null when neither is among the locations.
        /// </summary>
        public LocationInfo GetLocationInfo()
        {
            string name = Services.Cache.PhysicalInventoryLoc.IsNotEmpty() ? Services.Cache.PhysicalInventoryLoc : Services.Cache.ClientLocation;
            List<LocationInfo> locations = Services.PhysicalInventory.Locations;
            LocationInfo location = locations?.FirstOrDefault(o => o.Desc == name);

            if (location != null)
            {
                Services.PhysicalInventory.SelectedLocation = location;
                Services.PhysicalInventory.SelectedLocationIndex = locations.IndexOf(location);
                SelectedLocation = location.Desc;
            }

            return location;
        }
        #endregion

        #region [ Scanning ]
        /// <summary>
        /// Looks a scanned or typed code up at the chosen location and counts it. An item searched
        /// for on another page is handed over in SearchInventoryItem, which is used up here.
        /// </summary>
        public async void GetScannedItem(string scannedItem)
        {
            Services.PhysicalInventory.SearchInventoryItem = "";
            if (scannedItem.IsEmpty())
            {
                return;
            }

            LocationInfo location = Services.PhysicalInventory.SelectedLocation;
            if (location == null)
            {
                await ContentPage.DisplayAlert("No Location", "Please select a location before scanning.", "OK");
                return;
            }

            IsVisible = true;
            await InventoryLookupUtils.GetInventoryLookup(scannedItem, location.ShortDesc, ContentPage, async (model) =>
            {
                IsVisible = false;

                // A dismissed choice sheet hands back an empty model: nothing was chosen.
                if (model != null && model.Sku == null && model.Serial == null)
                {
                    return;
                }

                if (model == null)
                {
                    if (SelectedItemNotFoundOption != AddAsExceptionOption ||
                        !await ContentPage.DisplayAlert("Item Not Found", $"Count {scannedItem} as an exception?", "Yes", "No"))
                    {
                        return;
                    }

                    model = new InventoryLookupModel
                    {
                        Sku = scannedItem,
                        Description = "Not in inventory",
                        ResultType = "Exception",
                        InventoryType = "",
                        ScanQuantity = 1
                    };
                }

                int quantity = 1;
                if (PromptForQty && model.SasPk == null)
                {
                    string result = await ContentPage.DisplayPromptAsync("Quantity", $"How many of {model.SkuSerial}?", "OK", "Cancel", null, 3, Keyboard.Numeric, "1");
                    if (result == null)
                    {
                        return;
                    }
                    if (!int.TryParse(result, out quantity) || quantity <= 0)
                    {
                        await ContentPage.DisplayAlert("Alert!", "Please enter a quantity greater than zero.", "OK");
                        return;
                    }
                }

                if (await AddRecord(model, quantity))
                {
                    OnItemCounted();
                }
            });
            IsVisible = false;
        }

        /// <summary>
        /// A serial is counted once; another scan of a SKU adds to its line, which moves to the
        /// top of the list.
        /// </summary>
        async System.Threading.Tasks.Task<bool> AddRecord(InventoryLookupModel model, int quantity)
        {
            if (model.SasPk != null)
            {
                if (InventoryRecords.Any(o => o.SasPk == model.SasPk))
                {
                    await ContentPage.DisplayAlert("Alert!", "This serial number is already scanned.", "OK");
                    return false;
                }

                model.ScanQuantity = 1;
                InventoryRecords.Insert(0, model);
                return true;
            }

            InventoryLookupModel existing = InventoryRecords.FirstOrDefault(o => o.SasPk == null &&
                string.Equals(o.Sku, model.Sku, System.StringComparison.OrdinalIgnoreCase));
            if (existing != null)
            {
                // Taken out and put back so the list shows the new count.
                existing.ScanQuantity += quantity;
                InventoryRecords.Remove(existing);
                InventoryRecords.Insert(0, existing);
                return true;
            }

            model.ScanQuantity = quantity;
            InventoryRecords.Insert(0, model);
            return true;
        }

        /// <summary>
        /// Called after each counted scan.
        /// </summary>
        protected virtual void OnItemCounted()
        {
        }

        /// <summary>
        /// Shows the records as they stand in the service, e.g. after a count was changed or a
        /// line deleted on the item page.
        /// </summary>
        public void RefreshList()
        {
            var records = new ObservableCollection<InventoryLookupModel>(Services.PhysicalInventory.InventoryRecords ?? new ObservableCollection<InventoryLookupModel>());
            Services.PhysicalInventory.InventoryRecords = records;
            InventoryRecords = records;
        }
        #endregion

        #region [ Submit ]
        /// <summary>
        /// Sends the counted records as a spot check under the batch name. Returns true when the
        /// batch was sent: the caller then shows the error items page, which fills with the lines
        /// the server refuses when its answer arrives.
        /// </summary>
        public bool CheckScannedItems(string batch)
        {
            if (InventoryRecords == null || !InventoryRecords.Any())
            {
                return false;
            }

            LocationInfo location = Services.PhysicalInventory.SelectedLocation;
            if (location == null)
            {
                ContentPage.DisplayAlert("No Location", "Please select a location before submitting.", "OK");
                return false;
            }

            if (batch.IsEmpty())
            {
                ContentPage.DisplayAlert("Alert!", "Please enter a batch name.", "OK");
                return false;
            }

            PhysicalSpotCheck request = new PhysicalSpotCheck
            {
                LocationCode = location.ShortDesc,
                BatchName = batch,
                ExceptionChoice = SelectedItemNotFoundOption,
                Items = InventoryRecords.Select(o => new ScanItem
                {
                    Sku = o.Sku,
                    SkuPk = o.SkuPk == 0 ? (long?)null : o.SkuPk,
                    Serial = o.Serial,
                    SasPk = o.SasPk,
                    Quantity = o.ScanQuantity
                }).ToList()
            };

            if (Services.PhysicalInventory.ErrorItems == null)
            {
                Services.PhysicalInventory.ErrorItems = new ObservableCollection<PhysicalSpotCheckErrorItem>();
            }
            Services.PhysicalInventory.ErrorItems.Clear();
            IsVisible = true;

            Services.MobileRestClient.PhysicalSpotCheck(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsVisible = false;
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from the server.", "OK");
                        return;
                    }

                    if (response.Status?.ErrorMessage.IsNotEmpty() == true)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    if (response.ErrorItems == null || response.ErrorItems.Count == 0)
                    {
                        await ContentPage.DisplayAlert("Spot Check", $"Batch {batch} was submitted with no errors.", "OK");
                        return;
                    }

                    foreach (PhysicalSpotCheckErrorItem item in response.ErrorItems)
                    {
                        Services.PhysicalInventory.ErrorItems.Add(item);
                    }
                });
            });

            return true;
        }
        #endregion
    }
}
