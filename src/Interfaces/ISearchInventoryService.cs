/*
 * Carries search criteria as settable properties: a category, subcategory and manufacturer taken
 * from nested response types, a SKU keyword, flags such as InStockOnly and SearchedBySerial, and
 * the chosen variant.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Interfaces
{
    public interface ISearchInventoryService
    {
        CategoryListingResponse.CategoryInfo SelectedCat { get; set; }
        CategoryListingResponse.SubCategoryInfo SelectedSub { get; set; }
        ManufacturersResponse.ManufacturerInfo SelectedMfg { get; set; }
        string SkuKeyword { get; set; }
        string InventoryHistoryStr { get; set; }
        bool InStockOnly { get; set; }
        bool FromSearchInventory { get; set; }
        bool SearchedBySerial { get; set; }
        InventoryDetailByVariant SelectedVariant { get; set; }
    }
}
