/*
 * Lets the user scan serial numbers for one SKU and add them to a transfer request. Each barcode
 * from the embedded camera preview goes through HandleBarcodeScanned to the view model's
 * CheckSerialsAdded. Tapping a serial puts the list and the chosen serial in
 * Services.ScanForImport and opens ScanSerialsItemView; Done turns every serial into a record in
 * Services.TransferRequest.InventoryRecords and goes back. SetupBindings and InitlizeView use
 * controls made in CreateControls, so they depend on it running first.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.Helpers;
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Controls;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Views
{
    public class TransferRequestScanSerialsView : BaseContentPage<TransferRequestScanSerialsViewModel>
    {
        Grid halfScreenGrid;
        Grid tableHeader;
        ActivityIndicator loadingIndicator;
        public ListView serialsList;
        FAButton submitBtn;
        CustomCameraPreview zxingPreview;
        StackLayout loadingStacklayout;

        public TransferRequestScanSerialsView(IAppServices services) : base(services, null)
        {
            // Barcodes come in through the page's own camera preview, so the view model's toolbar
            // scan button is taken off; ViewModel must already be set by the base constructor
            // here.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public TransferRequestScanSerialsView(IAppServices service, Object data) : base(service, data)
        {
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
            serialsList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("Serials"));
            // Overlay and spinner share one IsVisible flag of the binding context, so raising it
            // both shows the dimmed overlay and starts the spinner.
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
            Title = $"Transfer Request Scan Serials For {ViewModel.CurrentSku}";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The preview is enabled only while this page is on screen; OnDisappearing turns it
            // off again, including when ScanSerialsItemView is pushed on top.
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
            // The preview calls HandleBarcodeScanned with each decoded value; its View is what
            // gets placed in the grid's first row.
            zxingPreview = CustomCameraPreview.GetCameraPreview(this, HandleBarcodeScanned);

            loadingIndicator = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Scale = 2.0,
                Color = Color.Black,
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
                Children = { loadingIndicator }
            };

            loadingStacklayout.SetBinding(StackLayout.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");

            submitBtn = new FAButton("Done")
            {
                Text = "Done",
                HeightRequest = 20,
                BorderWidth = 1
            };

            // Auto ignores the 20, so the first row takes the preview's own height; the other two
            // rows split what remains 60 to 10, giving the list six sevenths and the Done button
            // one seventh.
            halfScreenGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(20, GridUnitType.Auto) }, //zxingPreview
                    new RowDefinition { Height = new GridLength(60, GridUnitType.Star) }, //header + serialsList
                    new RowDefinition { Height = new GridLength(10, GridUnitType.Star) }, //submit button
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },   // serial + sku + qty counter
                }
            };

            tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) },   // serial + sku + qty counter
                }
            };

            Label serialLabel = new Label
            {
                WidthRequest = 80,
                Text = "Serial",
            };
            tableHeader.Children.Add(serialLabel, 0, 0);

            serialsList = new ListView();
            serialsList.ItemSelected += SerialsList_ItemSelected;

            submitBtn.Clicked += SubmitBtn_Clicked;

            halfScreenGrid.Children.Add(zxingPreview.View, 0, 0);
            halfScreenGrid.Children.Add(serialsList, 0, 1);
            halfScreenGrid.Children.Add(submitBtn, 0, 2);

            // Proportional bounds of 0,0,1,1 with all flags stretch the grid across the whole
            // AbsoluteLayout; the spinner gets the same bounds so it sits centered over the grid.
            AbsoluteLayout.SetLayoutBounds(halfScreenGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(halfScreenGrid, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);
        }

        /// <summary>
        /// Busy and loading flags are raised around CheckSerialsAdded and cleared as soon as that
        /// call returns; it is not awaited, so the flags cover only the time the call takes before
        /// returning.
        /// </summary>
        void HandleBarcodeScanned(string value)
        {
            IsBusy = true;
            IsLoading = true;
            ViewModel.CheckSerialsAdded(value);
            IsLoading = false;
            IsBusy = false;
        }

        /// <summary>
        /// Stores the tapped serial and the whole serial list in Services.ScanForImport before
        /// opening ScanSerialsItemView, then clears the selection so the same row can be tapped
        /// again; that clearing raises this event once more with a null item, which the early
        /// return below absorbs.
        /// </summary>
        private void SerialsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // if the SelectedItem is null (which happens when this code is
            // executed as a result OF unselecting the currently selected item)
            // just return without doing anything
            if (((ListView)sender).SelectedItem == null)
            {
                // this is a second time this method has been called.
                // the first time was when the user selected the item.
                // so this method should return without doing anything.
                return;
            }
            Services.ScanForImport.Serials = ViewModel.Serials;
            string selectedSerial = (string)e.SelectedItem;
            Services.ScanForImport.SelectedSerial = selectedSerial;
            Navigation.PushAsync(new ScanSerialsItemView(Services));

            ((ListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Builds one record per scanned serial, copying quantities, keys and text from
        /// ViewModel.SkuRec and setting only Serial and SasPk itself; SkuRec must be non-null
        /// because several fields are read without a null check. With no serials the page simply
        /// closes.
        /// </summary>
        async void SubmitBtn_Clicked(object sender, EventArgs e)
        {
            foreach (string serial in ViewModel.Serials)
            {
                var record = new InventoryLookupModel()
                {
                    AvailableQty = ViewModel.SkuRec.AvailableQty,
                    ComputerQty = ViewModel.SkuRec.ComputerQty,
                    Description = ViewModel.SkuRec?.Description,
                    InventoryType = ViewModel.SkuRec?.InventoryType,
                    ResultType = ViewModel.SkuRec?.ResultType,
                    SadPk = ViewModel.SkuRec.SadPk,
                    SasPk = null,
                    ScanQuantity = ViewModel.SkuRec.ScanQuantity,
                    Serial = serial,
                    Sku = ViewModel.SkuRec?.Sku,
                    SkuPk = ViewModel.SkuRec.SkuPk
                };
                Services.TransferRequest.InventoryRecords.Add(record);

                // Each new record is moved to index 0 right after being added, so the order ends
                // reversed: serials A, B, C end up as C, B, A at the top, ahead of records that
                // were already there.
                MoveItemOnTop(record);
            }
            await Navigation.PopAsync();
        }

        /// <summary>
        /// IndexOf finds the record just added and Move shifts it to the front, pushing every
        /// earlier record down by one.
        /// </summary>
        public void MoveItemOnTop(InventoryLookupModel item)
        {
            var index = Services.TransferRequest.InventoryRecords.IndexOf(item);
            Services.TransferRequest.InventoryRecords.Move(index, 0);
            IsVisible = false;
        }
        public override void InitlizeView()
        {
            base.InitlizeView();
            AbsoluteLayout topLevelLayout = new AbsoluteLayout();
            topLevelLayout.Children.Add(halfScreenGrid);
            topLevelLayout.Children.Add(loadingIndicator);
            Content = topLevelLayout;
        }
    }
}
