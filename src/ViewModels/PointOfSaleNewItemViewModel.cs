/*
 * Builds a sale line for an item that has no inventory record. Construction loads the category
 * list from the server; choosing a category is meant to be followed by GetSubCategories, which
 * refills the subcategory list for that category alone. Both lists are filled inside REST
 * callbacks on the main thread, so they change after the page has opened. SaveNewInventoryItem
 * then reads the chosen category, subcategory, description and price, writes the line to the
 * point-of-sale service and closes the page.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Adds an item that is not in inventory to an Order: a non-inventory category and
    /// subcategory, a description and a price. The new line is handed to the sale page through
    /// Services.PointOfSale.NewPOSItem, marked by PreviousPage "POS New Item Page".
    /// </summary>
    public class PointOfSaleNewItemViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ Public Props ]
        /// <summary>
        /// The code that was scanned and not found; it becomes the new line's barcode.
        /// </summary>
        public string Barcode { get; set; }

        /// <summary>
        /// Filled in place by GetCategories, so it must already exist when the server answers;
        /// InitlizeModel creates it.
        /// </summary>
        public ObservableCollection<CategoryListingResponse.CategoryInfo> Categories { get; set; }

        /// <summary>
        /// Filled in place by GetSubCategories and emptied each time the category changes.
        /// </summary>
        public ObservableCollection<CategoryListingResponse.SubCategoryInfo> SubCategories { get; set; }

        CategoryListingResponse.CategoryInfo _SelectedCategory;
        public CategoryListingResponse.CategoryInfo SelectedCategory
        {
            get => _SelectedCategory;
            set => OnPropertyChanged(_SelectedCategory = value);
        }

        CategoryListingResponse.SubCategoryInfo _SelectedSubCategory;
        public CategoryListingResponse.SubCategoryInfo SelectedSubCategory
        {
            get => _SelectedSubCategory;
            set => OnPropertyChanged(_SelectedSubCategory = value);
        }

        string _Description;
        public string Description
        {
            get => _Description;
            set => OnPropertyChanged(_Description = value);
        }

        float _Price;
        public float Price
        {
            get => _Price;
            set => OnPropertyChanged(_Price = value);
        }
        #endregion

        #region [ CTOR ]
        /// <summary>
        /// With no scanned code, the line's barcode is empty rather than null.
        /// </summary>
        public PointOfSaleNewItemViewModel(IAppServices services) : base(services)
        {
            Barcode = "";
            GetCategories();
        }

        public PointOfSaleNewItemViewModel(IAppServices services, dynamic data) : base(services)
        {
            // Read from the dynamic data at runtime and cast to string, so the caller's object
            // must have a Barcode member.
            Barcode = (string)data.Barcode;
            GetCategories();
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            Categories = new ObservableCollection<CategoryListingResponse.CategoryInfo>();
            SubCategories = new ObservableCollection<CategoryListingResponse.SubCategoryInfo>();
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Loads the active non-inventory categories.
        /// </summary>
        public void GetCategories()
        {
            IsLoading = true;
            CategoryListing request = new CategoryListing
            {
                IncludeInactive = false,
                IncludeInventory = false,
                IncludeNonInventory = true,
                IncludeReturn = false,
                IncludePayment = false
            };

            Services.MobileRestClient.CategoryListing(request, (queue, response) =>
            {
                // Runs the result on the main thread, so the collection and the alerts change
                // there and not on the thread of the REST callback.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Cleared before any check, so loading ends on every outcome: no answer, an
                    // error message, or a list.
                    IsLoading = false;
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from the server.", "Ok");
                        return;
                    }

                    // With a null Status the left side is null, and null == true is false, so the
                    // list is still loaded.
                    if (response.Status?.ErrorMessage.IsNotEmpty() == true)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }

                    // Cleared before adding, so a second call does not repeat categories. A null
                    // listing becomes an empty array, which leaves the list empty.
                    Categories.Clear();
                    foreach (var category in (response.CategoryListing ?? new CategoryListingResponse.CategoryInfo[0]).OrderBy(o => o.Description))
                    {
                        Categories.Add(category);
                    }
                });
            });
        }

        /// <summary>
        /// Loads the subcategories of the chosen category; the previous list is cleared first.
        /// </summary>
        public void GetSubCategories(CategoryListingResponse.CategoryInfo selectedCategory)
        {
            SubCategories.Clear();
            // Dropped so that a subcategory of the previous category is not kept with the new one.
            SelectedSubCategory = null;
            if (selectedCategory == null)
            {
                return;
            }

            // The same filters as GetCategories, narrowed by CategoryNumber.
            CategoryListing request = new CategoryListing
            {
                IncludeInactive = false,
                IncludeInventory = false,
                IncludeNonInventory = true,
                IncludeReturn = false,
                IncludePayment = false,
                CategoryNumber = selectedCategory.CategoryNumber
            };

            Services.MobileRestClient.CategoryListing(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // A null answer or listing leaves the subcategories empty, with no alert,
                    // unlike GetCategories.
                    if (response?.CategoryListing == null)
                    {
                        return;
                    }

                    // Only entries whose number matches the chosen category are used. Every match
                    // adds its subcategories, sorted by description; a category with a null
                    // subcategory list adds none.
                    foreach (var category in response.CategoryListing.Where(o => o.CategoryNumber == selectedCategory.CategoryNumber))
                    {
                        foreach (var sub in (category.SubCategoryListing ?? new System.Collections.Generic.List<CategoryListingResponse.SubCategoryInfo>()).OrderBy(o => o.Description))
                        {
                            SubCategories.Add(sub);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Hands the new line to the sale page and closes this one. The line carries the scanned
        /// code and the description as exception info, one unit, and the entered price.
        /// </summary>
        public void SaveNewInventoryItem()
        {
            // NicsCat and NicsSub stay null when nothing was chosen. The float price is stored as
            // entered, with a quantity of one.
            Services.PointOfSale.NewPOSItem = new POSItem
            {
                ExceptionInfo = new ExceptionInfo
                {
                    Barcode = Barcode,
                    Description = Description
                },
                Description = Description,
                ScanQuantity = 1,
                PriceEach = Price,
                NicsCat = SelectedCategory?.CategoryNumber,
                NicsSub = SelectedSubCategory?.SubNumber
            };
            // Both values are set before the page closes, so the sale page can find the new line
            // when it appears again.
            Services.PointOfSale.PreviousPage = "POS New Item Page";
            Services.Navigation.Pop();
        }
        #endregion
    }
}
