/*
 * Holds settable state for scanning items for import: inventory records and error rows in
 * observable collections, which raise add and remove notifications, a list of serials, a current
 * serial and the selected and last scanned items.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Models;
using System.Collections.ObjectModel;

namespace ZendaDex.Core.Interfaces
{
    public interface IScanForImportService
    {
        InventoryLookupModel SelectedItem { get; set; }
        string SelectedSerial { get; set; }

        ObservableCollection<ScanForImportErrorItem> ErrorItems { get; set; }
        ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; }

        string Serial { get; set; }
        ObservableCollection<string> Serials { get; set; }
        bool KeyboardClicked { get; set; }
        InventoryLookupModel LastScannedItem { get; set; }
    }
}
