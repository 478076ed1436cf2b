using System.Collections.ObjectModel;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Holds a scan for import between its pages. The lists start empty so pages can add
    /// to them at once.
    /// </summary>
    public class ScanForImportService : BaseService, IScanForImportService
    {
        public InventoryLookupModel SelectedItem { get; set; }
        public string SelectedSerial { get; set; }
        public ObservableCollection<ScanForImportErrorItem> ErrorItems { get; set; } = new ObservableCollection<ScanForImportErrorItem>();
        public ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; } = new ObservableCollection<InventoryLookupModel>();
        public string Serial { get; set; }
        public ObservableCollection<string> Serials { get; set; } = new ObservableCollection<string>();
        public bool KeyboardClicked { get; set; }
        public InventoryLookupModel LastScannedItem { get; set; }
    }
}
