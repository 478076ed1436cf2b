/*
 * Page for scanning the serial numbers of one SKU with an embedded camera preview, then editing
 * them and turning them into inventory records. Each decoded barcode is appended to the view
 * model's Serials collection and brought to the top. Tapping a serial stores the list and the
 * chosen value on the shared ScanForImport service and opens ScanSerialsItemView. Done builds one
 * InventoryLookupModel per serial from SkuRec, puts each at the front of
 * ScanForImport.InventoryRecords, and pops the page.
 */
using System;

using Xamarin.Forms;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using System.Collections.Generic;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using ZendaDex.Core.Models;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using System.Linq;
using ZendaDex.Core.CustomControls;

namespace ZendaDex.Core.Views
{
    public class ScanForImportScanSerialsView : BaseContentPage<ScanForImportScanSerialsViewModel>, IBaseContentPage
    {
        Grid halfScreenGrid;
        Grid tableHeader;
        ActivityIndicator loadingIndicator;

        public ListView serialsList;
        FAButton submitBtn;
        CustomCameraPreview zxingPreview;

        StackLayout loadingStacklayout;
        /// <summary>
        /// Removes the view model's scan toolbar item, so scanning on this page happens only
        /// through the embedded preview.
        /// </summary>
        public ScanForImportScanSerialsView(IAppServices services) : base(services)
        {
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public ScanForImportScanSerialsView(IAppServices service, object data) : base(service, data)
        {
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        /// <summary>
        /// Dereferences serialsList and the loading controls, so it must run after CreateControls
        /// has built them. The overlay and spinner both follow the binding context's IsVisible
        /// value, which also starts and stops the spinner.
        /// </summary>
        public override void SetupBindings()
        {
            base.SetupBindings();
            serialsList.SetBinding(ListView.ItemsSourceProperty, new Binding("Serials"));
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
            Title = "Scan Serials For " + ViewModel.CurrentSku;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Paired with OnDisappearing, which disables the preview, so the camera is active only
            // while this page is visible, including after returning from ScanSerialsItemView.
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
            // The factory registers HandleBarcodeScanned as the callback for decoded barcodes; the
            // returned object's View is what gets placed in the grid.
            zxingPreview = CustomCameraPreview.GetCameraPreview(this, HandleBarcodeScanned);

            loadingIndicator = new ActivityIndicator
            {
                IsVisible = false,
                IsRunning = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Scale = 2,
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
            loadingStacklayout.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");
            loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisible");

            submitBtn = new FAButton("Done")
            {
                Text = "Done",
                HeightRequest = 20,

                BorderWidth = 1

            };

            // The first row is sized by the camera preview, and the remaining height is split
            // 60:10 between the list and Done. For example, 700 units left after the preview give
            // the list 600 and the button 100.
            halfScreenGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions = {
                     new RowDefinition{Height = new GridLength(20, GridUnitType.Auto)},
                     new RowDefinition{Height = new GridLength(60, GridUnitType.Star)},
                     new RowDefinition{Height = new GridLength(10, GridUnitType.Star)},

                },
                ColumnDefinitions = {
                     new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                }
            };
            tableHeader = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                RowDefinitions = {
                     new RowDefinition{Height = new GridLength(1, GridUnitType.Star)},
                },
                ColumnDefinitions = {
                     new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) }
                }
            };

            var header = new Label
            {
                WidthRequest = 80,
                Text = "Serial",

            };
            tableHeader.Children.Add(header, 0, 0);

            serialsList = new ListView
            {
            };

            serialsList.ItemSelected += SerialsList_ItemSelected;
            submitBtn.Clicked += SubmitBtn_Clicked;
            halfScreenGrid.Children.Add(zxingPreview.View, 0, 0);
            halfScreenGrid.Children.Add(serialsList, 0, 1);
            halfScreenGrid.Children.Add(submitBtn, 0, 2);
            // Proportional bounds (0,0,1,1) with all flags make the grid fill the whole
            // AbsoluteLayout; the spinner below gets the same bounds.
            AbsoluteLayout.SetLayoutBounds(halfScreenGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(halfScreenGrid, AbsoluteLayoutFlags.All);

            AbsoluteLayout.SetLayoutBounds(loadingIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(loadingIndicator, AbsoluteLayoutFlags.All);

        }


        void HandleBarcodeScanned(string value)
        {
            // Nothing checks for a repeated barcode, so scanning the same value twice adds a
            // second entry.
            IsBusy = true;
            IsLoading = true;

            ViewModel.Serials.Add(value);
            ViewModel.MoveItemOnTop(value);

            IsLoading = false;
            IsBusy = false;
        }

        void SerialsList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing SelectedItem at the end of this handler raises ItemSelected again with
            // null; this check ends that second call.
            if (((ListView)sender).SelectedItem == null)
            {
                return;
            }
            // ScanSerialsItemView works on the shared ScanForImport service, not on this view
            // model, so the current Serials collection and the tapped value are stored there
            // before navigating.
            Services.ScanForImport.Serials = ViewModel.Serials;
            var selectedSerial = (string)e.SelectedItem;
            Services.ScanForImport.SelectedSerial = selectedSerial;
            Navigation.PushAsync(new ScanSerialsItemView(Services));
            ((ListView)sender).SelectedItem = null;
        }

        async void SubmitBtn_Clicked(object sender, System.EventArgs e)
        {
            // Every record copies the same SkuRec fields and differs only in Serial; SasPk is left
            // null.
            foreach (var serial in ViewModel.Serials)
            {
                var newRecord = new InventoryLookupModel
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
                Services.ScanForImport.InventoryRecords.Add(newRecord);
                // Each record is moved to index 0 as it is added, so the serials end up reversed
                // ahead of older records: serials A, B give B, A, then the existing entries.
                MoveItemOnTop(newRecord);
            }
            await Navigation.PopAsync();
        }

        public void MoveItemOnTop(InventoryLookupModel item)
        {
            // IndexOf locates the record just added, and Move shifts it to the front while pushing
            // the others down by one. IsVisible is set to false on every call.
            int index = Services.ScanForImport.InventoryRecords.IndexOf(item);
            Services.ScanForImport.InventoryRecords.Move(index, 0);
            IsVisible = false;
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // The spinner is added after the grid, so it draws above it when visible.
            Content = new AbsoluteLayout { Children = { halfScreenGrid, loadingIndicator } };

        }
    }
}
