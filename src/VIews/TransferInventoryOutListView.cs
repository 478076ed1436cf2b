/*
 * Collects the items of a transfer out and sends them. The item list is held both by the shared
 * TransferInventoryOut service and by the view model. OnAppearing takes the service's list into
 * the view model, and the Scan button puts the view model's list into the service before opening
 * the camera page, so items added on either page show up here. Codes typed or fed by a scanner go
 * through the entry to GetScannedItem. Tapping a row stores it as the service's SelectedItem and
 * opens the item page, and the transfer button checks for items and asks before calling
 * TransferScannedItem.
 */
using System;
using Xamarin.Forms;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// The items of a transfer out of the store: typed (or read by a hardware scanner) into the
    /// entry, or scanned on the full-screen camera page; a row opens its item page; the button
    /// sends them.
    /// </summary>
    public class TransferInventoryOutListView : BaseContentPage<TransferInventoryOutListViewModel>, IBaseContentPage
    {
        #region [ Controls ]
        private Entry scannedItemTxt;
        private StackLayout header;
        private ListView scannedItems;
        private Button expandBtn, transferInventoryOutBtn;
        private ActivityIndicator loadingIndicator;
        #endregion

        public TransferInventoryOutListView(IAppServices services) : base(services)
        {
            // This page offers its own Scan button below the list, so the view model's toolbar
            // scan item is taken out of the page's toolbar.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            scannedItems.SetBinding(ListView.ItemsSourceProperty, nameof(ViewModel.InventoryRecords));
            // Both the spinner's visibility and its running state follow the view model's
            // IsVisible property.
            loadingIndicator.SetBinding(IsVisibleProperty, nameof(ViewModel.IsVisible));
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ViewModel.IsVisible));
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Transfer Inventory Out Items";
        }

        /// <summary>
        /// The camera page scans into the service's list, which is shown again here.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every return, including from the camera page, so the list shows what was
            // scanned there.
            ViewModel.InventoryRecords = Services.TransferInventoryOut.InventoryRecords;
            // Focusing the entry lets the next hardware scan land in it without a tap.
            scannedItemTxt.Focus();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // A null LastScannedItem is not written, so the service keeps the item it already
            // held.
            if (ViewModel.LastScannedItem != null)
            {
                Services.TransferInventoryOut.LastScannedItem = ViewModel.LastScannedItem;
            }
        }

        public override void CreateControls()
        {
            base.CreateControls();

            scannedItemTxt = new Entry { Placeholder = "Scan or enter item", Margin = new Thickness(10, 0) };
            scannedItemTxt.Completed += ScannedItemTxt_Completed;

            header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10, 0),
                Children =
                {
                    new Label { Text = "Qty", WidthRequest = 40, FontAttributes = FontAttributes.Bold },
                    new Label { Text = "Sku/Serial", WidthRequest = 100, FontAttributes = FontAttributes.Bold },
                    new Label { Text = "Description", HorizontalOptions = LayoutOptions.FillAndExpand, FontAttributes = FontAttributes.Bold },
                    new Label { Text = "Type", WidthRequest = 40, FontAttributes = FontAttributes.Bold }
                }
            };

            scannedItems = new ListView
            {
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = new DataTemplate(() =>
                {
                    var quantity = new Label { WidthRequest = 40, TextColor = Color.Black };
                    quantity.SetBinding(Label.TextProperty, nameof(InventoryLookupModel.ScanQuantity));
                    var sku = new Label { WidthRequest = 100, TextColor = Color.Black };
                    sku.SetBinding(Label.TextProperty, nameof(InventoryLookupModel.SkuSerial));
                    var description = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, TextColor = Color.Black };
                    description.SetBinding(Label.TextProperty, nameof(InventoryLookupModel.Description));
                    var type = new Label { WidthRequest = 40, TextColor = Color.Black };
                    type.SetBinding(Label.TextProperty, nameof(InventoryLookupModel.InventoryType));

                    return new ViewCell
                    {
                        View = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            Padding = new Thickness(10, 5),
                            Children = { quantity, sku, description, type }
                        }
                    };
                })
            };
            scannedItems.ItemSelected += ScannedItems_ItemSelected;

            expandBtn = new Button { Text = "Scan", HorizontalOptions = LayoutOptions.End };
            expandBtn.Clicked += ExpandBtn_Clicked;

            transferInventoryOutBtn = new Button { Text = "Transfer Inventory Out", BorderWidth = 1 };
            transferInventoryOutBtn.Clicked += TransferInventoryOutBtn_Clicked;

            loadingIndicator = new ActivityIndicator { Color = Color.Black };
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            Content = new StackLayout
            {
                Padding = new Thickness(0, 10),
                Children = { scannedItemTxt, header, scannedItems, expandBtn, transferInventoryOutBtn, loadingIndicator }
            };
        }

        private void ScannedItemTxt_Completed(object sender, EventArgs e)
        {
            // An empty entry, such as a bare Enter press, sends nothing.
            if (scannedItemTxt.Text.IsEmpty())
            {
                return;
            }

            ViewModel.GetScannedItem(scannedItemTxt.Text);
            // Clearing the text readies the entry for the next code.
            scannedItemTxt.Text = "";
        }

        private void ScannedItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting SelectedItem to null below raises ItemSelected again with a null item; this
            // return ends that second call.
            if (e.SelectedItem == null)
            {
                return;
            }

            // Every row must be an InventoryLookupModel, or this cast throws. The item page is
            // built without arguments, so the service's SelectedItem is where this selection is
            // kept.
            Services.TransferInventoryOut.SelectedItem = (InventoryLookupModel)e.SelectedItem;
            ((ListView)sender).SelectedItem = null;
            Navigation.PushAsync(new TransferInventoryOutItemView());
        }

        private async void ExpandBtn_Clicked(object sender, EventArgs e)
        {
            // When camera permission is not granted, the page stays as it is.
            if (!await Utils.CameraPermissions(this))
            {
                return;
            }

            // Handing over the list first gives the camera page the items already entered;
            // OnAppearing reads the list back on return.
            Services.TransferInventoryOut.InventoryRecords = ViewModel.InventoryRecords;
            await Navigation.PushAsync(new TransferInvOutFullScannerView());
        }

        private async void TransferInventoryOutBtn_Clicked(object sender, EventArgs e)
        {
            // A null list and an empty one both count as nothing to send, so the confirmation is
            // not shown for them.
            if (ViewModel.InventoryRecords == null || ViewModel.InventoryRecords.Count <= 0)
            {
                await DisplayAlert("No Items", "You have no scanned items to transfer out.", "Ok");
                return;
            }

            // Only the Yes answer sends the items; No leaves the list as it is.
            if (await DisplayAlert("Transfer Inventory Out", "Are you sure to transfer these scanned items?", "Yes", "No"))
            {
                ViewModel.TransferScannedItem();
            }
        }
    }
}
