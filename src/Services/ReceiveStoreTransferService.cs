using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Holds the transfer being received between its pages. LineItems stays null until the
    /// transfer's details are loaded: the pages read null as "load them".
    /// </summary>
    public class ReceiveStoreTransferService : BaseService, IReceiveStoreTransferService
    {
        private List<LocationInfo> _Locations;

        public Models.Transfer SelectedTransfer { get; set; }
        public string TransferReferenceNumber { get; set; }
        public AIMSiRestClient.RestResponseModels.TransferDetails TransferDetails { get; set; }
        public LocationInfo SelectedLocationFrom { get; set; }
        public int SelectedLocationFromIndex { get; set; } = -1;

        /// <summary>
        /// Until a list is set, the locations cached at sign-on are used.
        /// </summary>
        public List<LocationInfo> Locations
        {
            get => _Locations ?? Services.Cache.Locations;
            set => _Locations = value;
        }

        public ObservableCollection<TransferLineItem> LineItems { get; set; }
        public ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems { get; set; } = new ObservableCollection<StoreToStoreTransferErrorItem>();
        public TransferLineItem SelectedLineItem { get; set; }
        public ObservableCollection<InventoryLookupObj> Inventory { get; set; }
        public TransferLineItem LastScannedItem { get; set; }
        public bool KeyboardClicked { get; set; }

        /// <summary>
        /// The location whose Desc is the given name; a blank LocationInfo when none matches.
        /// </summary>
        public LocationInfo GetSelectedLocation(string locationName)
        {
            return Locations?.FirstOrDefault(o => o.Desc == locationName) ?? new LocationInfo();
        }
    }
}
