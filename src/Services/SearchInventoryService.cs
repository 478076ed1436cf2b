/*
 * Plain shared state with no logic of its own: each property keeps whatever a page last set until
 * another page reads or overwrites it, and nothing here checks, clears or resets any of it.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Carries the inventory search criteria and the chosen variant between search pages.
    /// </summary>
    public class SearchInventoryService : BaseService, ISearchInventoryService
    {
        public CategoryListingResponse.CategoryInfo SelectedCat { get; set; }
        public CategoryListingResponse.SubCategoryInfo SelectedSub { get; set; }
        public ManufacturersResponse.ManufacturerInfo SelectedMfg { get; set; }
        public string SkuKeyword { get; set; }
        public string InventoryHistoryStr { get; set; }
        public bool InStockOnly { get; set; }
        /// <summary>
        /// The three flags have no initializer, so they start false; the selections and strings
        /// start null until a page sets them.
        /// </summary>
        public bool FromSearchInventory { get; set; }
        public bool SearchedBySerial { get; set; }
        public InventoryDetailByVariant SelectedVariant { get; set; }
    }
}
