/*
 * Runs the screen for receiving a store transfer. Line items are loaded or restored when the page
 * appears, and text in the entry is looked up when the entry loses focus. The receive button asks
 * for confirmation before the view model submits. Line items and the last scanned item are kept on
 * the shared ReceiveStoreTransfer service while the page is away. The expand button opens the
 * camera scanner once permission is granted.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReceiveStoreTransferListView : ReceiveStoreTransferListViewMain
    {
        public ReceiveStoreTransferListViewModel transferRequestScannerVM;
        public ReceiveStoreTransferListView()
        {
            InitializeComponent();
        }

        public ReceiveStoreTransferListView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        /// <summary>
        /// When the service holds no line items, details are fetched for the selected transfer;
        /// otherwise the items saved by OnDisappearing are restored instead of being fetched again.
        /// The entry then takes focus so the next scan lands there.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            GetPosition();

            if (Services.ReceiveStoreTransfer.LineItems == null)
            {
                ViewModel.GetTransferDetails(Services.ReceiveStoreTransfer.SelectedTransfer);
            }
            else
            {
                ViewModel.LineItems = Services.ReceiveStoreTransfer.LineItems;
                ViewModel.Inventory = Services.ReceiveStoreTransfer.Inventory;
            }
            scannedItemTxt.Focus();

        }

        /// <summary>
        /// The line items are handed to the service before the view model's copy is cleared, so the
        /// next OnAppearing takes the restore branch. The last scanned item is copied only when
        /// set, so a null never overwrites an earlier value.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Services.ReceiveStoreTransfer.LineItems = ViewModel.LineItems;
            ViewModel.LineItems = null;

            if (ViewModel.LastScannedItem != null)
            {
                Services.ReceiveStoreTransfer.LastScannedItem = ViewModel.LastScannedItem;
            }
        }

        /// <summary>
        /// Any non-empty value other than the five named positions puts the button at the bottom
        /// right (End, End). An empty setting leaves the layout from the markup unchanged.
        /// </summary>
        private void GetPosition()
        {
            if (!IOC.Services.Cache.ScannerPosition.IsEmpty())
            {
                switch (IOC.Services.Cache.ScannerPosition)
                {
                    case "Top Left":
                        {
                            ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                            ExpandBtn.VerticalOptions = LayoutOptions.Start;
                            break;
                        }
                    case "Top Right":
                        {
                            ExpandBtn.HorizontalOptions = LayoutOptions.End;
                            ExpandBtn.VerticalOptions = LayoutOptions.Start;
                            break;
                        }
                    case "Middle Left":
                        {
                            ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                            ExpandBtn.VerticalOptions = LayoutOptions.Center;
                            break;
                        }
                    case "Middle Right":
                        {
                            ExpandBtn.HorizontalOptions = LayoutOptions.End;
                            ExpandBtn.VerticalOptions = LayoutOptions.Center;
                            break;
                        }
                    case "Bottom Left":
                        {
                            ExpandBtn.HorizontalOptions = LayoutOptions.Start;
                            ExpandBtn.VerticalOptions = LayoutOptions.End;
                            break;
                        }
                    default:
                        {
                            ExpandBtn.HorizontalOptions = LayoutOptions.End;
                            ExpandBtn.VerticalOptions = LayoutOptions.End;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// A refused camera permission returns before any state or navigation changes.
        /// </summary>
        async void ExpandBtn_Clicked(System.Object sender, System.EventArgs e)
        {
            var permission = await Utils.CameraPermissions(this);

            if (!permission)
            {
                return;
            }

            Services.ReceiveStoreTransfer.KeyboardClicked = true;
            Services.Navigation.Push<ReceiveStoreTransferFullScannerViewModel>(null);

        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        /// <summary>
        /// IsLoading stays set while either dialog is open. A null TransferDetails or zero line
        /// items shows the warning, and ReceiveTransfer runs only after the user answers Yes.
        /// </summary>
        async void receiveBtn_Clicked(System.Object sender, System.EventArgs e)
        {
            IsLoading = true;
            if (ViewModel.TransferDetails == null || ViewModel.TransferDetails.LineItems.Count <= 0)
            {
                await DisplayAlert("No Items", "You have no scanned items to receive transfers.", "Ok");
            }
            else
            {
                var result = await DisplayAlert("Receive Transfer", "Are you sure that you've received the correct items?", "Yes", "No");

                if (result)
                {
                    ViewModel.ReceiveTransfer();
                }
            }
            IsLoading = false;

        }

        /// <summary>
        /// Clearing the selection below fires this handler again with a null item, which the early
        /// return absorbs; the reset also lets the same row be tapped twice. The detail page gets
        /// the item through the service.
        /// </summary>
        void scannedItems_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if (((ListView)sender).SelectedItem == null)
            {
                return;
            }



            var item = (TransferLineItem)e.SelectedItem;
            Services.ReceiveStoreTransfer.SelectedLineItem = item;

            ((ListView)sender).SelectedItem = null;
            Navigation.PushAsync(new ReceiveStoreTransfersItemDetailsView());
        }

        /// <summary>
        /// Empty text is ignored. After the lookup, clearing the text and refocusing prepare the
        /// entry for the next scan.
        /// </summary>
        private void scannedItemTxt_Unfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (scannedItemTxt.Text.IsEmpty())
            {
                return;
            }

            ViewModel.GetScannedItem(scannedItemTxt.Text);

            scannedItemTxt.Text = "";
       

            scannedItemTxt.Focus();

        }
    }
}
