using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Holds a store-to-store transfer between its pages: the two stores, the scanned records,
    /// the errors and the serials. The lists start empty so pages can add to them at once.
    /// </summary>
    public class TransferStoreToStoreService : BaseService, ITransferStoreToStoreService
    {
        private List<LocationInfo> _Locations;

        public LocationInfo LocationFrom { get; set; }
        public LocationInfo LocationTo { get; set; }

        /// <summary>
        /// Until a list is set, the locations cached at sign-on are used.
        /// </summary>
        public List<LocationInfo> Locations
        {
            get => _Locations ?? Services.Cache.Locations;
            set => _Locations = value;
        }

        public InventoryLookupModel SelectedItem { get; set; }
        public ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; } = new ObservableCollection<InventoryLookupModel>();
        public ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems { get; set; } = new ObservableCollection<StoreToStoreTransferErrorItem>();
        public string PreviousPage { get; set; }
        public AIMSiRestClient.RestResponseModels.Transfer SelectedTransfer { get; set; }
        public ObservableCollection<string> Serials { get; set; } = new ObservableCollection<string>();
        public string SelectedSerial { get; set; }
        public bool KeyboardClicked { get; set; }
        public InventoryLookupModel LastScannedItem { get; set; }

        /// <summary>
        /// The location whose Desc is the given name; a blank LocationInfo when none matches.
        /// </summary>
        public LocationInfo GetSelectedLocation(string locationName)
        {
            return Locations?.FirstOrDefault(o => o.Desc == locationName) ?? new LocationInfo();
        }
    }
}
