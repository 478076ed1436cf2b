/*
 * Holds state for editing inventory: the selected lookup item and auto-price record, a showing
 * flag, and the search text with an optional key and a type.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Interfaces
{
    public interface IEditInventoryService
    {
        InventoryLookupObj SelectedItem { get; set; }

        bool IsShowing { get; set; }

        AutoPriceRecord SelectedAutoPriceRecord { get; set; }

        string SearchInventoryItem { get; set; }

        long? SearchInventoryPk { get; set; }

        string SearchInventoryType { get; set; }
    }
}
