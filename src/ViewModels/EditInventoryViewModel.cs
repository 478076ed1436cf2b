/*
 * Looks up inventory items by search text through the mobile REST client, then either lists
 * several matches in SearchedItems or fetches the details of a single match and opens the item
 * editor. The search text, key and key type are written to Services.EditInventory, so a view model
 * built later with services repeats the last search. Each REST callback hands its work to the main
 * thread before it touches the collection, the loading flag or an alert. GetItemDetails turns a
 * lookup result's type code into a key and key type, then requests details with serial info.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using InventoryDetail = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryDetail;
using InventoryLookup = ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Newtonsoft.Json;
using PCLStorage;

using System;
using System.Linq;
using Xamarin.Forms;
namespace ZendaDex.Core.ViewModels
{
    public class EditInventoryViewModel : BaseViewModel, IBaseViewModel
    {
      
        public InventoryDetailModel InventoryDetail;
        public bool FromSearchInventory { get; set; }

        private RangeObservableCollection<InventoryLookupObj> _searchedItems;
        /// <summary>
        /// Assigning a new collection raises a change notification for SearchedItems, so bound
        /// views pick up the new instance.
        /// </summary>
        public RangeObservableCollection<InventoryLookupObj> SearchedItems
        {
            get { return _searchedItems; }
            set { OnPropertyChanged(_searchedItems = value, "SearchedItems"); }
        }

        public string SearchString = "";
        /// <summary>
        /// Creates an empty list, then repeats the stored search when the shared search text is
        /// non-empty, restoring the results after the page is rebuilt.
        /// </summary>
        public EditInventoryViewModel(IAppServices services) : base(services)
        {
             
            SearchedItems = new RangeObservableCollection<InventoryLookupObj>();
            SearchedItems.Clear();

            if (Services.EditInventory.SearchInventoryItem != null && !Services.EditInventory.SearchInventoryItem.Equals(string.Empty))
            {

                SearchItem(Services.EditInventory.SearchInventoryItem, null);
            }
        }

        /// <summary>
        /// Builds only the empty list and starts no search.
        /// </summary>
        public EditInventoryViewModel()
        {
   
            SearchedItems = new RangeObservableCollection<InventoryLookupObj>();
            SearchedItems.Clear();
        }

        /// <summary>
        /// Starts an asynchronous lookup and returns at once. Results arrive in the callback, which
        /// either fills SearchedItems or hands a single match to GetItemDetails.
        /// </summary>
        public void SearchItem(string searchString = null, long? invPk = null)
        {
            IsLoading = true;
            SearchString = searchString;
            // Storing the text on the shared service is what lets the services constructor replay
            // this search later.
            Services.EditInventory.SearchInventoryItem = searchString;
            // Clearing before the request makes old results disappear while the lookup runs.
            SearchedItems.Clear();

            //Search the inventory items
            var data = new InventoryLookup { Item = searchString };
           
                Services.MobileRestClient.InventoryLookup(data,
                    (queue, response) =>
                    {
                        // The response can arrive off the UI thread. The collection, IsLoading and
                        // the alert are changed only on the main thread.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Cleared again so that results from an overlapping earlier search are
                            // not mixed into this one.
                            SearchedItems.Clear();
                            if (response != null && response.Results != null && response.Results.Count > 0)
                            {
                                // Exactly one result skips the list and goes straight to the
                                // detail request.
                                if (response.Results.Count == 1)
                                {
                                    if (invPk != null)
                                    {

                                        // When a key is given, the lone result is chosen only if
                                        // its SadPk matches; otherwise the item is reported as not
                                        // found.
                                        var match = response.Results.FirstOrDefault(o => o.SadPk == invPk);
                                        if (match != null)
                                            GetItemDetails(match);
                                        else
                                        {
                                            IsLoading = false;
                                            await ContentPage.DisplayAlert("Warning!", "Inventory Item Not Found.", "OK");
                                        }
                                    }
                                    else
                                    {
                                        // With no key, the single result is used whatever its
                                        // SadPk is.
                                        GetItemDetails(response.Results.FirstOrDefault());
                                    }
                                   
                                }
                                else
                                {
                                    // Two or more results are listed so that the user can pick
                                    // one.
                                    foreach (var o in response.Results)
                                        SearchedItems.Add(o);

                                    // IsLoading stays true on the single-match path, where
                                    // GetItemDetails takes over the loading state.
                                    IsLoading = false;
                                }
                            }
                            else
                            {
                                // A null response, null Results or an empty list all end the same
                                // way: loading stops and a not-found alert is shown.
                                IsLoading = false;
                                await ContentPage.DisplayAlert("Warning!", "Inventory Item Not Found.", "OK");
                            }
                        });
                    });
                }
        /// <summary>
        /// Type code "A" uses SkuPk as "SKU". Type "S" uses SasPk as "SAS" when present, else SkuPk
        /// as "SKU". Any other code uses SadPk as "SAD". For example, type "S" with SasPk 42
        /// requests key 42 of type "SAS".
        /// </summary>
        public void GetItemDetails(InventoryLookupObj selectedInventoryItem)
        {
            IsLoading = true;
            long InventoryPk;
            string inventoryType;
            if (selectedInventoryItem.InventoryType.Equals("A"))
            {
                InventoryPk = selectedInventoryItem.SkuPk;
                inventoryType = "SKU";
            }
            else if (selectedInventoryItem.InventoryType.Equals("S"))
            {
                if (selectedInventoryItem.SasPk.HasValue)
                {
                    InventoryPk = selectedInventoryItem.SasPk.Value;
                    inventoryType = "SAS";
                }
                else{
                    InventoryPk = selectedInventoryItem.SkuPk;
                    inventoryType = "SKU";
                }

            }
            else
            {
                InventoryPk = selectedInventoryItem.SadPk;
                inventoryType = "SAD";
            }

            // The chosen key and type are kept on the shared service alongside the search text.
            Services.EditInventory.SearchInventoryPk = InventoryPk;
            Services.EditInventory.SearchInventoryType = inventoryType;
           
                // Serial information is requested together with the item details.
                var data = new InventoryDetail { Pk = InventoryPk, PkType = inventoryType, IncludeSerialInfo = true };
                Services.MobileRestClient.InventoryDetail(data,
                    (queue, response) =>
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (response != null)
                            {
                                IsLoading = false;

                                // The key used for the request is written onto the response, so
                                // the editor receives the same key that was looked up.
                                response.inventorypk = InventoryPk;
                                // The detail response is passed as the navigation data for the
                                // editor view model.
                                Services.Navigation.Push<EditInventoryItemViewModel>(response);
                            }
                            else
                            {
                                IsLoading = false;
                                await ContentPage.DisplayAlert("Warning!", "Inventory Item Not Found.", "OK");
                            }
                        });
                    });
        
        }
    }
}
