/*
 * Drives an advanced inventory search form with category, sub-category and manufacturer combo
 * boxes, a SKU/keyword field and an in-stock switch. InitlizeView loads the category and
 * manufacturer lists, and the selection handlers copy each chosen item into the view model.
 * Choosing a category loads its sub-categories. On search, the typed text of each picker is
 * checked against the loaded lists. The criteria are then copied onto the shared
 * Services.SearchInventory, and SearchInventoryViewModel is pushed. A scanned barcode fills the
 * keyword and runs the same search.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.CategoryListingResponse;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.ManufacturersResponse;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using Syncfusion.XForms.ComboBox;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class SearchInventoryAdvancedSearchView : SearchInventoryAdvancedSearchViewBase
    {
        public SearchInventoryAdvancedSearchView(IAppServices service) : base(service)
		{
			InitializeComponent();
        }

        public SearchInventoryAdvancedSearchView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        public void catPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // SelectedItem is null when the box is cleared, so SelectedCat becomes null and no
            // sub-categories are requested.
            ViewModel.SelectedCat = (CategoryInfo)((SfComboBox)sender).SelectedItem;
            if (ViewModel.SelectedCat == null) { return; }
            ViewModel.GetSubCategories(ViewModel.SelectedCat);
        }

        public void searchBtn_Clicked(object sender, EventArgs e)
        {
            // Combo box text can be typed freely, so non-empty text must equal a loaded
            // description. For example, "Gutar" when only "Guitar" is loaded shows an alert and
            // stops the search. Empty text passes, and the checks run in order, so only the first
            // failing picker is reported.
            if (!catPicker.Text.IsEmpty() && !ViewModel.Categories.Where(o => o.Description == catPicker.Text).Any())
            {
                DisplayAlert("Alert!", "Invalid Category Selected", "Ok");
                return;
            }
            if (!subPicker.Text.IsEmpty() && !ViewModel.SubCategories.Where(o => o.Description == subPicker.Text).Any())
            {
                DisplayAlert("Alert!", "Invalid Sub-Category Selected", "Ok");
                return;
            }
            if(!mfgPicker.Text.IsEmpty() && !ViewModel.Mfgs.Where(o=> o.Manufacturer == mfgPicker.Text).Any())
            {
                DisplayAlert("Alert!", "Invalid Manufacturer Selected", "Ok");
                return;
            }
            // The criteria go onto the shared service, not into navigation data, so the results
            // page reads them from there.
            Services.SearchInventory.SelectedCat = ViewModel.SelectedCat;
            Services.SearchInventory.SelectedSub = ViewModel.SelectedSub;
            // A keyword that was never set is stored as an empty string rather than null.
            Services.SearchInventory.SkuKeyword = ViewModel.SkuKeyword ?? "";
            Services.SearchInventory.SelectedMfg = ViewModel.SelectedMfg;
            Services.SearchInventory.InStockOnly = ViewModel.InStockOnly;
            // When the service flag is already set, the results page is pushed without data.
            // Otherwise the view model's FromSearchInventory and TakeToStr are passed along.
            if (Services.SearchInventory.FromSearchInventory)
            {
                Services.Navigation.Push<Core.ViewModels.SearchInventoryViewModel>(null);
                return;
            }
            Services.Navigation.Push<Core.ViewModels.SearchInventoryViewModel>(new
            {
                FromSearchInventory = ViewModel.FromSearchInventory,
                TakeToStr = ViewModel.TakeToStr
            });
        }

        private void subPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            ViewModel.SelectedSub = (SubCategoryInfo)((SfComboBox)sender).SelectedItem;
        }

        private void mfgPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            ViewModel.SelectedMfg = (ManufacturerInfo)((SfComboBox)sender).SelectedItem;
        }

        public async void scanBtn_Clicked(object sender, EventArgs e)
        {
            // Camera permission must be granted first; if it is denied, the method returns without
            // opening the scanner.
            bool granted = await Utils.CameraPermissions(this);
            if (!granted) { return; }
            await IOC.Services.BarCodeScanner.ScanBarcode(this, (code) =>
            {
                if (code.IsNotEmpty())
                {
                    // The scanned code is shown in the text field and stored as the keyword, so
                    // the search that follows runs the same picker checks as a manual tap.
                    refTxt.Text = code;
                    ViewModel.SkuKeyword = code;
                    searchBtn_Clicked(this, null);
                }
            }, () =>
            {

            }, "");
        }

        private void refTxt_Unfocused(object sender, FocusEventArgs e)
        {
            // The keyword is copied from the text field only when it loses focus.
            ViewModel.SkuKeyword = refTxt.Text;
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // Loads the lists that the search button's checks compare the typed picker text
            // against.
            ViewModel.GetCategories();
            ViewModel.GetMfgs();
        }

        private void availQtySwitch_Toggled(object sender, ToggledEventArgs e)
        {
            // The switch's new state is stored directly as the in-stock-only filter.
            ViewModel.InStockOnly = e.Value;

        }
	}
    public class SearchInventoryAdvancedSearchViewBase : BaseContentPage<Core.ViewModels.SearchInventoryAdvancedSearchViewModel>, IBaseContentPage
    {
        public SearchInventoryAdvancedSearchViewBase(IAppServices service) : base(service, null)
        {
        }

        public SearchInventoryAdvancedSearchViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
