/*
 * Builds a tab titled "Variants" with two stacked data grids: one lists variants by Sku, the other
 * lists attribute name/value pairs. CreateControls fills the controls list. SetupBindings binds
 * both grids' items and the variants grid's selection to view-model properties, and InitlizeView
 * lays the list out as Content, so CreateControls has to run first. Tapping a variant row hands
 * that row to the view model's BuildVariantModel.
 */
namespace ZendaDex.Core.CustomTabItem
{
    using System;
    using ZendaDex.Core.ViewModels;
    using System.Collections.Generic;
    using ZendaDex.Core.Classes;
    using ZendaDex.Core.Controls;
    using ZendaDex.Core.Extensions;
    using Syncfusion.SfDataGrid.XForms;
    using Xamarin.Forms;

    /// <summary>
    /// Inventory variants tab view.
    /// </summary>
    /// <typeparam name="VM">The 1st type parameter.</typeparam>
    public partial class InventoryVariantsTabView<VM>
        : BaseTabItem<VM> where VM : InventoryDetailTabViewModel
    {
        /// <summary>
        /// The controls.
        /// </summary>
        private IList<View> controls = ViewList.Create();

        /// <summary>
        /// The grid data.
        /// </summary>
        private CustomSfDataGridTabView gridData;

        /// <summary>
        /// The grid child.
        /// </summary>
        private CustomSfDataGridTabView gridChild;

        /// <summary>
        /// Create the specified viewModel.
        /// </summary>
        /// <returns>The create.</returns>
        /// <param name="viewModel">View model.</param>
        public static InventoryVariantsTabView<VM> Create(VM viewModel)
        {
            // Factory that only forwards to the constructor.
            return new InventoryVariantsTabView<VM>(viewModel);
        }

        public InventoryVariantsTabView(VM viewModel) : base(viewModel)
        {
            Title = "Variants";
        }

        /// <summary>
        /// The view model, typed.
        /// </summary>
        new VM ViewModel => (VM)base.ViewModel;

        /// <inheritdoc />
        public override void CreateControls()
        {
            base.CreateControls();

            // The grid starts with ViewModel.Variants as its data and is sorted by Sku. Column
            // names come from nameof, so renaming the model's property keeps them in step.
            this.gridData = new CustomSfDataGridTabView(ViewModel.Variants, "Variants")
            { SortColumnDescriptions = { new SortColumnDescription().Column(nameof(ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetailByVariant.Sku)) },
                Columns = { new GridTextColumn().Column<GridTextColumn>(nameof(ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetailByVariant.Sku), header: "Sku") }
            };

            this.controls.Add(this.gridData);
            // The handler is attached only to the variants grid; tapping an attribute row does
            // nothing here.
            gridData.GridTapped += this.GridData_GridTapped;

            // A 5-unit separator between the two grids; adding it after gridData and before
            // gridChild keeps that order on screen.
            ViewList.AddSeperator(this.controls, 5);
            // Sorted by attribute Name, with Name and Value shown as two columns.
            this.gridChild = new CustomSfDataGridTabView(ViewModel.Attributes, "Attributes")
            {
                SortColumnDescriptions = { new SortColumnDescription().Column(nameof(ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetailByVariantChild.Name)) },
                Columns = { new GridTextColumn().Column<GridTextColumn>(nameof(ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetailByVariantChild.Name), header: "Attribute Name"),
                new GridTextColumn().Column<GridTextColumn>(nameof(ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetailByVariantChild.Value), header: "Attribute Value"),
                }
            };

            this.controls.Add(this.gridChild);
        }

        /// <summary>
        /// Grids the tappedt.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void GridData_GridTapped(object sender, GridTappedEventArgs e)
        {
            // A tap that carries no row data gives null here, and the method returns without
            // touching the view model.
            var selectedRow = (ZendaDex.Core.AIMSiRestClient.RestResponseModels.InventoryDetailByVariant)e.RowData;
            if (selectedRow == null) return;
            ViewModel.BuildVariantModel(selectedRow);
        }

        /// <inheritdoc/>
        public override void SetupBindings()
        {
            base.SetupBindings();
            // These bindings resolve against the view's binding context by path. They can replace
            // the collections passed to the constructors once that context supplies values.
            this.gridData.SetBinding(SfDataGrid.ItemsSourceProperty, "Variants");
            this.gridChild.SetBinding(SfDataGrid.ItemsSourceProperty, "Attributes");
            // Links the grid's selected row to the view model's SelectedVariant property.
            this.gridData.SetBinding(SfDataGrid.SelectedItemProperty, "SelectedVariant");
        }

        /// <summary>
        /// Initializes the content.
        /// </summary>
        public override void InitlizeView()
        {
            base.InitlizeView();
            // Lays the controls out in the order they were added, starting at the top.
            this.Content = this.Layout(this.controls, LayoutOptions.StartAndExpand, 0, 0);
        }
    }
}
