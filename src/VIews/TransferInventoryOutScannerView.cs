/*
 * Builds a barcode-scanning page for transferring inventory out, with a camera preview at the top,
 * a column header, a list of scanned records and a transfer button stacked in one grid. Each scan
 * goes from the camera callback to ViewModel.GetScannedItem, and the button asks for confirmation
 * before calling ViewModel.TransferScannedItem. Tapping a row stores that record in the shared
 * TransferInventoryOut service and opens the item page. The fields are created in CreateControls,
 * bound in SetupBindings and placed in InitlizeView, so the later two depend on CreateControls
 * having run first.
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
    public class TransferInventoryOutScannerView : BaseContentPage<TransferInventoryOutScannerViewModel>, IBaseContentPage
    {
        #region "Fields"

        /// <summary>
        /// Root grid of four rows: camera preview, header, list and button, in that order.
        /// </summary>
        private Grid halfScreenGrid;
        private Grid tableHeader;
        /// <summary>
        /// Its items come from the view model's InventoryRecords through the binding set in
        /// SetupBindings.
        /// </summary>
        public ListView scanForImportItems;
        private FAButton transferInventoryOutBtn;
        /// <summary>
        /// Camera preview that reports each decoded barcode to HandleBarcodeScanned.
        /// </summary>
        private CustomCameraPreview zxingPreview;
        private Button decrementBtn;
        private Button incrementBtn;
        private ISimpleAudioPlayer _simpleAudioPlayer;
        /// <summary>
        /// Spinner that sits over the whole page in the absolute layout built by InitlizeView.
        /// </summary>
        private ActivityIndicator loadingIndicator;
        private StackLayout loadingStacklayout;
        #endregion

        #region "Constructors"
        public TransferInventoryOutScannerView(IAppServices services) : base(services)
        {
            // The toolbar scan button is taken off this page.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public TransferInventoryOutScannerView() { }
        #endregion

        #region Setup View
        public override void SetupBindings()
        {
            base.SetupBindings();

            // The binding path is resolved against the page's binding context, so the list updates
            // only if that object raises change notices for InventoryRecords.
            scanForImportItems.SetBinding(ListView.ItemsSourceProperty, new Binding(nameof(ViewModel.InventoryRecords)));

            // The path "IsVisible" is looked up on each control's binding context, not on the
            // control itself.
            loadingStacklayout.SetBinding(StackLayout.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");
        } 

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Scanner";
        }
        /// <summary>
        /// The camera preview is turned on only while the page is shown; OnDisappearing turns it
        /// off again.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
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
            // The preview gets this page and the scan callback, so every decoded value flows into
            // HandleBarcodeScanned.
            zxingPreview = CustomCameraPreview.GetCameraPreview(this, HandleBarcodeScanned);

            transferInventoryOutBtn = new FAButton("Transfer Inventory Out")
            {
                Text = "Transfer Inventory Out",
                HeightRequest = 20,
                BorderWidth = 1
            };


            // The first row sizes to the camera view and the other three share the remaining
            // height 5:60:10; with 750 units left over that gives 50 to the header, 600 to the
            // list and 100 to the button.
            halfScreenGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition{ Height = new GridLength(20, GridUnitType.Auto)        },
                    new RowDefinition{ Height = new GridLength(5, GridUnitType.Star)        },
                    new RowDefinition{ Height = new GridLength(60, GridUnitType.Star)    },
                    new RowDefinition{ Height = new GridLength(10, GridUnitType.Star)                }
                },
                ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star) }
                    },
            };

            // Scaled to twice its size and centered, so it shows in the middle of the full-page
            // area it is given in CreateControls.
            loadingIndicator = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Scale = 2.0,
                Color = Color.Silver,
                Opacity = 1
            };
            loadingStacklayout = new StackLayout
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                Opacity = 0.5,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Children =
                    {
                        loadingIndicator
                    },
            };
            loadingStacklayout.SetBinding(StackLayout.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");



            // Column weights 30:80:100:30:20 (total 260) set the header proportions; the last
            // column is blank and stands above each row's ellipsis image.
            tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition{ Height = new GridLength(1, GridUnitType.Star)        },
                },
                ColumnDefinitions =
                    {
                        new ColumnDefinition{ Width = new GridLength(30, GridUnitType.Star) },
                        new ColumnDefinition{ Width = new GridLength(80, GridUnitType.Star) },
                        new ColumnDefinition{ Width = new GridLength(100, GridUnitType.Star) },
                        new ColumnDefinition{ Width = new GridLength(30, GridUnitType.Star) },
                        new ColumnDefinition{ Width = new GridLength(20, GridUnitType.Star) }
                    },
            };
            var label = new Label { WidthRequest = 30, Text = "Qty" };
            var label1 = new Label { WidthRequest = 80, Text = "Sku/Serial" };
            var label2 = new Label { WidthRequest = 100, Text = "Description" };
            var label3 = new Label { WidthRequest = 30, Text = "Type" };
            var label4 = new Label { WidthRequest = 20, Text = "" };

            tableHeader.Children.Add(label, 0, 0);
            tableHeader.Children.Add(label1, 1, 0);
            tableHeader.Children.Add(label2, 2, 0);
            tableHeader.Children.Add(label3, 3, 0);
            tableHeader.Children.Add(label4, 4, 0);

            // Each row shows quantity, sku, description, type and an ellipsis image in the same
            // left-to-right order as the header, but with fixed widths rather than the header's
            // star columns.
            scanForImportItems = new ListView
            {
                ItemTemplate = new DataTemplate(() =>
                {

                    // ScanQuantity is what the row shows as the quantity, not a stock count.
                    var lblquantity = new Label { WidthRequest = 30 };
                    lblquantity.SetBinding(Label.TextProperty, nameof(InventoryLookupModel.ScanQuantity));
                    var lblDescription = new Label { WidthRequest = 150 };
                    lblDescription.SetBinding(Label.TextProperty, nameof(InventoryLookupModel.Description));
                    var lblSku = new Label { WidthRequest = 100 };
                    lblSku.SetBinding(Label.TextProperty, nameof(InventoryLookupModel.Sku));
                    var lblInventoryType = new Label { WidthRequest = 40 };
                    lblInventoryType.SetBinding(Label.TextProperty, nameof(InventoryLookupModel.InventoryType));
                    decrementBtn = new Button { Text = "-", HeightRequest = 20, BorderWidth = 1, IsVisible = false };
                    incrementBtn = new Button { Text = "+", HeightRequest = 20, BorderWidth = 1, IsVisible = false };
                    Image image = new Image { Source = "ellipsis.png", HeightRequest = 20, WidthRequest = 20, Margin = new Thickness(1, 0, 1, 0) };


                    return new ViewCell
                    {
                        View = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Children =
                            {
                                lblquantity,
                                lblSku,
                                lblDescription,
                                lblInventoryType,
                                image,
                            }
                        }
                    };
                })
            };


            // Selecting a row opens the item page for that record.
            scanForImportItems.ItemSelected += PhysicalInventoryItems_ItemSelected;
            transferInventoryOutBtn.Clicked += TransferInventoryOutBtn_Clicked;

            // Column index is always 0 because the grid has one column; the second number picks
            // the row.
            halfScreenGrid.Children.Add(zxingPreview.View, 0, 0);
            halfScreenGrid.Children.Add(tableHeader, 0, 1);
            halfScreenGrid.Children.Add(scanForImportItems, 0, 2);
            halfScreenGrid.Children.Add(transferInventoryOutBtn, 0, 3);

            // Proportional flags with bounds 0,0,1,1 make the grid fill the whole absolute layout.
            AbsoluteLayout.SetLayoutBounds(halfScreenGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(halfScreenGrid, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);
        }

        /// <summary>
        /// Both the empty-list path and the confirm path set IsLoading back to false before the
        /// handler ends.
        /// </summary>
        private async void TransferInventoryOutBtn_Clicked(object sender, EventArgs e)
        {
            IsLoading = true;

            // A null list and an empty list are treated alike, so the user sees the same alert and
            // nothing is transferred.
            if (ViewModel.InventoryRecords == null || ViewModel.InventoryRecords.Count <= 0)
            {
                await DisplayAlert("No Items", "You have no scanned items to transfer out.", "Ok");
                IsLoading = false;
                return;
            }

            // Declining the prompt leaves the scanned records in place and only clears the loading
            // flag.
            bool answer = await DisplayAlert("Transfer Inventory Out", "Are you sure to transfer these scanned items?", "Yes", "No");
            if (answer)
            {
                ViewModel.TransferScannedItem();
            }

            IsLoading = false;
        }

        /// <summary>
        /// Clearing SelectedItem at the end lets the same row be tapped again, and it fires this
        /// handler a second time with no selection, which the null check stops.
        /// </summary>
        private void PhysicalInventoryItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (((ListView)sender).SelectedItem == null)
                return;

            // The cast assumes every list item is an InventoryLookupModel, as the InventoryRecords
            // binding supplies.
            var inventory = (InventoryLookupModel)e.SelectedItem;
            // The detail page is built with no arguments, so the chosen item is passed through the
            // shared TransferInventoryOut service and must be set before the push.
            Services.TransferInventoryOut.SelectedItem = inventory;
            Navigation.PushAsync(new TransferInventoryOutItemView());
            ((ListView)sender).SelectedItem = null;
        }
        /// <summary>
        /// Receives the raw decoded text from the camera preview; the lookup of the item is done by
        /// the view model.
        /// </summary>
        private void HandleBarcodeScanned(string value)
        {
            // IsLoading is set before and cleared after a call that is not awaited here.
            IsLoading = true;
            ViewModel.GetScannedItem(value);
            IsLoading = false;
        }
        #endregion region
        /// <summary>
        /// Grid and spinner share one absolute layout; the spinner is added second, so it is drawn
        /// on top of the grid.
        /// </summary>
        public override void InitlizeView()
        {
            base.InitlizeView();
             
            var abaMainLayout = new AbsoluteLayout();
            abaMainLayout.Children.Add(halfScreenGrid);
            abaMainLayout.Children.Add(loadingIndicator);

            Content = abaMainLayout;
        }
    }
}
