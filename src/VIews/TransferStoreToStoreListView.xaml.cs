/*
 * Drives the store-to-store transfer list page: a text field takes scans, a list shows the scanned
 * inventory, and a button submits the transfer. State lives on the shared TransferStoreToStore
 * service so it survives trips to the full scanner and detail pages. OnAppearing reads locations
 * and records from the service, while ExpandBtn and OnDisappearing write records and the last
 * scanned item back. When the page is reached from the transfer request view, that request's
 * locations are copied onto the service and processed before the button caption is built. A cached
 * scanner-position setting picks the expand button's corner.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferStoreToStoreListView : TransferStoreToStoreListViewMain
    {
        public TransferStoreToStoreListView()
        {
            InitializeComponent();
        }

        public TransferStoreToStoreListView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Placement runs on every appearance, so a changed ScannerPosition setting takes
            // effect when the user returns to this page.
            GetPosition();

            // The null check comes first so a missing PreviousPage is skipped rather than calling
            // Equals on null; the match is an exact, case-sensitive string comparison.
            if(this.Services.TransferStoreToStore.PreviousPage != null && this.Services.TransferStoreToStore.PreviousPage.Equals("View Transfer Request"))
            {
                // Locations are copied before ProcessViewTransferRequest runs and before the
                // caption below reads them.
                this.Services.TransferStoreToStore.LocationFrom = this.Services.TransferStoreToStore.SelectedTransfer.From;
                this.Services.TransferStoreToStore.LocationTo = this.Services.TransferStoreToStore.SelectedTransfer.To;
                ViewModel.ProcessViewTransferRequest();
            }

            // LocationFrom and LocationTo must both be set by now, the request's own included, or
            // reading Desc throws.
            ViewModel.TransferRequestBtn = "Transfer " + this.Services.TransferStoreToStore.LocationFrom.Desc + " to " + this.Services.TransferStoreToStore.LocationTo.Desc;

            // A null list on the service leaves the view model's current records in place rather
            // than clearing them.
            if (this.Services.TransferStoreToStore.InventoryRecords != null)
            {
                ViewModel.InventoryRecords = this.Services.TransferStoreToStore.InventoryRecords;
            }

            // Focus goes back to the text field so the next scan lands there.
            scannedItemTxt.Focus();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (ViewModel.LastScannedItem != null)
            {
                this.Services.TransferStoreToStore.LastScannedItem = ViewModel.LastScannedItem;
            }
        }

        private void GetPosition()
        {
            // With an empty setting nothing changes and the button keeps its XAML placement.
            if (!IOC.Services.Cache.ScannerPosition.IsEmpty())
            {
                switch (IOC.Services.Cache.ScannerPosition)
                {
                    case "Top Left":
                        ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                        ExpandBtn.VerticalOptions = LayoutOptions.Start;
                        break;
                    case "Top Right":
                        ExpandBtn.HorizontalOptions = LayoutOptions.End;
                        ExpandBtn.VerticalOptions = LayoutOptions.Start;
                        break;
                    case "Middle Left":
                        ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                        ExpandBtn.VerticalOptions = LayoutOptions.Center;
                        break;
                    case "Middle Right":
                        ExpandBtn.HorizontalOptions = LayoutOptions.End;
                        ExpandBtn.VerticalOptions = LayoutOptions.Center;
                        break;
                    case "Bottom Left":
                        ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                        ExpandBtn.VerticalOptions = LayoutOptions.End;
                        break;
                    // Covers "Bottom Right" and any other text; for example, "bottom left" in
                    // lower case matches no case and ends up at End/End.
                    default:
                        ExpandBtn.HorizontalOptions = LayoutOptions.End;
                        ExpandBtn.VerticalOptions = LayoutOptions.End;
                        break;
                }
            }
        }

        private async void ExpandBtn_Clicked(object sender, EventArgs e)
        {
            // Without camera permission, the records are not handed off and no navigation happens.
            var permissions = await Utils.CameraPermissions(this);
            if (!permissions)
            {
                return;
            }

            // Records are stored on the service before the scanner page is pushed, because
            // OnAppearing reloads them from there.
            this.Services.TransferStoreToStore.InventoryRecords = ViewModel.InventoryRecords;

            this.Services.Navigation.Push<TransferStoreToStoreFullScannerViewModel>(null);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        private async void clearBtn_Clicked(object sender, EventArgs e)
        {
            // With scans present the user must confirm, and the message shows TotalQuantityCount;
            // with a count of zero the page pops without asking.
            if (ViewModel.GetTotalItemQuantityCount() > 0)
            {
                var result = await DisplayAlert("Cancel", "Are you sure to cancel " + ViewModel.TotalQuantityCount + " item quantity scanned?", "Yes", "No");
                if (result)
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                await Navigation.PopAsync();
            }
        }

        private async void transferRequestBtn_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // A null list and an empty list both get the No Items alert, and nothing is submitted.
            if (ViewModel.InventoryRecords == null ||
                ViewModel.InventoryRecords.Count <= 0)
            {
                await DisplayAlert("No Items", "You have no scanned items to transfer.", "Ok");
            }
            else
            {
                var answer = await DisplayAlert("Transfer Item", "Are you sure to submit Store to Store Transfer items?", "Yes", "No");

                if (answer)
                {
                    // The error items page is pushed only when TransferScannedItems returns true;
                    // on false the page stays where it is with no message.
                    if (ViewModel.TransferScannedItems())
                    {
                        await Navigation.PushAsync(new TransferStoreToStoreErrorItemsView());
                    }
                }
            }

            IsLoading = false;
        }

        private void scannedItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end raises this event again with a null selection; this
            // return ignores that second call.
            if (((ListView)sender).SelectedItem is null)
                return;

            var result = (InventoryLookupModel)e.SelectedItem;
            // The chosen item goes on the service before the details page is pushed.
            this.Services.TransferStoreToStore.SelectedItem = result;
            Navigation.PushAsync(new TransferStoreToStoreItemDetailsView());
            ((ListView)sender).SelectedItem = null;
        }

        private void scannedItemTxt_Unfocused(object sender, FocusEventArgs e)
        {
            // Losing focus with empty text does nothing and does not refocus the field.
            if (scannedItemTxt.Text.IsEmpty())
            {
                return;
            }

            // Each time the field loses focus with text in it counts as one scan: the text goes to
            // the view model, the field is cleared so the same code is not read twice, and focus
            // returns for the next scan.
            ViewModel.GetScannedItem(scannedItemTxt.Text);
            scannedItemTxt.Text = "";
            scannedItemTxt.Focus();
        }
    }
}
