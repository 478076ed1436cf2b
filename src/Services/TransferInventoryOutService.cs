using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Holds a transfer of stock out of the store between its pages. The lists start empty and
    /// the location and reason indexes start at -1 (nothing chosen).
    /// </summary>
    public class TransferInventoryOutService : BaseService, ITransferInventoryOutService
    {
        private List<LocationInfo> _Locations;

        #region Location and reason

        public LocationInfo Location { get; set; }

        /// <summary>
        /// Until a list is set, the locations cached at sign-on are used.
        /// </summary>
        public List<LocationInfo> Locations
        {
            get => _Locations ?? Services.Cache.Locations;
            set => _Locations = value;
        }

        public List<TransferReason> Reasons { get; set; } = new List<TransferReason>();
        public TransferReason SelectedReason { get; set; }
        public int SelectedReasonIndex { get; set; } = -1;
        public int SelectedLocationIndex { get; set; } = -1;

        /// <summary>
        /// The location whose Desc is the given name; a blank LocationInfo when none matches.
        /// </summary>
        public LocationInfo GetSelectedLocation(string locationName)
        {
            return Locations?.FirstOrDefault(o => o.Desc == locationName) ?? new LocationInfo();
        }

        /// <summary>
        /// The reason whose text is the given one; a blank TransferReason when none matches.
        /// </summary>
        public TransferReason GetSelectedReason(string reason)
        {
            return Reasons?.FirstOrDefault(o => o.Reason == reason) ?? new TransferReason();
        }

        #endregion

        #region Destination

        public AIMSiRestClient.RestResponseModels.VendorInfo Vendor { get; set; }
        public List<AIMSiRestClient.RestResponseModels.VendorInfo> Vendors { get; set; } = new List<AIMSiRestClient.RestResponseModels.VendorInfo>();
        public string VendorName { get; set; }
        public long? LocationPk { get; set; }
        public int ReasonCategory { get; set; }
        public int? VendorNumber { get; set; }
        public int? CustomerAcct { get; set; }
        public string RMA { get; set; }

        #endregion

        #region Items

        public List<ScanTransferOutItem> Items { get; set; } = new List<ScanTransferOutItem>();
        public InventoryLookupModel SelectedItem { get; set; }
        public ObservableCollection<ScanErrorItem> ErrorItems { get; set; } = new ObservableCollection<ScanErrorItem>();
        public ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; } = new ObservableCollection<InventoryLookupModel>();
        public bool KeyboardClicked { get; set; }
        public InventoryLookupModel LastScannedItem { get; set; }

        #endregion
    }
}
