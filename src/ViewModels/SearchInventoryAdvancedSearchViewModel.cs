/*
 * Backs an advanced inventory search screen, holding bindable lists of categories, subcategories
 * and manufacturers along with the user's chosen filters: category, subcategory, manufacturer, SKU
 * keyword and in-stock flag. GetCategories and GetMfgs fill their lists from the mobile REST
 * client. GetSubCategories refills the subcategory list for a category the caller passes in, so a
 * category has to be picked first. Each callback moves onto the main thread before touching the
 * collections, ignores missing or empty results, and shows an alert when the status carries an
 * error message. Otherwise it appends the items in sorted order.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class SearchInventoryAdvancedSearchViewModel : BaseViewModel, IBaseViewModel
    {
        /// <summary>
        /// Starts as true and is only overwritten by the constructor that takes a data object.
        /// </summary>
        public bool FromSearchInventory { get; set; } = true;

        /// <summary>
        /// Starts empty and is only set from the data object in the second constructor.
        /// </summary>
        public string TakeToStr { get; set; } = "";

        /// <summary>
        /// Filled by GetCategories, which appends to this list and does not clear it first.
        /// </summary>
        public ObservableCollection<CategoryListingResponse.CategoryInfo> Categories { get; set; }

        /// <summary>
        /// Cleared and refilled by GetSubCategories whenever it is called with a non-null category.
        /// </summary>
        public ObservableCollection<CategoryListingResponse.SubCategoryInfo> SubCategories { get; set; }

        public ObservableCollection<ManufacturersResponse.ManufacturerInfo> Mfgs { get; set; }

        public CategoryListingResponse.CategoryInfo SelectedCat { get; set; }

        public CategoryListingResponse.SubCategoryInfo SelectedSub { get; set; }

        public ManufacturersResponse.ManufacturerInfo SelectedMfg { get; set; }

        public string SkuKeyword { get; set; }

        public bool InStockOnly { get; set; }

        public SearchInventoryAdvancedSearchViewModel(IAppServices services) : base(services)
        {
            Categories = new ObservableCollection<CategoryListingResponse.CategoryInfo>();
            SubCategories = new ObservableCollection<CategoryListingResponse.SubCategoryInfo>();
            Mfgs = new ObservableCollection<ManufacturersResponse.ManufacturerInfo>();
            SelectedCat = null;
            SelectedSub = null;
            SelectedMfg = null;
            SkuKeyword = "";
            InStockOnly = false;
        }

        /// <summary>
        /// Because data is dynamic, its members are bound at run time, so a missing member or a
        /// value that cannot convert to bool or string throws here.
        /// </summary>
        public SearchInventoryAdvancedSearchViewModel(IAppServices service, dynamic data) : base(service)
        {
            FromSearchInventory = data.FromSearchInventory;
            TakeToStr = data.TakeToStr;

            Categories = new ObservableCollection<CategoryListingResponse.CategoryInfo>();
            SubCategories = new ObservableCollection<CategoryListingResponse.SubCategoryInfo>();
            Mfgs = new ObservableCollection<ManufacturersResponse.ManufacturerInfo>();
            SelectedCat = null;
            SelectedSub = null;
            SelectedMfg = null;
            SkuKeyword = "";
            InStockOnly = false;
        }

        /// <summary>
        /// This method calls to API to get list of categories
        /// </summary>
        public void GetCategories()
        {
            // Requests only active inventory categories, and leaves CategoryNumber unset so the
            // full listing comes back.
            CategoryListing restRequestModel = new CategoryListing
            {
                IncludeInactive = false,
                IncludeInventory = true,
                IncludeNonInventory = false,
                IncludeReturn = false,
                IncludePayment = false
            };

            Services.MobileRestClient.CategoryListing(restRequestModel, (queue, response) =>
            {
                // The REST callback can run off the UI thread, so the bound collections are
                // changed only inside this main-thread block.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A null or empty listing returns before the status is read, so no alert is
                    // shown in that case.
                    if (response == null || response.CategoryListing == null ||
                        !response.CategoryListing.Any())
                    {
                        return;
                    }

                    if (response.Status.ErrorMessage != null && !response.Status.ErrorMessage.IsEmpty())
                    {
                        await ContentPage.DisplayAlert(
                            "Alert!",
                            response.Status.ErrorMessage,
                            "Ok");
                        return;
                    }

                    // Sorts ascending by Description before adding, so the picker lists categories
                    // in that order.
                    foreach (var ctgry in response.CategoryListing.OrderBy(o => o.Description))
                    {
                        Categories.Add(ctgry);
                    }
                });
            });
        }

        /// <summary>
        /// This method calls to API to get List of Subcategories
        /// </summary>
        public void GetSubCategories(CategoryListingResponse.CategoryInfo selectedCat)
        {
            // A null selection returns before the Clear below, so the current subcategories stay
            // as they are.
            if (selectedCat == null)
            {
                return;
            }

            // Clearing happens before the request, so the list stays empty if the response has no
            // categories or carries an error.
            SubCategories.Clear();

            // Uses the same flags as GetCategories, narrowed to the selected category's number.
            CategoryListing restRequestModel = new CategoryListing
            {
                IncludeInactive = false,
                IncludeInventory = true,
                IncludeNonInventory = false,
                IncludeReturn = false,
                IncludePayment = false,
                CategoryNumber = selectedCat.CategoryNumber
            };

            Services.MobileRestClient.CategoryListing(restRequestModel, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null || response.CategoryListing == null ||
                        !response.CategoryListing.Any())
                    {
                        return;
                    }

                    if (response.Status.ErrorMessage != null && !response.Status.ErrorMessage.IsEmpty())
                    {
                        await ContentPage.DisplayAlert(
                            "Alert!",
                            response.Status.ErrorMessage,
                            "Ok");
                        return;
                    }

                    foreach (var ctgry in response.CategoryListing)
                    {
                        // Each returned category's subcategories are sorted separately and then
                        // appended. With categories A and B in the response, the list reads as A's
                        // sorted entries followed by B's, not as one merged sort.
                        foreach (var subCtgry in ctgry.SubCategoryListing.OrderBy(o => o.Description))
                        {
                            SubCategories.Add(subCtgry);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// This method calls to API to get list of manufacturers
        /// </summary>
        public void GetMfgs()
        {
            // The request is sent with no properties set.
            Manufacturers restRequestModel = new Manufacturers();

            Services.MobileRestClient.Manufacturers(restRequestModel, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null || response.Manufacturers == null ||
                        !response.Manufacturers.Any())
                    {
                        return;
                    }

                    if (response.Status.ErrorMessage != null && !response.Status.ErrorMessage.IsEmpty())
                    {
                        await ContentPage.DisplayAlert(
                            "Alert!",
                            response.Status.ErrorMessage,
                            "Ok");
                        return;
                    }

                    // Sorted ascending by the Manufacturer name before being appended to Mfgs.
                    foreach (var mfg in response.Manufacturers.OrderBy(o => o.Manufacturer))
                    {
                        Mfgs.Add(mfg);
                    }
                });
            });
        }

        /// <summary>
        /// Adds no behaviour of its own and only calls the base implementation.
        /// </summary>
        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
