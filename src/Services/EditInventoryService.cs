using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Carries the inventory item being edited and the search that found it between screens.
    /// </summary>
    public class EditInventoryService : BaseService, IEditInventoryService
    {
        public InventoryLookupObj SelectedItem { get; set; }
        public bool IsShowing { get; set; }
        public AutoPriceRecord SelectedAutoPriceRecord { get; set; }
        public string SearchInventoryItem { get; set; }
        public long? SearchInventoryPk { get; set; }
        public string SearchInventoryType { get; set; }
    }
}
