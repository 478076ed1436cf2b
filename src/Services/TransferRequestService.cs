/*
 * Holds store-to-store transfer state: the from and to locations with their indices, the location
 * list, inventory search results, error items and flags. Its one method finds a location by
 * description in the shared cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Services
{
    public class TransferRequestService : BaseService, ITransferRequestService
    {
        public string SearchInventoryItem { get; set; }
        public LocationInfo SelectedLocationFrom {get;set;}
        public LocationInfo SelectedLocationTo { get; set; }
        /// <summary>
        /// The indices sit beside the selected locations, and nothing here keeps each pair
        /// consistent.
        /// </summary>
        public int SelectedLocationFromIndex { get; set; }
        public int SelectedLocationToIndex { get; set; }
        public List<LocationInfo> Locations { get; set; }
        public InventoryLookupModel SelectedItem { get; set; }
        public ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; }
        public ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems { get; set; }
        public InventoryLookupModel LastScannedItem { get; set; }
        public bool FromSearchInventory { get; set; }
        public bool KeyboardClicked { get; set; }

        /// <summary>
        /// Each call replaces Locations with the cached list, then scans it in order and returns
        /// the first entry whose Desc equals locationName. The comparison is ordinal and
        /// case-sensitive. For example, with cached descriptions A and Main, "Main" returns the
        /// second entry, while "main" matches nothing.
        /// </summary>
        public LocationInfo GetSelectedLocation(string locationName)
        {
            Locations = Services.Cache.Locations;

            foreach (var Location in Locations)
            {
                if (Location.Desc.Equals(locationName))
                {
                    return Location;
                }
            }

            // When nothing matches, a new empty LocationInfo is returned instead of null, so
            // callers cannot test the result for null.
            return new LocationInfo();
        }


    }
}
