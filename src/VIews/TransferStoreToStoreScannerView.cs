/*
 * Builds a store-to-store transfer screen in code: a camera preview on top, a header row, a list
 * of scanned inventory records, and cancel and transfer buttons, with a loading indicator layered
 * over them. Each barcode the preview decodes goes to the view model, whose InventoryRecords fill
 * the list. Tapping a row stores it on the shared TransferStoreToStore service and opens
 * TransferStoreToStoreItemDetailsView. The transfer button asks for confirmation and submits
 * through the view model, then opens TransferStoreToStoreErrorItemsView when that call returns
 * true. The service also carries the two locations and the previous page name, which OnAppearing
 * checks.
 */
using System;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Models;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.CustomControls;

namespace ZendaDex.Core.Views
{
    public class TransferStoreToStoreScannerView : BaseContentPage<TransferStoreToStoreScannerViewModel>, IBaseContentPage
    {
        Grid halfScreenGrid;
        Grid tableHeader;
        Grid buttons;

        public ListView transferStoreToStoreItems;
        FAButton cancelTransfer, transferItems;
        CustomCameraPreview zxingPreview;
        ActivityIndicator loadingIndicator;
        StackLayout loadingStacklayout;

        public TransferStoreToStoreScannerView(IAppServices services) : base(services)
        {
            // Scanning on this page goes through the embedded preview, so the view model's scan
            // button is removed from the toolbar.
            this.ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public TransferStoreToStoreScannerView()
        {
            this.ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        /// <summary>
        /// The list's ItemsSource follows InventoryRecords, so rows change whenever that property
        /// or collection notifies.
        /// </summary>
        public override void SetupBindings()
        {
            base.SetupBindings();
            transferStoreToStoreItems.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "InventoryRecords");
            // One source property, IsVisible, drives the overlay, the spinner's visibility and its
            // animation, so the spinner runs only while it is shown.
            loadingStacklayout.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The title comes from branding captions rather than a literal.
            this.Title = Services.Branding.MenuCaptions.TransferStoreToStoreScannerView;
        }

        protected override void OnAppearing()
        {
            Console.WriteLine("Entering TransferStoreToStoreScannerView - OnAppearing");
            base.OnAppearing();
            // The camera is active only while the page is on screen; OnDisappearing turns it off
            // again, including when the details or error pages are pushed on top.
            zxingPreview.IsEnabled = true;
            Console.WriteLine("Exiting TransferStoreToStoreScannerView - OnAppearing");
            // The null check runs first so Equals is never called on null. This branch runs on
            // every appearance, including returns from pushed pages, for as long as PreviousPage
            // holds that value.
            if (Services.TransferStoreToStore.PreviousPage != null && Services.TransferStoreToStore.PreviousPage.Equals("View Transfer Request"))
            {
                Services.TransferStoreToStore.LocationFrom = Services.TransferStoreToStore.SelectedTransfer.From;
                Services.TransferStoreToStore.LocationTo = Services.TransferStoreToStore.SelectedTransfer.To;
                ViewModel.ProcessViewTransferRequest();
            }
        }
        protected override void OnDisappearing()
        {
            Console.WriteLine("Entering TransferStoreToStoreScannerView - OnDisappearing");
            base.OnDisappearing();
            zxingPreview.IsEnabled = false;
            Console.WriteLine("Exiting TransferStoreToStoreScannerView - OnDisappearing");
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // Each decoded barcode is delivered to HandleBarcodeScanned.
            zxingPreview = CustomCameraPreview.GetCameraPreview(this, HandleBarcodeScanned);

            loadingIndicator = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Scale = 2,
                Color = Color.Silver,
                Opacity = 1,
            };

            loadingStacklayout = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Opacity = .5,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                {
                    loadingIndicator
                }
            };
            // These bindings are also set in SetupBindings to the same IsVisible source.
            loadingStacklayout.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");

            //************************ Bottom Buttons Start ********************
            transferItems = new FAButton("Transfer " + Services.TransferStoreToStore.LocationFrom.Desc + " to " + Services.TransferStoreToStore.LocationTo.Desc)
            {
                Text = "Transfer " + Services.TransferStoreToStore.LocationFrom.Desc + " to " + Services.TransferStoreToStore.LocationTo.Desc,
                HeightRequest = 15,
                BorderWidth = 1,
                TextColor = Color.Black,
                Margin = 1,
            };

            // The transfer caption above is a plain string built here from LocationFrom and
            // LocationTo. Both must already be set when controls are created, and assigning them
            // later in OnAppearing does not change the caption.
            cancelTransfer = new FAButton("Cancel Transfer")
            {
                Text = "Cancel Transfer",
                HeightRequest = 15,
                BorderWidth = 1,
                Margin = 1,
            };

            //************************ Bottom Buttons End *****************

            halfScreenGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(20, GridUnitType.Auto)},
                    new RowDefinition {Height = new GridLength(5, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(60, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(10, GridUnitType.Star)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1, GridUnitType.Star)}
                },
            };

            // Star widths 2:3 give Cancel two fifths and Transfer three fifths of the row; on a
            // 500-unit width that is 200 and 300.
            buttons = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0,
                RowDefinitions =
                { new RowDefinition() },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(2, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(3, GridUnitType.Star)}
                }
            };

            // Cancel goes in column 0 and Transfer in column 1.
            buttons.Children.Add(cancelTransfer, 0, 0);
            buttons.Children.Add(transferItems, 1, 0);

            // Five star columns in the ratio 30:80:100:30:20, out of 260 total. The list rows do
            // not use this grid: they lay out their own fixed-width labels, so header and row
            // widths must be changed separately.
            tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(30, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(80, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(100, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(30, GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(20, GridUnitType.Star)}
                }
            };

            Label lblQuantity = new Label { WidthRequest = 30, Text = "Qty" };
			Label lblSearch = new Label { WidthRequest = 80, Text = "Sku/Serial" };
			Label lblDesc = new Label { WidthRequest = 100, Text = "Description" };
            Label lblType = new Label { WidthRequest = 30, Text = "Type" };
            Label lblEllipsis = new Label { WidthRequest = 20, Text = "" };

			// The header order Qty, Sku/Serial, Description, Type matches the order of labels in
			// each row below, plus an empty column above the ellipsis image.
			tableHeader.Children.Add(lblQuantity, 0, 0);
			tableHeader.Children.Add(lblSearch, 1, 0);
			tableHeader.Children.Add(lblDesc, 2, 0);
            tableHeader.Children.Add(lblType, 3, 0);
            tableHeader.Children.Add(lblEllipsis, 4, 0);

            //************************ ListView Content Start *******************
            transferStoreToStoreItems = new ListView() {
                ItemTemplate = new DataTemplate(() => {
                    // The template runs once per created cell and binds each label to a property
                    // of that row's item.
                    Label qty = new Label { WidthRequest = 30 };
                    qty.SetBinding(Label.TextProperty, "ScanQuantity");

                    Label name = new Label { WidthRequest = 150 };
                    name.SetBinding(Label.TextProperty, "Description");

                    Label serial = new Label { WidthRequest = 100 };
                    serial.SetBinding(Label.TextProperty, "SkuSerial");

                    Label code = new Label { WidthRequest = 40 };
                    code.SetBinding(Label.TextProperty, "InventoryType");

                    Image ellipsis = new Image()
                    {
                        Source = "ellipsis.png",
                        HeightRequest = 20,
                        WidthRequest = 20,
                        Margin = new Thickness(1, 0, 1, 0),
                    };

                    // Children go qty, serial, name, code, then the ellipsis, which is the order
                    // that follows the header.
                    var tvc = new ViewCell
                    {
                        View = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children = //horizontal stackLayout
                                        {
                                            qty,
                                            serial,
                                            name,
                                            code,
                                            ellipsis
                                        }
                        }
                    };
                    return tvc;
                }
            )};

            // Handlers are attached once, when controls are created.
            transferStoreToStoreItems.ItemSelected += TransferStoreToStoreItems_ItemSelected;
            transferItems.Clicked += TransferItems_Clicked;
            cancelTransfer.Clicked += CancelTransfer_Clicked;

            // Row 0 is Auto, so the camera view takes its own height and the 20 has no effect. The
            // header, list and buttons split what remains 5:60:10; for example, 750 units left
            // gives 50, 600 and 100.
            halfScreenGrid.Children.Add(zxingPreview.View, 0, 0);
            halfScreenGrid.Children.Add(tableHeader, 0, 1);
            halfScreenGrid.Children.Add(transferStoreToStoreItems, 0, 2);
            halfScreenGrid.Children.Add(buttons, 0, 3);

            // Proportional bounds (0,0,1,1) with All flags make the grid fill the whole
            // AbsoluteLayout.
            AbsoluteLayout.SetLayoutBounds(halfScreenGrid, new Rectangle(0.0, 0.0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(halfScreenGrid, AbsoluteLayoutFlags.All);

            // The indicator gets the same full-size bounds, so when visible it sits over the
            // entire screen.
            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0.0, 0.0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);
        }

        async void CancelTransfer_Clicked(object sender, EventArgs e)
        {
            // With nothing scanned the page closes without asking; otherwise it closes only after
            // a Yes.
            if(ViewModel.GetTotalItemQuantityCount() > 0)
            {
                var result = await DisplayAlert("Cancel", "Are you sure to cancel " + ViewModel.TotalQuantityCount.ToString() +
                                          " item quantity scanned?", "Yes", "No");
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

        void TransferStoreToStoreItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end raises ItemSelected again with null, and this early
            // return ignores that second event. Clearing it also lets the same row be tapped
            // again.
            if(((ListView)sender).SelectedItem == null)
            {
                return;
            }
            // A list item that is not an InventoryLookupModel makes this cast throw.
            var selectedItem = (InventoryLookupModel)e.SelectedItem;
            // The item is stored on the shared service before the details page is built.
            Services.TransferStoreToStore.SelectedItem = selectedItem;

            // The push is not awaited, so the selection is cleared right away.
            Navigation.PushAsync(new TransferStoreToStoreItemDetailsView());
            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// The decoded string is passed on unchanged.
        /// </summary>
        void HandleBarcodeScanned(string value)
        {
            ViewModel.GetScannedItem(value);
        }

        async void TransferItems_Clicked(object sender, EventArgs e)
        {
            // Loading stays on for the whole handler, including while the dialogs wait for an
            // answer.
            IsLoading = true;

            // Both a null collection and an empty one stop here with a message, and nothing is
            // submitted.
            if (ViewModel.InventoryRecords == null || ViewModel.InventoryRecords.Count <= 0)
            {
                await DisplayAlert("No Items", "You have no scanned items to transfer.", "Ok");
            }
            else
            {
                var result = await DisplayAlert("Transfer Item", "Are you sure to submit Store to Store Transfer items?", "Yes", "No");
                if (result)
                {
                    // Only a true result opens the error-items page; a false result keeps the user
                    // on this page.
                    if (ViewModel.TransferScannedItems())
                    {
                        await Navigation.PushAsync(new TransferStoreToStoreErrorItemsView());
                    }
                }
            }
            // Cleared only after any navigation above has been awaited.
            IsLoading = false;
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // Later children draw on top, so the indicator covers the grid while it is visible.
            // CreateControls must already have created both of them.
            var grid = new AbsoluteLayout();
            grid.Children.Add(halfScreenGrid);
            grid.Children.Add(loadingIndicator);
            Content = grid;
        }
    }
}
