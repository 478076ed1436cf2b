/*
 * Code-built page for scanning barcodes into a list of inventory records and importing them as one
 * batch. CreateControls builds every control and wires the scan, selection and import handlers. It
 * has to run before SetupBindings and InitlizeView, which bind and place those same fields. Each
 * decoded barcode goes to the view model's GetScannedItem. Tapping a row hands the current list
 * and the chosen record to the shared ScanForImport service and opens the item edit page. The
 * Import button checks the serial rules, asks for a confirmation and a description, then calls
 * ImportScannedItems.
 */
using System;
using System.Linq;
using ZendaDex.Core.Controls;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class ScanForImportView : BaseContentPage<ScanForImportViewModel>, IBaseContentPage
    {
        Grid halfScreenGrid, tableHeader, receiveInvGrid;
        public ListView scanForImportItems;
        private FAButton importScan;
        private CustomCameraPreview zxingPreview;
        private Button decrementBtn;
        private Button incrementBtn;
        private ISimpleAudioPlayer _simpleAudioPlayer;
        private ActivityIndicator loadingIndicator;
        private StackLayout loadingStacklayout;
        private Switch receiveInventorySwitch;
        private Label receiveInventoryLbl;
        public ScanForImportView(IAppServices services) : base(services)
        {
            //  on create remove the scan toolbar button
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // Rows come from the view model's InventoryRecords, and the item template binds each
            // cell to InventoryLookupModel properties.
            scanForImportItems.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding(nameof(ScanForImportViewModel.InventoryRecords)));
            loadingStacklayout.SetBinding(IsVisibleProperty, new Binding(nameof(ScanForImportViewModel.IsVisible)));
            loadingIndicator.SetBinding(IsVisibleProperty, new Binding(nameof(ScanForImportViewModel.IsVisible)));
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(ScanForImportViewModel.IsVisible)));
            // Switch.IsToggled binds two-way by default, so flipping the switch writes
            // ReceiveInventoryMode. ImportScan_Clicked reads that value to choose which serial
            // rule applies.
            receiveInventorySwitch.SetBinding(Switch.IsToggledProperty, new Binding(nameof(ScanForImportViewModel.ReceiveInventoryMode)));
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The page title comes from the branding captions rather than a fixed string.
            Title = Services.Branding.MenuCaptions.ScanForImport;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Scanning is on only while the page is visible. Pushing the item edit page fires
            // OnDisappearing and turns it off until the user comes back.
            zxingPreview.IsEnabled = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            zxingPreview.IsEnabled = false;
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // The preview calls HandleBarcodeScanned with each decoded value.
            zxingPreview = CustomCameraPreview.GetCameraPreview(this, HandleBarcodeScanned);
            importScan = new FAButton("Import") { Text = "Import", HeightRequest = 20, BorderWidth = 1 };
            // The receive-mode bar and the camera preview size to their content, and the 20 is
            // ignored for Auto rows. Header, list and Import button then split the rest 5:60:10,
            // so the list gets 60/75 = 80% of the remaining height.
            halfScreenGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Auto)},
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Auto)},
                    new RowDefinition { Height = new GridLength(5, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(60, GridUnitType.Star)},
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star)},
                },
                ColumnDefinitions =  {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}
                }
            };

            // receive inventory mode
            receiveInventorySwitch = new Switch { IsToggled = false, VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.Start };
            receiveInventoryLbl = new Label { Text = "Receive Inventory Mode", VerticalOptions = LayoutOptions.CenterAndExpand, HorizontalOptions = LayoutOptions.Start };
            // Columns split 2:1, giving the label two thirds of the width and the switch one
            // third, in a single 40-unit row.
            receiveInvGrid = new Grid
            {
                ColumnSpacing = 2,
                RowSpacing = 0,
                Padding = 5,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition{Height  = 40 }
                },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            receiveInvGrid.Children.Add(receiveInventoryLbl, 0, 0);
            receiveInvGrid.Children.Add(receiveInventorySwitch, 1, 0);

            // Overlay spinner whose visibility and spin follow the view model's IsVisible through
            // the bindings below.
            loadingIndicator = new ActivityIndicator { IsVisible = false, IsRunning = false, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand, Scale = 2, Color = Color.Silver, Opacity = 1 };
            loadingStacklayout = new StackLayout { IsVisible = false, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, BackgroundColor = Color.Black, Opacity = 0.5, Padding = new Thickness(0, 0, 0, 0), Spacing = 0, Children = { loadingIndicator } };

            loadingStacklayout.SetBinding(IsVisibleProperty, new Binding(nameof(ScanForImportViewModel.IsVisible)));
            loadingIndicator.SetBinding(IsVisibleProperty, new Binding(nameof(ScanForImportViewModel.IsVisible)));
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(ScanForImportViewModel.IsVisible)));

            // Five star columns in the ratio 30:80:100:30:20, 260 in all, so Qty gets about 11.5%
            // of the width and Description about 38%.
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
                    new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star)}
                }
            };

            var qty = new Label { WidthRequest = 30, Text = "Qty" };
            var skuSerial = new Label { WidthRequest = 80, Text = "Sku/Serial" };
            var description = new Label { WidthRequest = 100, Text = "Description" };
            var invType = new Label { WidthRequest = 30, Text = "Type" };
            var placeholder = new Label { WidthRequest = 20, Text = "" };

            tableHeader.Children.Add(qty, 0, 0);
            tableHeader.Children.Add(skuSerial, 1, 0);
            tableHeader.Children.Add(description, 2, 0);
            tableHeader.Children.Add(invType, 3, 0);
            tableHeader.Children.Add(placeholder, 4, 0);

            // Each row is a horizontal StackLayout whose labels use their own width requests, not
            // the header grid's star columns. Only the order Qty, Sku/Serial, Description, Type
            // matches the header.
            scanForImportItems = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {
                    var quantity = new Label { WidthRequest = 30 };
                    quantity.SetBinding(Label.TextProperty, new Binding(nameof(InventoryLookupModel.ScanQuantity)));

                    var name = new Label { WidthRequest = 150 };
                    name.SetBinding(Label.TextProperty, new Binding(nameof(InventoryLookupModel.Description)));

                    var sku = new Label { WidthRequest = 100 };
                    sku.SetBinding(Label.TextProperty, new Binding(nameof(InventoryLookupModel.SkuSerial)));

                    var type = new Label { WidthRequest = 40 };
                    type.SetBinding(Label.TextProperty, new Binding(nameof(InventoryLookupModel.InventoryType)));

                    decrementBtn = new Button { Text = "-", HeightRequest = 20, BorderWidth = 1, IsVisible = false };
                    
                    incrementBtn = new Button { Text = "+", HeightRequest = 20, BorderWidth = 1, IsVisible = false };

                    // The ellipsis image has no tap handler of its own. A tap anywhere on the row
                    // raises ItemSelected, which opens the edit page where quantity changes and
                    // delete are offered.
                    var deleteImg = new Image { Source = "ellipsis.png", HeightRequest = 20, WidthRequest = 20, Margin = new Thickness(1, 0, 1, 0) };

                    return new ViewCell
                    {
                        View = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                quantity,
                                sku,
                                name,
                                type,
                                deleteImg
                            }
                        }
                    };
                })
            };

            scanForImportItems.ItemSelected += PhysicalInventoryItems_ItemSelected;
            
            importScan.Clicked += ImportScan_Clicked;
            

            // Children go into column 0 at rows 0 to 4, in the top-to-bottom order the row
            // definitions expect.
            halfScreenGrid.Children.Add(receiveInvGrid, 0, 0);
            halfScreenGrid.Children.Add(zxingPreview.View, 0, 1);
            halfScreenGrid.Children.Add(tableHeader, 0, 2);
            halfScreenGrid.Children.Add(scanForImportItems, 0, 3);
            halfScreenGrid.Children.Add(importScan, 0, 4);

            // With AbsoluteLayoutFlags.All the rectangle is proportional, so (0,0,1,1) stretches
            // the grid over the whole AbsoluteLayout. The indicator below gets the same full-size
            // bounds.
            AbsoluteLayout.SetLayoutBounds(halfScreenGrid, new Rectangle(0f, 0f, 1, 1));
            AbsoluteLayout.SetLayoutFlags(halfScreenGrid, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0f, 0f, 1f, 1f));
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);
        }

        /// <summary>
        /// Validation order matters: in receive mode any record with a serial blocks the import,
        /// otherwise only "S" type records without a serial block it. Each early return clears
        /// IsLoading first, because the final reset at the end is skipped.
        /// </summary>
        private async void ImportScan_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;
            // A null or empty list only shows the alert and then falls through to the reset at the
            // end.
            if (ViewModel.InventoryRecords == null || ViewModel.InventoryRecords.Count <= 0)
            {
                await DisplayAlert("No Items", "You have no scanned items to import.", "Ok");
            }
            else
            {   // check if serial items
                if (ViewModel.ReceiveInventoryMode)
                {
                    // items with serials are not allowed in receive inventory mode
                    var invExist = ViewModel.InventoryRecords.Where(o => !string.IsNullOrEmpty(o.Serial)).ToList();
                    if (invExist.Any())
                    {
                        IsLoading = false;
                        await DisplayAlert("Alert!", "Serialized items detected. Please remove serialize items to continue in Receive Inventory Mode", "Ok");
                        return;
                    }
                } else
                {
                    // Type "S" records need a serial before import outside receive mode; only these
                    // rows are flagged, and other types pass with or without one.
                    var invExist = ViewModel.InventoryRecords.Where(o => o.InventoryType == "S" && string.IsNullOrEmpty(o.Serial)).ToList();
                    if (invExist.Any())
                    {
                        IsLoading = false;
                        await DisplayAlert("Alert!", "Serial skus detected with no serial numbers. Please remove these items to continue.", "Ok");
                        return;
                    }
                }

                // Reached only when the current mode's check flagged nothing. Answering No falls
                // through to the final reset without importing.
                bool answer = await DisplayAlert("Import", "Are you sure to import these scanned items?", "Yes", "No");
                if (answer)
                {
                    // The title is empty, the length is unlimited (-1), and the box starts filled
                    // with "Scan for Import". Pressing OK without editing therefore imports under
                    // that description.
                    var inputResult = await DisplayPromptAsync(string.Empty, "Input import description", "OK", "Cancel", "Scan for Import", -1, null, "Scan for Import");
                    // Cancel returns null and a cleared box returns empty, and either one ends the
                    // handler without importing.
                    if (!string.IsNullOrEmpty(inputResult))
                    {
                        ViewModel.ImportScannedItems(inputResult);
                    } else
                    {
                        IsLoading = false;
                        return;
                    }
                    
                }
                
            }
            IsLoading = false;
        }


        private void PhysicalInventoryItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // avoid casting null types, throws exception
            if ((sender as ListView).SelectedItem == null)
            {
                return;
            }

            // The null check above also handles the second ItemSelected event raised when the
            // selection is cleared below.
            var item = (InventoryLookupModel)e.SelectedItem;
            // The edit page receives no constructor arguments. The list and the chosen record are
            // therefore placed on the shared ScanForImport service before that page is
            // constructed.
            Services.ScanForImport.InventoryRecords = ViewModel.InventoryRecords;
            Services.ScanForImport.SelectedItem = item;
            // PushAsync is not awaited. Clearing SelectedItem right after lets the same row be
            // tapped again, since ItemSelected fires only when the selection changes.
            Navigation.PushAsync(new ScanForImportItemView());
            (sender as ListView).SelectedItem = null;
        }

        private void HandleBarcodeScanned(string value)
        {
            // IsLoading brackets the GetScannedItem call and is cleared as soon as that call
            // returns.
            IsLoading = true;
            ViewModel.GetScannedItem(value);
            IsLoading = false;
        }


        public override void InitlizeView()
        {
            base.InitlizeView();
            // Uses fields built in CreateControls, so that method must already have run.
            var layout = new AbsoluteLayout();

            // The grid is added first and the indicator second, so the spinner draws over the list
            // and the camera preview.
            layout.Children.Add(halfScreenGrid);
            layout.Children.Add(loadingIndicator);

            Content = layout;
        }
    }
}
