/*
 * Runs the screen for receiving a store transfer: a camera preview scans barcodes, and a list
 * below it shows the transfer's line items. OnAppearing either asks the view model to fetch the
 * selected transfer's details or restores the line items and inventory cached in the shared
 * ReceiveStoreTransfer service. OnDisappearing writes the list back to that cache. Each scanned
 * value goes to the view model. Tapping a row stores it in the service and opens a details page.
 * The button asks for confirmation before the view model receives the transfer. InitlizeView
 * places the grid and indicator that CreateControls builds, so those controls must exist before it
 * runs.
 */
using ZendaDex.Core.Controls;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Plugin.SimpleAudioPlayer;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// Page bound to ReceiveStoreTransferScannerViewModel; shared state lives on
    /// Services.ReceiveStoreTransfer, so it outlives this page instance.
    /// </summary>
    public class ReceiveStoreTransferScannerView : BaseContentPage<ReceiveStoreTransferScannerViewModel>, IBaseContentPage
    {
        private Grid halfScreenGrid;
        private Grid tableHeader;
        private ActivityIndicator loadingIndicator;
        public ListView lineItems;
        private FAButton receiveTransfer;
        private CustomCameraPreview zxingPreview;
        private ISimpleAudioPlayer _simpleAudioPlayer;
        private StackLayout loadingStacklayout;

        /// <summary>
        /// Takes the view model's scan toolbar item off this page's toolbar; scanning here goes
        /// through the camera preview instead.
        /// </summary>
        public ReceiveStoreTransferScannerView(IAppServices services) : base(services)
        {
            ((IList<ToolbarItem>)ToolbarItems).Remove(ViewModel.toolbarScanButton);
        }

        public ReceiveStoreTransferScannerView() : base()
        {
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            // The list's rows come from the view model's LineItems, so assigning that property in
            // OnAppearing or OnDisappearing refreshes or empties the list.
            lineItems.SetBinding(ListView.ItemsSourceProperty, new Binding("LineItems"));
            loadingStacklayout.SetBinding(ListView.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ListView.IsVisibleProperty, "IsVisible");


            // The indicator spins and shows from the same IsVisible source, so it only runs while
            // it is visible.
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The title comes from the branding menu captions.
            Title = Services.Branding.MenuCaptions.ReceiveStoreTransfers;
        }

        /// <summary>
        /// Turns scanning on each time the page shows. On a first visit the service cache is null,
        /// so details are fetched and the method returns early. On a later visit, such as coming
        /// back from the details page, the cached line items and inventory are put back on the view
        /// model.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            zxingPreview.IsEnabled = true;
            if(Services.ReceiveStoreTransfer.LineItems == null)
            {
                ViewModel.GetTransferDetails(Services.ReceiveStoreTransfer.SelectedTransfer);
                return;
            }
            ViewModel.LineItems = Services.ReceiveStoreTransfer.LineItems;
            ViewModel.Inventory = Services.ReceiveStoreTransfer.Inventory;
        }

        /// <summary>
        /// Scanning stops while the page is hidden. The line items are saved to the service before
        /// the view model's copy is cleared, so OnAppearing can restore them; reversing these two
        /// steps would cache null.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            zxingPreview.IsEnabled = false;
            Services.ReceiveStoreTransfer.LineItems = ViewModel.LineItems;
            ViewModel.LineItems = null;
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // HandleBarcodeScanned is handed to the preview as its callback and receives each
            // decoded value as a string.
            zxingPreview = CustomCameraPreview.GetCameraPreview(this, HandleBarcodeScanned);
            loadingIndicator = new ActivityIndicator { IsVisible = false, IsRunning = false, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Scale = 2, Color = Color.Black, Opacity = 1 };
            // Black overlay at half opacity that holds the indicator and fills its parent.
            loadingStacklayout = new StackLayout { IsVisible = false, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Black, Opacity = 0.5, Padding = new Thickness(0, 0, 0, 0), Spacing = 0 };
            loadingStacklayout.Children.Add(loadingIndicator);

            loadingStacklayout.SetBinding(ListView.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ListView.IsVisibleProperty, "IsVisible");


            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");
            receiveTransfer = new FAButton("Receive Transfers") { Text = "Receive Transfers", HeightRequest = 20, BorderWidth = 1 };
            // Rows, top to bottom: the camera preview at its own height, then header, list and
            // button in star proportions 10:55:10. For example, 750 units of height left after the
            // preview gives 100, 550 and 100.
            halfScreenGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(20, GridUnitType.Auto)},
                            new RowDefinition { Height = new GridLength(10, GridUnitType.Star)},
                            new RowDefinition { Height = new GridLength(55, GridUnitType.Star)},
                            new RowDefinition { Height = new GridLength(10, GridUnitType.Star)}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}
                        }
            };
            // Header columns share the width in star proportions 30:80:95:45:60:5, 315 parts in
            // all. For example, 630 units of width give 60, 160, 190, 90, 120 and 10.
            tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star)}
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star)},
                            new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star)},
                            new ColumnDefinition { Width = new GridLength(95, GridUnitType.Star)},
                            new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star)},
                            new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star)},
                            new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star)  },
            }
            };
            var labelQtyTr = new Label { WidthRequest = 50, Text = "Qty Tr"};
            var lableSku_Serial = new Label { WidthRequest = 70, Text = "Sku Serial"};
            var labelDescription = new Label { WidthRequest = 95, Text = "Description" };
            var labelQtyRec = new Label { WidthRequest = 55, Text = "Qty Rec" };
            var labelOverShip = new Label { WidthRequest = 80, Text = "Over Ship" };
            var labelempty = new Label { WidthRequest = 5, Text = "" };

            // Each label goes into row 0 at its column index, in the same left-to-right order as
            // the row fields below.
            tableHeader.Children.Add(labelQtyTr, 0, 0);
            tableHeader.Children.Add(lableSku_Serial, 1, 0);
            tableHeader.Children.Add(labelDescription, 2, 0);
            tableHeader.Children.Add(labelQtyRec, 3, 0);
            tableHeader.Children.Add(labelOverShip, 4, 0);
            tableHeader.Children.Add(labelempty, 5, 0);

            // Each row is a horizontal stack sized by WidthRequest rather than by the header's
            // star columns. Its fields run quantity out, SKU, description, quantity in,
            // over-shipment, then an ellipsis icon.
            lineItems = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var qtyOut = new Label { WidthRequest = 40 };
                    // N2 gives two decimals with group separators from the current culture. For
                    // example, 3 shows as 3.00 and 1234.5 as 1,234.50 under an English culture.
                    qtyOut.SetBinding(Label.TextProperty, "QtyOut", stringFormat: "{0:N2}");
                    qtyOut.SetBinding(Label.TextColorProperty, "Color");

                    var descriptionValue = new Label { WidthRequest = 140 };
                    descriptionValue.SetBinding(Label.TextProperty, "Desc");
                    descriptionValue.SetBinding(Label.TextColorProperty, "Color");

                    var skuOrSerial = new Label { WidthRequest = 120 };
                    skuOrSerial.SetBinding(Label.TextProperty, "InventoryType".Equals("S") ? "Serial" : "Sku");
                    skuOrSerial.SetBinding(Label.TextProperty, "Sku");



                    var qtyIn = new Label { WidthRequest = 40 };
                    qtyIn.SetBinding(Label.TextProperty, "QtyIn", stringFormat: "{0:N2}");
                    qtyIn.SetBinding(Label.TextColorProperty, "Red");

                    var overShip = new Label { WidthRequest = 50 };
                    overShip.SetBinding(Label.TextProperty, "OverShipment");
                    overShip.SetBinding(Label.TextColorProperty, "Red");

                    // The icon is a fixed image and has no binding.
                    var icon = new Image { Source = "ellipsis.png", HeightRequest = 20, WidthRequest = 20, Margin = new Thickness(1, 0, 1, 0) };

                    var digCell = new ViewCell();

                    var innerStack = new StackLayout { Orientation = StackOrientation.Horizontal, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand };

                    innerStack.Children.Add(qtyOut);
                    innerStack.Children.Add(skuOrSerial);
                    innerStack.Children.Add(descriptionValue);
                    innerStack.Children.Add(qtyIn);
                    innerStack.Children.Add(overShip);
                    innerStack.Children.Add(icon);
                    digCell.View = innerStack;

                    return digCell;
                })
            };

            // Rows open details on selection; the button starts receiving.
            lineItems.ItemSelected += LineItems_ItemSelected;
            receiveTransfer.Clicked += ReceiveTransfer_Clicked;

            // Preview, header, list and button fill grid rows 0 to 3 in turn.
            halfScreenGrid.Children.Add(zxingPreview.View, 0, 0);
            halfScreenGrid.Children.Add(tableHeader, 0, 1);
            halfScreenGrid.Children.Add(lineItems, 0, 2);
            halfScreenGrid.Children.Add(receiveTransfer, 0, 3);
            // Proportional bounds of 0,0,1,1 with all flags make the grid fill the whole
            // AbsoluteLayout. The indicator gets the same bounds, so its centered options place it
            // mid-page.
            AbsoluteLayout.SetLayoutBounds(halfScreenGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(halfScreenGrid, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);
        }

        /// <summary>
        /// IsLoading is set before any check and is reset on every path once its dialog closes.
        /// </summary>
        private async void ReceiveTransfer_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            // Nothing is sent when there are no details yet or the count is zero.
            if (ViewModel.TransferDetails == null || ViewModel.TransferDetails.LineItems.Count <= 0)
            {
                await DisplayAlert("No Items", "You have no scanned items to receive transfers.", "Ok");
                IsLoading = false;
                return;
            }
            // Only a Yes answer calls ReceiveTransfer. No just clears the loading state.
            var answer = await DisplayAlert("Receive Transfer", "Are you sure that you've received the correct items?", "Yes", "No");
            if (answer)
            {
                ViewModel.ReceiveTransfer();
            }
            IsLoading = false;
        }

        /// <summary>
        /// Clearing SelectedItem below raises this event again with a null item. This guard ends
        /// that second call, so the details page is not pushed twice.
        /// </summary>
        private void LineItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (((ListView)sender).SelectedItem == null)
                return;

            // The chosen row is handed to the details page through the shared service rather than
            // through a constructor argument.
            TransferLineItem selectedItem = (TransferLineItem)e.SelectedItem;
            Services.ReceiveStoreTransfer.SelectedLineItem = selectedItem;


            ((ListView)sender).SelectedItem = null;

            // Clearing the selection first lets the same row be tapped again after returning. The
            // push is not awaited.
            Navigation.PushAsync(new ReceiveStoreTransfersItemDetailsView());
        }

        /// <summary>
        /// Sets the loading state around the view model's scan lookup; the lookup itself decides
        /// what happens to the scanned value.
        /// </summary>
        private void HandleBarcodeScanned(string value)
        {
            IsLoading = true;
            ViewModel.GetScannedItem(value);
            IsLoading = false;
        }

        /// <summary>
        /// The indicator is added after the grid, so it draws on top of it.
        /// </summary>
        public override void InitlizeView()
        {
            base.InitlizeView();
            AbsoluteLayout layout = new AbsoluteLayout();
            layout.Children.Add(halfScreenGrid);
            layout.Children.Add(loadingIndicator);
            Content = layout;
        }
    }
}
