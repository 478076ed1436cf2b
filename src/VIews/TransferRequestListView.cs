/*
 * Scanning list for a transfer request. Codes typed or scanned into the entry go to the view model
 * when the entry loses focus. The scanned records are shared with the full-screen scanner through
 * Services.TransferRequest, and the selected item is shared with the details page the same way.
 * Each time the page appears, it builds the transfer button caption, places the scanner button and
 * reloads any stored records. When the page disappears, it stores the last scanned item.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.VIews;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.Models;
using ZendaDex.Core.Extensions;
using Xamarin.Essentials;

namespace ZendaDex.Core.Views
{
    public partial class TransferRequestListView : TransferRequestListViewMain
    {

        public TransferRequestListViewModel transferRequestScannerVM;
        public TransferRequestListView(Services.IAppServices service ) :base(service)
        {
            InitializeComponent();
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();            
            // Both SelectedLocationFrom and SelectedLocationTo must be set before this page
            // appears, or building the caption throws a NullReferenceException.
            ViewModel.TransferRequestBtn = "Transfer " + Services.TransferRequest.SelectedLocationFrom.Desc 
                                    + " to " + Services.TransferRequest.SelectedLocationTo.Desc;
            GetPosition();

            // This restores the list after a trip to the full-screen scanner, because
            // ExpandBtn_Clicked stores the records first; a null value leaves the view model's
            // current list untouched.
            if (Services.TransferRequest.InventoryRecords != null)
            {
                ViewModel.InventoryRecords = Services.TransferRequest.InventoryRecords;
            }

            // Focus returns to the entry so the next scan lands there without a tap.
            this.scannedItemTxt.Focus();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // A null LastScannedItem leaves the earlier shared value in place instead of clearing
            // it.
            if (ViewModel.LastScannedItem != null)
            {
                Services.TransferRequest.LastScannedItem = ViewModel.LastScannedItem;
            }
        }

        private void GetPosition()
        {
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
                    // Any other value, such as "Bottom Right" or an unrecognised string, puts the
                    // button in the bottom-right corner.
                    default:
                        ExpandBtn.HorizontalOptions = LayoutOptions.End;
                        ExpandBtn.VerticalOptions = LayoutOptions.End;
                        break;
                }
            }          
        }

        private async void ExpandBtn_Clicked(object sender, System.EventArgs e)
        {
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            // CheckStatusAsync only reads the current status, so any result other than Granted,
            // including one the user was never asked about, just shows the alert.
            if (status != PermissionStatus.Granted)
            {                
                await DisplayAlert("Alert!", "Please enable camera permissions for AIM Mobile in your device settings.", "OK");
            }
            else
            {
                // The records are stored in shared state first, so the full scanner starts from
                // the current list and OnAppearing can restore it later.
                Services.TransferRequest.InventoryRecords = ViewModel.InventoryRecords;
                Services.Navigation.Push<TransferRequestFullScannerViewModel>();
            }            
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        private async void clearBtn_Clicked(object sender, System.EventArgs e)
        {
            // Leaving with nothing scanned needs no confirmation.
            if (ViewModel.GetTotalItemQuantityCount() > 0)
            {
                var cancelExit = await DisplayAlert("Cancel", "Are you sure to cancel " +  ViewModel.TotalQuantityCount + " item quantity scanned?", "Yes", "No");
                if (cancelExit)
                { 
                    await Navigation.PopAsync();
                }
            }
            else
            {
                await Navigation.PopAsync();
            }
        }

        private async void transferRequestBtn_Clicked(object sender, System.EventArgs e)
        {
            // IsLoading stays true while the alerts wait for an answer and is reset at the end of
            // each path through the method.
            IsLoading = true;
            if (ViewModel.InventoryRecords == null ||ViewModel.InventoryRecords.Count <= 0)
            {
                await DisplayAlert("No Items", "You have no scanned items to transfer.", "Ok");
            }
            else
            {
                var doTransfer = await DisplayAlert("Transfer Item", "Are you sure to request transfer?", "Yes", "No");
                if (doTransfer)
                {
                    // Only a true result moves on to the error items page; a false result leaves
                    // this page showing, with no message.
                    var transfered = ViewModel.TransferScannedItems();
                    if (transfered)
                    {
                        await Navigation.PushAsync(new TransferRequestErrorItemsView());
                    }
                }
            }
            IsLoading = false;
        }

        private void scannedItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below, or deleting the selected row, raises this again with
            // null, which is ignored.
            if (e.SelectedItem == null)
            {
                return;
            }
            // The item goes into shared state because the details page is built with no arguments.
            Services.TransferRequest.SelectedItem = (InventoryLookupModel)e.SelectedItem;
            Navigation.PushAsync(new TransferRequestItemDetailsView());
            ((ListView)sender).SelectedItem = null;
        }

        private void scannedItemTxt_Unfocused(object sender, FocusEventArgs e)
        {
            if (scannedItemTxt.Text.IsEmpty())
            {
               
                return;
            }


            // The lookup runs when focus is lost; clearing the text and refocusing readies the
            // entry for the next scan, and the now-empty text makes the next unfocus return early.
            ViewModel.GetScannedItem(scannedItemTxt.Text);
            scannedItemTxt.Text = "";
            scannedItemTxt.Focus();
        }

    }

    public class TransferRequestListViewMain : BaseContentPage<TransferRequestListViewModel>, IBaseContentPage
    {
        public TransferRequestListViewMain(Services.IAppServices service) : base(service) { }
    }

}
