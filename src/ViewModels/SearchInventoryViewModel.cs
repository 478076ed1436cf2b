/*
 * Drives the inventory search screen: it builds paged search requests from the search text and
 * from the category, subcategory and manufacturer filters held in the shared search service. It
 * fills a grid collection and a pager from the reply and opens the detail view. When in-stock-only
 * is on, GetLocations comes first: it fetches locations and picks the one matching the cached
 * client location before searching. Otherwise the search runs directly. A search with exactly one
 * hit moves on to GetDetails, which flags whether the text matched a serial number and pushes the
 * detail view model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace ZendaDex.Core.ViewModels
{
    public class SearchInventoryViewModel : BaseViewModel, IBaseViewModel
    {
        #region Properties
        /// <summary>
        /// Both values come from the navigation parameter and are passed unchanged to the detail
        /// view in GetDetails.
        /// </summary>
        public bool FromSearchInventory { get; set; } = true;
        public string TakeToStr { get; set; } = "";
        public ObservableCollection<LocationInfo> Locations { get; set; }
        public LocationInfo CurLocation { get; set; }
        #endregion

        #region RangeObservableCollection
        public ToolbarItem OptionsButton;

        /// <summary>
        /// Inventory, like Locations, is created only in InitlizeModel. SearchDataPager is assigned
        /// from outside and must be set before a search returns records, because its page count is
        /// written then.
        /// </summary>
        public RangeObservableCollection<SearchInventoryRecordModel> Inventory { get; set; }
        public Syncfusion.SfDataGrid.XForms.DataPager.SfDataPager SearchDataPager { get; set; }
        #endregion

        public SearchInventoryViewModel(IAppServices services) : base(services) { }

        /// <summary>
        /// Holds the text of the latest search so that GetDetails can compare it against serial
        /// numbers.
        /// </summary>
        public string SearchString = "";

        #region Constructors
        public SearchInventoryViewModel(IAppServices services, object data) : base(services)
        {
            var parameter = data as dynamic;
            FromSearchInventory = parameter.FromSearchInventory;
            TakeToStr = parameter.TakeToStr;
        }
        #endregion
        #region Public Methods
        public override void InitlizeModel()
        {
            base.InitlizeModel();
            Inventory = new RangeObservableCollection<SearchInventoryRecordModel>();
            Locations = new ObservableCollection<LocationInfo>();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        /// <summary>
        /// Fetched locations are appended to the existing list, which is not cleared first.
        /// CurLocation stays null when no description equals the cached client location, and the
        /// search then runs without a location filter.
        /// </summary>
        public void GetLocations(string searchString = null, int startIndex = 0, int pageSize = 10)
        {
            if (Services.SearchInventory.InStockOnly) {
                IsLoading = true;
                Services.MobileRestClient.GetLocations(new AIMSiRestClient.RestRequestModels.GetLocations(), (queueLocations, response) =>
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        IsLoading = false;

                        if (response != null && response.Locations != null && response.Locations.Count > 0)
                        {
                            foreach (var location in response.Locations)
                            {
                                Locations.Add(location);
                            }

                            CurLocation = Locations.FirstOrDefault(o => o.Desc == Services.Cache.ClientLocation);

                        }

                        // The search runs even when the location request returns nothing, just
                        // without a location.
                        LoadSearchInventory(searchString, startIndex, pageSize);
                    });
                });
            } else {
                LoadSearchInventory(searchString, startIndex, pageSize);
            }
        }
        public void LoadSearchInventory(string searchString = null, int startIndex = 0, int pageSize = 10)
        {
            IsLoading = true;

            SearchString = searchString;
            AIMSiRestClient.RestRequestModels.SearchInventory inventoryToSearch;

            // With a chosen location, the search is limited to that location and to items with at
            // least one available unit. Otherwise only the text and the three filters apply.
            if (Services.SearchInventory.InStockOnly && CurLocation != null)
            {
                inventoryToSearch = new AIMSiRestClient.RestRequestModels.SearchInventory()
                {
                    SearchStr = SearchString,
                    StartOffset = startIndex,
                    RecordCount = pageSize,
                    Cat = Services.SearchInventory?.SelectedCat?.CategoryNumber,
                    Sub = Services.SearchInventory?.SelectedSub?.SubNumber,
                    Mfg = Services.SearchInventory?.SelectedMfg?.Manufacturer,
                    MinimumAvailableQuantity = 1,
                    LocFk = (int)CurLocation.Id,
                    IncludeIconImage = true
                };
            }
            else
            {
                inventoryToSearch = new AIMSiRestClient.RestRequestModels.SearchInventory()
                {
                    SearchStr = SearchString,
                    StartOffset = startIndex,
                    RecordCount = pageSize,
                    Cat = Services.SearchInventory?.SelectedCat?.CategoryNumber,
                    Sub = Services.SearchInventory?.SelectedSub?.SubNumber,
                    Mfg = Services.SearchInventory?.SelectedMfg?.Manufacturer,
                    IncludeIconImage = true
                };
            }

			Services.MobileRestClient.SearchInventory(inventoryToSearch, (queue, response) =>
			{
				Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
				{
                    IsLoading = false;                    

					// The grid is emptied before the reply is checked, so a null response leaves
					// it empty.
					Inventory.Clear();

					if (response != null && response.Records != null)
					{
            // An empty record list warns the user; a null response or a null list does not.
            if (response.Records.Count == 0)
            {
                await ContentPage.DisplayAlert("Warning!", "Item Not Found.", "OK");
            }
					}
					if (response != null && response.Records != null && response.Records.Count > 0)
					{
						foreach (var o in response.Records)
						{
                            var query = SearchInventoryRecordModel.Create(o);

							// Records are added quietly and then announced once by
							// SendNotifications after the loop.
							Inventory.AddNoNotify(query);
							Console.WriteLine(o.ToJson());
						}

						Inventory.SendNotifications();
                        // Pages are rounded up: 25 records at 10 per page give 2 full pages plus
                        // one more, so 3, while 20 records give exactly 2. pageSize must not be
                        // zero.
                        if ((int)response.TotalRecords % pageSize == 0)
                        {
                            SearchDataPager.PageCount = (int)response.TotalRecords / pageSize;
                        }
                        else
                        {
                            SearchDataPager.PageCount = ((int)response.TotalRecords / pageSize) + 1;
                        }
					}

                    // A single hit opens its details directly unless the rescan flag is set. The
                    // flag is cleared after every reply, so it suppresses only one automatic jump.
                    if (Inventory.Count == 1 && !Services.Global.InventoryDetailReScan)
                        GetDetails(Inventory[0].Pk);
                    Services.Global.InventoryDetailReScan = false;
                });
			});
		}

		public void GetDetails(long invPk)
		{
			IsLoading = true;

			var invDetail = new AIMSiRestClient.RestRequestModels.InventoryDetail()
			{
				Pk = invPk,
				IncludeSerialInfo = true
			};

			// Only the IsLoading reset is posted to the main thread; the rest of the callback runs
			// wherever the client invokes it.
			Task<AIMSiRestClient.RestResponseModels.InventoryDetail> rest = Services.MobileRestClient.InventoryDetail(invDetail, (queue, response) =>
			{
				bool isSerialScan = false;
                this.Services.LogCat.Print(response.GetJson());
				Xamarin.Forms.Device.BeginInvokeOnMainThread(() => IsLoading = false);
                response.inventorypk = invPk;
                // Only the first variant's locations are checked, and serials are searched only in
                // locations whose Location equals the cached client location.
                foreach (InventoryDetailByLocation location in response.VariantDetails[0].LocationDetails)
                {
                    if (location.Location.Equals(Services.Cache.ClientLocation) && (location.Serials != null))
                    {
                        foreach (var inventoryDetailSerial in location.Serials)
                        {
                            // The comparison ignores case. A null serial would throw here; a null
                            // SearchString matches nothing.
                            if (inventoryDetailSerial.Serial.ToUpper().Equals(SearchString?.ToUpper()))
                            {
                                isSerialScan = true;
                                Services.SearchInventory.SearchedBySerial = true;
                                // The break leaves only the serial loop, so the remaining
                                // locations are still scanned, but nothing sets the flag back to
                                // false.
                                break;
                            }
                        }
                    }
                }

                // The detail view receives the response tagged with the inventory key, along with
                // the caller's flags, the serial-scan result and the search text.
                Services.Navigation.Push<InventoryDetailTabViewModel>(new { InventoryDetail = response, FromSearchInventory, TakeToStr, IsSerialScan = isSerialScan, SearchString });
			});
		}
		#endregion
	}
}
