/*
 * Holds physical inventory state: inventory records and the selected one, items that failed a spot
 * check, and locations with a selected index, object and name lookup. It also keeps search text,
 * an exception choice and quantity-prompt settings.
 */
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.Collections.ObjectModel;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Interfaces
{
    public interface IPhysicalInventoryService
    {
        Models.InventoryLookupModel SelectedItem { get; set; }

        ObservableCollection<PhysicalSpotCheckErrorItem> ErrorItems { get; set; }

        ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; }

        List<LocationInfo> Locations { get; set; }

        LocationInfo SelectedLocation { get; set; }

        int SelectedLocationIndex { get; set; }

        LocationInfo GetSelectedLocation(string locationName);

        /// <summary>
        /// This is nullable, so a prompt setting that was never chosen stays distinct from false;
        /// PromptForQtyChanged separately records that it was edited.
        /// </summary>
        bool? PromptForQty { get; set; }

        bool PromptForQtyChanged { get; set; }

        string SearchInventoryItem { get; set; }

        string ExceptionChoice { get; set; }

        bool KeyboardClicked { get; set; }
    }
}
