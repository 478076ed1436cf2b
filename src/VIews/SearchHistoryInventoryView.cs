/*
 * Lists inventory history records in a grid that is filled from a search box. Tapping a row opens
 * a popup for that record, and a long press requests a receipt PDF for the record and opens it in
 * a PDF view. When the page appears, a search string left in the search inventory service is
 * loaded and shown in the box. That string is cleared when the page disappears, so it is used
 * once. Typed searches reach the same LoadSearchInventory call through HandleSearchAction.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.DataGrid;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.TabView;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class SearchHistoryInventoryView : BaseContentPage<SearchHistoryInventoryViewModel>, IBaseContentPage
    {
        CustomSearchControl SearchControl;
        SfDataGrid gridHistory;
        DataGridStyle dataGridStyle;

        public SearchHistoryInventoryView(IAppServices service) : base(service)
        {
        }

        public SearchHistoryInventoryView(IAppServices service, object data) : base(service, data)
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs only when another page has left a history search string; otherwise the grid
            // keeps its current records.
            if (!Services.SearchInventory.InventoryHistoryStr.IsEmpty())
            {
                this.ViewModel.LoadSearchInventory(Services.SearchInventory.InventoryHistoryStr);
                this.SearchControl.SetText(Services.SearchInventory.InventoryHistoryStr);
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing here stops the same preset search from running again the next time the page
            // appears.
            Services.SearchInventory.InventoryHistoryStr = "";
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // The title comes from the branding menu captions, not from a fixed string.
            this.Title = Services.Branding.MenuCaptions.SearchHistoryInventory;

        }

        public override void CreateControls()
        {
            base.CreateControls();

            // Submitted text is passed to HandleSearchAction.
            this.SearchControl = CustomSearchControl.CreateSearch(this, "Any", this.HandleSearchAction);

            this.dataGridStyle = new DarkDataGridStyle();

            // The grid is bound to the view model's HistoryRecords. Each column pairs a record
            // property with an optional header, so DateVal shows as "Date" and Amt shows as
            // "Amount".
            this.gridHistory = new SfDataGrid
            {
                ColumnSizer = ColumnSizer.Star,
                AutoGenerateColumns = false,
                AllowSorting = true,
                ItemsSource = this.ViewModel.HistoryRecords,
                ScrollingMode = ScrollingMode.Line,
                VerticalOverScrollMode = VerticalOverScrollMode.None,
                GridStyle = this.dataGridStyle,
                GroupingMode = GroupingMode.Multiple,
                AllowGroupExpandCollapse = true,
                ShowColumnWhenGrouped = true,
                Columns =
                {
                    new GridTextColumn().Column("DateVal","Date"),
                    new GridTextColumn().Column("Acct"),
                    new GridTextColumn().Column("Type"),
                    new GridTextColumn().Column("Amt","Amount"),
                }
            };

            gridHistory.GridTapped += GridLocations_GridTapped;
            gridHistory.GridLongPressed += GridHistory_GridLongPressed;

        }

        private void GridHistory_GridLongPressed(object sender, GridLongPressedEventArgs e)
        {
            // Long presses outside a data row give no RowData and are ignored.
            if (e.RowData != null)
            {
                var data = (e.RowData as HistroyRecordModel);
                this.PrintPDF(data);
            }
        }


        public void PrintPDF(HistroyRecordModel inventory)
        {
            // The loading flag is cleared inside the callback, whether or not a PDF came back.
            this.ViewModel.IsLoading = true;

            // The receipt is requested by the record's Ref value.
            var rq = new PrintReceipt
            {
                Ref = inventory.Ref
            };

            var task = this.Services.MobileRestClient.PrintReceipt(rq,
            (queue, response) =>
            {
                this.ViewModel.IsLoading = false;

                if (response?.PdfStream != null)
                {
                    // The PDF arrives as base64 text and is decoded to raw bytes, which the memory
                    // stream below wraps.
                    var pdfStream = response?.PdfStream?.Base64DecodeRaw();

                    if (pdfStream != null)
                    {
                        var PdfDocumentStream = new System.IO.MemoryStream(pdfStream);

                        if (PdfDocumentStream != null)
                        {
                            // The push to the PDF view is sent to the main thread, where
                            // Xamarin.Forms page changes are made.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                this.Services.Navigation.Push<PdfViewModel>(PdfDocumentStream);
                            });
                        }
                    }
                }
                else
                {
                    // When no PDF came back, the whole response is logged as JSON.
                    Services.LogCat.Print("SearchHistoryInventoryFooter", "PrintPDF", response.ToJson());
                }

            });
        }

        void GridLocations_GridTapped(object sender, GridTappedEventArgs e)
        {
            if (e.RowData != null)
            {
                var data = (e.RowData as HistroyRecordModel);
                // Opens the popup for the tapped record.
                SearchHistoryInventoryPopup.ShowPopup(data).ShowOnBackground();
            }
        }

        private void HandleSearchAction(string value)
        {
            this.ViewModel.LoadSearchInventory(value);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // The search control sits above the grid, followed by two separators.
            Content = Layout(ViewList.Create()
              .AddView(SearchControl.View)
              .AddView(gridHistory)
              .AddSeperator()
              .AddSeperator());
        }
    }
}
