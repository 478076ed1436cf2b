/*
 * Holds settable state shared by store-to-store transfer screens: from and to locations, inventory
 * records and errors, a list of serials with the chosen serial, and a PreviousPage string.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZendaDex.Core.Interfaces
{
    public interface ITransferStoreToStoreService
    {
        LocationInfo LocationFrom { get; set; }
        LocationInfo LocationTo { get; set; }
        List<LocationInfo> Locations { get; set; }
        LocationInfo GetSelectedLocation(string locationName);
        InventoryLookupModel SelectedItem { get; set; }
        ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; }
        ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems { get; set; }
        string PreviousPage { get; set; }
        /// <summary>
        /// This is spelled out as the REST response Transfer because ZendaDex.Core.Models also
        /// declares a Transfer.
        /// </summary>
        AIMSiRestClient.RestResponseModels.Transfer SelectedTransfer { get; set; }
        ObservableCollection<string> Serials { get; set; }
        string SelectedSerial { get; set; }
        bool KeyboardClicked { get; set; }
        InventoryLookupModel LastScannedItem { get; set; }
    }
}
