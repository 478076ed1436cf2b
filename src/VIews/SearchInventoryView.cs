/*
 * Runs an inventory search page with a search control on top, a paged Syncfusion grid of results,
 * and a pager beneath it. A submitted search writes its text to
 * Services.SearchInventory.SkuKeyword, and every later page request reads it back, so paging
 * follows the last submitted search. Rows reach the grid by binding to the view model's Inventory
 * collection. GetLocations fetches pages on demand, and tapping a row asks the view model for that
 * record's details. CreateControls must run before OnAppearing and InitlizeView, because both use
 * the pager it creates and stores on the view model.
 */
using System;

using Xamarin.Forms;


using ZendaDex.Core.Services;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.DataGrid;
using ZendaDex.Core.Models;
using Syncfusion.SfDataGrid.XForms;

namespace ZendaDex.Core.Views
{
    public class SearchInventoryView : BaseContentPage<SearchInventoryViewModel>, IBaseContentPage
    {
        CustomSearchControl SearchControl;
        SfDataGrid GridInventoryList;

        public SearchInventoryView(IAppServices service) : base(service)
        {

        }

        public SearchInventoryView(IAppServices service, object data) : base(service, data)
        {

        }

        /// <summary>
        /// Clears search and selection values that other screens share through the services. It
        /// then copies SkuKeyword back into the search text unless InventoryDetailReScan is set, in
        /// which case the view model keeps its current search text.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Services.PointOfSale.SearchInventoryItem = "";
            Services.SearchInventory.InventoryHistoryStr = "";
            Services.EditInventory.SearchInventoryPk = null;
            Services.EditInventory.SearchInventoryItem = "";
            if (!Services.Global.InventoryDetailReScan)
            {
                ViewModel.SearchString = Services.SearchInventory.SkuKeyword;
            }
            // The first page is asked for when the page shows with no rows yet.
            if (ViewModel.Inventory.Count == 0)
            {
                ViewModel.GetLocations(ViewModel.SearchString, 0, ViewModel.SearchDataPager.PageSize);
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = Services.Branding.MenuCaptions.SearchInventory;
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // When no keyword is stored, Any is passed in its place. SetText below still writes
            // the stored keyword even when it is null or empty.
            if (Services.SearchInventory.SkuKeyword != null && !Services.SearchInventory.SkuKeyword.Equals(string.Empty))
            {
                SearchControl = CustomSearchControl.CreateSearch(this, Services.SearchInventory.SkuKeyword, HandleSearchAction, null, null);
            }
            else
            {
                SearchControl = CustomSearchControl.CreateSearch(this, "Any", HandleSearchAction, null, null);
            }
            SearchControl.SetText(Services.SearchInventory.SkuKeyword);

            // The pager uses on-demand paging with PageSize 10. For example, moving to the third
            // page raises OnDemandLoading with StartIndex 20 and PageSize 10.
            ViewModel.SearchDataPager = new Syncfusion.SfDataGrid.XForms.DataPager.SfDataPager()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                PageSize = 10,
                UseOnDemandPaging = true,
                EnableGridPaging = true,
                AppearanceManager = new SearchAppearanceManager()
            };

            // The grid has one template column drawn by InventoryCell and star-sized to the full
            // width. HeaderRowHeight 0 means no header row is shown.
            GridInventoryList = new SfDataGrid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                AutoGenerateColumns = false,
                ColumnSizer = ColumnSizer.Star,
                ScrollingMode = ScrollingMode.Line,
                VerticalOverScrollMode = VerticalOverScrollMode.None,
                GridStyle = new SearchDataGridStyle(),
                RowHeight = InventoryCell.RowHeight,
                HeaderRowHeight = 0,

            };

            GridInventoryList.Columns.Add(new GridTemplateColumn().Column("Inventory", typeof(InventoryCell)));

            var InventoryBinding = new Binding("Inventory");
            GridInventoryList.SetBinding(SfDataGrid.ItemsSourceProperty, InventoryBinding);

            // Both handlers are attached to controls created in this method, so each pager and
            // grid instance gets them once.
            ViewModel.SearchDataPager.OnDemandLoading += SearchDataPager_OnDemandLoading;
            GridInventoryList.GridTapped += HandleGridTappedEventHandler;
        }

        void HandleGridTappedEventHandler(object sender, GridTappedEventArgs e)
        {
            if (e.RowData != null)
            {
                // Rows are expected to be SearchInventoryRecordModel, and GetDetails receives the
                // tapped record's Pk.
                var obj = e.RowData as ZendaDex.Core.Models.SearchInventoryRecordModel;

                ViewModel.GetDetails(obj.Pk);
            }
        }

        private void SearchDataPager_OnDemandLoading(object sender, Syncfusion.SfDataGrid.XForms.DataPager.OnDemandLoadingEventArgs args)
        {
            // Reads SkuKeyword rather than the control's current text, so every page request
            // repeats the last submitted search with the pager's offset and size.
            ViewModel.SearchString = Services.SearchInventory.SkuKeyword;
            ViewModel.GetLocations(ViewModel.SearchString, args.StartIndex, args.PageSize);
        }

        void HandleSearchAction(string value)
        {
            Services.SearchInventory.SelectedCat = null;
            Services.SearchInventory.SelectedSub = null;
            // A null value is stored as an empty string, but LoadSearchInventory still receives
            // the raw value. Category and subcategory selections are dropped before the new search
            // starts at offset 0.
            Services.SearchInventory.SkuKeyword = value ?? "";

            ViewModel.LoadSearchInventory(value, 0, ViewModel.SearchDataPager.PageSize);
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // From top to bottom: search control, separator, grid, pager, separator. The trailing
            // 0 and 0 are passed through to Layout.
            base.Content = Layout(
                ViewList.Create()
                .AddView(SearchControl.View, false)
                .AddSeperator(2)
                .AddView(GridInventoryList, false)
                .AddView(ViewModel.SearchDataPager, false)
                .AddSeperator(2)
                , 0, 0
            );
        }
    }
}
