/*
 * Shows a live camera preview above a list of inventory search results. Each value the preview
 * reads goes to the view model's SearchItem, and the view model's SearchedItems collection fills a
 * single-column data grid of InventoryCell rows. Tapping a row passes its lookup object to
 * GetItemDetails. The preview is enabled while the page is showing and disabled when the page
 * leaves. InitlizeView wraps the grid built in CreateControls, so CreateControls has to run first.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.DataGrid;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using IdParser;
using System.Collections.Generic;
using Syncfusion.SfDataGrid.XForms;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class EditInventoryView : BaseContentPage<EditInventoryViewModel>, IBaseContentPage
    {
        CustomSearchControl SearchControl;
        Label infoLbl;
        IList<View> controls;
        CustomCameraPreview zxingPreview;
        Grid cameraGrid;
        SfDataGrid GridInventoryList;
   

        public EditInventoryView(IAppServices services) : base(services, null)
        {
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();

            Title = "Edit Inventory";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The preview's enabled state follows page visibility: it is turned on here and turned
            // off again in OnDisappearing.
            this.zxingPreview.IsEnabled = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.zxingPreview.IsEnabled = false;
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // The preview sends each value it reads to HandleSearchAction.
            this.zxingPreview = CustomCameraPreview.GetCameraPreview(this, this.HandleSearchAction, null);

            // HeaderRowHeight 0 hides the header row. Star sizing stretches the single column to
            // the full width, and RowHeight is taken from InventoryCell so the rows match the cell
            // template.
            this.GridInventoryList = new SfDataGrid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutoGenerateColumns = false,
                ColumnSizer = ColumnSizer.Star,
                GridStyle = new SearchDataGridStyle(),
                ScrollingMode = ScrollingMode.Line,
                VerticalOverScrollMode = VerticalOverScrollMode.None,
                RowHeight = InventoryCell.RowHeight,
                HeaderRowHeight = 0
            };

            // The only column draws each result row through the InventoryCell template.
            this.GridInventoryList.Columns.Add(new GridTemplateColumn().Column("SearchedItems", typeof(InventoryCell)));

            // The grid's rows come from the view model's SearchedItems and change when the view
            // model raises a change notification for that property.
            this.GridInventoryList.SetBinding(SfDataGrid.ItemsSourceProperty, new Binding("SearchedItems"));

            this.GridInventoryList.GridTapped += this.HandleGridTappedEventHandler;

            // The camera gets a fixed 200-unit top row, and the results list takes the rest of the
            // height.
            this.cameraGrid = new Grid
            {
                ColumnSpacing = 10,
                RowSpacing = 5,
                Padding = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowDefinitions =
                        {
                            new RowDefinition { Height = 200 },
                            new RowDefinition { Height = GridLength.Star},
                        },
                ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = GridLength.Star }
                        }
            };

            this.cameraGrid.Children.Add(this.zxingPreview.View, 0, 0);
            this.cameraGrid.Children.Add(this.GridInventoryList, 0, 1);
        }

        private void HandleGridTappedEventHandler(object sender, GridTappedEventArgs e)
        {
            // Taps that land where there is no row data are ignored.
            if(e.RowData != null)
            {
                var selectedRow = e.RowData as ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryLookupObj;

                this.ViewModel.GetItemDetails(selectedRow);
            }
        }

        void HandleSearchAction(string value)
        {
            this.ViewModel.SearchItem(value);
        }

        void HandleBarcodeScanned(string value)
        {
     
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // The stack layout holds only the camera grid and fills the page.
            var content = new StackLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };

            content.Children.Add(this.cameraGrid);

            this.Content = content;
        }
    }
}
