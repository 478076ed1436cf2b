/*
 * Provides the page for adding a new point-of-sale inventory item. Choosing a category stores it
 * and loads its subcategories, and choosing a subcategory fills in the description. Price and
 * description are written to the view model when their fields lose focus. Save checks the category
 * and the description before the view model saves the item.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using SelectionChangedEventArgs = Syncfusion.XForms.ComboBox.SelectionChangedEventArgs;

namespace ZendaDex.Core.Views
{
    public partial class PointOfSaleNewItemView : PointOfSaleNewItemViewBase
    {
        public PointOfSaleNewItemView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        void categoryPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The same selected item is stored and then used to fetch the subcategories for that
            // category.
            ViewModel.SelectedCategory = (CategoryListingResponse.CategoryInfo) ((SfComboBox) sender).SelectedItem;
            ViewModel.GetSubCategories((CategoryListingResponse.CategoryInfo) ((SfComboBox) sender).SelectedItem);
        }

        void priceVal_Unfocused(object sender, FocusEventArgs e)
        {
            // An empty field is skipped, so the view model keeps its earlier price.
            if (priceVal.Text.IsEmpty())
            {
                return;
            }

            // float.TryParse uses the current culture; for example, "12.50" gives 12.5 in a
            // culture that uses a dot as the decimal separator, while "abc" leaves the price
            // unchanged and shows the alert.
            if (float.TryParse(priceVal.Text, out var price))
            {
                ViewModel.Price = price;
            }
            else
            {
                DisplayAlert("Alert", "Input correct price numerical value.", "Ok");
            }
        }

        void descriptionVal_Unfocused(object sender, FocusEventArgs e)
        {
            if (descriptionVal.Text.IsEmpty())
            {
                return;
            }

            // Only non-empty text replaces the description, so clearing the field keeps the
            // previous value.
            ViewModel.Description = descriptionVal.Text;
        }

        void saveBtn_Clicked(object sender, EventArgs e)
        {
            // Checks run in order and only the first failure is reported; the item is saved only
            // when both pass.
            if (ViewModel.SelectedCategory == null)
            {
                DisplayAlert("Alert", "Category should not be empty", "Ok");
            }
            else if (descriptionVal.Text.IsEmpty())
            {
                DisplayAlert("Alert", "Description should not be empty.", "Ok");
            }
            else
            {
                ViewModel.SaveNewInventoryItem();
            }
        }

        void cancelBtn_Clicked(object sender, EventArgs e)
        {
            this.Services.Navigation.Pop();
        }

        void subCategoryPicker_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.SelectedSubCategory = (CategoryListingResponse.SubCategoryInfo) ((SfComboBox) sender).SelectedItem;
            // When the subcategory is cleared it is null, and the existing description is left as
            // it is.
            if (ViewModel.SelectedSubCategory != null)
            {
                ViewModel.Description = ViewModel.SelectedSubCategory.Description;
            }
        }
    }

    public class PointOfSaleNewItemViewBase : BaseContentPage<PointOfSaleNewItemViewModel>, IBaseContentPage
    {
        public PointOfSaleNewItemViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
