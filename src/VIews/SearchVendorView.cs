/*
 * Builds a vendor search page in code: a search control on top, a thin spacer, and a list bound to
 * the view model's Vendors collection. Typed searches go to the view model's LoadSearchVendor. A
 * vendor tapped while the page beneath is the transfer-out screen is written into the
 * TransferInventoryOut service, and the page closes. CreateControls must run before InitlizeView,
 * which places the controls it creates.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;


namespace ZendaDex.Core.Views {
    public class SearchVendorView : BaseContentPage<SearchVendorViewModel> {
        private SearchVendorListView VendorList;
        private CustomSearchControl SearchControl;

        public SearchVendorView(IAppServices service) : base(service) {
            // The page inherits a scan toolbar button from the view model, and vendor search drops
            // it.
            this.ToolbarItems.Remove(this.ViewModel.toolbarScanButton);
        }

        public override void SetupBindings() {
            base.SetupBindings();
        }

        public override void StyleView() {
            base.StyleView();
        }

        public override void LoadContent() {
            base.LoadContent();

            this.Title = Services.Branding.MenuCaptions.SearchVendor;

            // The Cancel item is kept on the view model so code there can reach it; priority 0
            // sets its place among the toolbar items.
            ViewModel.toolSettings = new ToolbarItem
            {
                Text = "Cancel",
                Priority = 0
            };

            ToolbarItems.Add(ViewModel.toolSettings);
        }

        public override void CreateControls() {
            base.CreateControls();

            this.SearchControl = CustomSearchControl.CreateSearch(this, "All", HandleSearchAction, null, null);
            this.VendorList = new SearchVendorListView(Vendors_ItemSelected) {
                ItemsSource = ViewModel.Vendors,
                RowHeight = InventoryCell.RowHeight,
                ItemTemplate = new DataTemplate(this.ViewModel.ItemFunc),
            };

            this.VendorList.ItemSelected += Vendors_ItemSelected;
        }

        private void HandleSearchAction(string value) {
            // Passes the typed text with 0, and AfterFinish as the callback for when the search
            // completes.
            ViewModel.LoadSearchVendor(value, 0, AfterFinish);
        }

        public override void InitlizeView() {
            base.InitlizeView();

            var viewList = ViewList.AddView(ViewList.Create(), this.SearchControl.View, false);

            // The 2-high BoxView acts as a divider between the search control and the list.
            this.Content = ViewList.AddView(viewList, new BoxView { HeightRequest = 2}, false)
                                   .AddView(this.VendorList, false)
                                   .Layout(0);
        }

        public void Vendors_ItemSelected(object sender, SelectedItemChangedEventArgs e) {
            // Clearing SelectedItem below raises ItemSelected again with null, and this check
            // ignores that second call.
            if (e.SelectedItem != null) {
                var selectedItem = e.SelectedItem as VendorInfo;

                var list = (ListView)sender;
                list.SelectedItem = null;

                // Count - 2 is the page that opened this one. With a stack of three pages ending
                // in the transfer screen and this page, the index is 1. The check for at least 0
                // covers a stack holding only this page.
                var index = Navigation.NavigationStack.Count - 2;

                if (index >= 0 && Navigation.NavigationStack[index].Title.Equals("Transfer Inventory Out")) {
                    Services.TransferInventoryOut.Vendor = e.SelectedItem as VendorInfo;
                    // The stock goes to the vendor, by its account number, not to a customer.
                    Services.TransferInventoryOut.VendorNumber = int.TryParse(selectedItem.Acct, out var vendorNumber) ? vendorNumber : (int?)null;
                    Services.TransferInventoryOut.CustomerAcct = null;

                    Services.Navigation.Pop();
                }
                
            }
        }

        public void AfterFinish(object sender, System.EventArgs e)
        {
            if (sender is CustomerSearchRecord rr)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                });
            }
        }
    }
}
