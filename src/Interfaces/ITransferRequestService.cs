/*
 * Keeps the state of a transfer request: from and to locations, each as an object plus an index
 * into Locations, a search text, the selected and last scanned items, and observable record and
 * error collections.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZendaDex.Core.Interfaces
{
    public interface ITransferRequestService
    {
        string SearchInventoryItem { get; set; }

        LocationInfo SelectedLocationFrom { get; set; }
        LocationInfo SelectedLocationTo { get; set; }
        /// <summary>
        /// These indexes are set separately from SelectedLocationFrom and SelectedLocationTo, and
        /// the contract does not keep each pair on the same entry.
        /// </summary>
        int SelectedLocationFromIndex { get; set; }
        int SelectedLocationToIndex { get; set; }
        bool FromSearchInventory { get; set; }
        List<LocationInfo> Locations { get; set; }

        /// <summary>
        /// Maps a location name back to its LocationInfo.
        /// </summary>
        LocationInfo GetSelectedLocation(string locationName);
        InventoryLookupModel SelectedItem { get; set; }
        ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; }
        ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems { get; set; }
        bool KeyboardClicked { get; set; }
        InventoryLookupModel LastScannedItem { get; set; }
    }
}
