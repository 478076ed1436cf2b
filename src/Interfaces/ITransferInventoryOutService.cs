/*
 * Holds the settable state of an outbound transfer. The location, the reason and the vendor are
 * each kept as a chosen object next to the full list it came from. The location and the reason
 * also get an index, and each has a lookup by name. Optional keys such as LocationPk, VendorNumber
 * and CustomerAcct are nullable, so an unset key differs from zero.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using VendorInfo = ZendaDex.Core.AIMSiRestClient.RestResponseModels.VendorInfo;
using ZendaDex.Core.Models;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace ZendaDex.Core.Interfaces
{
    public interface ITransferInventoryOutService
    {
        LocationInfo Location { get; set; }
        List<LocationInfo> Locations { get; set; }
        LocationInfo GetSelectedLocation(string locationName);

        List<TransferReason> Reasons { get; set; }
        TransferReason GetSelectedReason(string reason);
        TransferReason SelectedReason { get; set; }
        /// <summary>
        /// The reason and location indexes are set apart from the objects they describe, so a
        /// caller that changes one must update the other.
        /// </summary>
        int SelectedReasonIndex { get; set; }
        int SelectedLocationIndex { get; set; }

        VendorInfo Vendor { get; set; }
        List<VendorInfo> Vendors { get; set; }
        string VendorName { get; set; }
        long? LocationPk { get; set; }
        /// <summary>
        /// Unlike the nullable keys near it, ReasonCategory is a plain int, so an unset value reads
        /// as 0.
        /// </summary>
        int ReasonCategory { get; set; }
        int? VendorNumber { get; set; }
        int? CustomerAcct { get; set; }
        string RMA { get; set; }

        /// <summary>
        /// Items is a plain List while ErrorItems and InventoryRecords are observable, so changes
        /// to Items raise no collection-changed notifications.
        /// </summary>
        List<ScanTransferOutItem> Items { get; set; }
        InventoryLookupModel SelectedItem { get; set; }

        ObservableCollection<ScanErrorItem> ErrorItems { get; set; }
        ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; }
        bool KeyboardClicked { get; set; }

        InventoryLookupModel LastScannedItem { get; set; }
    }
}
