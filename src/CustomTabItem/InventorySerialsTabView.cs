/*
 * Shows an inventory item's serial records in a sortable price grid, with a second grid below for
 * serial attributes. Tapping a serial row copies its key and serial number into shared services
 * used for images, point-of-sale search and history search, then asks the view model to build
 * serial details. Both grids read their rows from the view model through bindings. SetupBindings
 * uses the grids made in CreateControls, so CreateControls must run first.
 */
using ZendaDex.Core;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using Syncfusion.SfDataGrid.XForms;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class InventorySerialsTabView<VM> : BaseTabItem<VM> where VM : InventoryDetailTabViewModel
    {
        /// <summary>
        /// Collects the views in display order: serial grid, a separator, then the attribute grid.
        /// InitlizeView lays them out.
        /// </summary>
        IList<View> controls = ViewList.Create();

        CustomSfDataGridTabView gridData;
        CustomSfDataGridTabView gridChild;

        public static InventorySerialsTabView<VM> Create(VM viewModel)
        {
            return new InventorySerialsTabView<VM>(viewModel);
        }

        public InventorySerialsTabView(VM viewModel) : base(viewModel)
        {
            Title = "Serials";
        }

        /// <summary>
        /// The view model, typed.
        /// </summary>
        new VM ViewModel => (VM)base.ViewModel;

        public override void CreateControls()
        {
            base.CreateControls();

            // One frozen column keeps the Serial column in view while the price columns scroll
            // sideways. Rows start sorted by Serial.
            gridData = new CustomSfDataGridTabView(ViewModel.Serials, "Serials")
            {
                FrozenColumnsCount = 1,
                AllowResizingColumn = true,
                SortColumnDescriptions = {
                    new SortColumnDescription().Column("Serial"),
                },
                Columns = {
                    new GridTextColumn().Column("Serial", "Serial"),
                    new GridNumericColumn().Column("Retail").Currency(),
                    new GridNumericColumn().Column("OurPrice").Currency(),
                    new GridNumericColumn().Column("SalePrice").Currency(),
                    new GridNumericColumn().Column("Cost").Currency(),
                    new GridTextColumn().Column("Status"),
                },
            };

            gridData.GridTapped += GridLocations_GridTapped;

            gridChild = new CustomSfDataGridTabView(ViewModel.SerialsAttributes, "SerialsAttributes")
            {
                SortColumnDescriptions = {
                    new SortColumnDescription().Column("Name"),
                },
                Columns = {
                    new GridTextColumn().Column("Name"),
                    new GridTextColumn().Column("Value"),
                },
            };

            controls.Add(gridData);
            controls.AddSeperator(5);
            controls.Add(gridChild);
        }

        void GridLocations_GridTapped(object sender, GridTappedEventArgs e)
        {
            var data = (InventoryDetailBySerial)e.RowData;
            // Taps that carry no row data are ignored, so the shared services keep their previous
            // values.
            if (data == null) return;

            // These services share state, so after a tap they all point at the tapped serial, with
            // "SAS" as its inventory type.
            Services.Image.InventoryPk = data.SasPk;
            Services.Image.InvType = "SAS";
            Services.PointOfSale.SearchInventoryItem = data.Serial;

            Services.SearchInventory.InventoryHistoryStr = data.Serial;

            // Runs last, after the services already hold the tapped serial's values.
            ViewModel.BuildSerialViewModel(data);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            gridData.SetBinding(SfDataGrid.ItemsSourceProperty, "Serials");
            // The view model's SelectedSerial tracks the grid's selected row.
            gridData.SetBinding(SfDataGrid.SelectedItemProperty, "SelectedSerial");

            gridChild.SetBinding(SfDataGrid.ItemsSourceProperty, "SerialsAttributes");
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            this.Content = Layout(controls, LayoutOptions.StartAndExpand, 0d, 0);
        }
    }
}
