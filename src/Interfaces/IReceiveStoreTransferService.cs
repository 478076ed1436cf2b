/*
 * Declares a holder of settable state for receiving a transfer: the chosen transfer and its
 * details, a source location kept both as an object and as an index, line items and error rows in
 * observable collections, and the last scanned item.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using TransferDetails = ZendaDex.Core.AIMSiRestClient.RestResponseModels.TransferDetails;
using ZendaDex.Core.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace ZendaDex.Core.Interfaces
{
    public interface IReceiveStoreTransferService
    {
        /// <summary>
        /// This is qualified as Models.Transfer because the REST response namespace also declares a
        /// Transfer, as other interfaces here show.
        /// </summary>
        Models.Transfer SelectedTransfer { get; set; }
        string TransferReferenceNumber { get; set; }
        TransferDetails TransferDetails { get; set; }
        LocationInfo SelectedLocationFrom { get; set; }
        /// <summary>
        /// This index is separate from SelectedLocationFrom, and nothing in the contract keeps the
        /// two pointing at the same entry of Locations.
        /// </summary>
        int SelectedLocationFromIndex { get; set; }
        List<LocationInfo> Locations { get; set; }
        ObservableCollection<TransferLineItem> LineItems { get; set; }
        ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems { get; set; }
        TransferLineItem SelectedLineItem { get; set; }
        ObservableCollection<InventoryLookupObj> Inventory { get; set; }
        LocationInfo GetSelectedLocation(string locationName);
        TransferLineItem LastScannedItem { get; set; }
        bool KeyboardClicked { get; set; }
    }
}
