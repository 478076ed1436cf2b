/*
 * Two inventory detail tabs are built over a shared view model type. The "More Info" tab stacks
 * labelled rows of text bound by property name, adds a separator, and adds a sorted attributes
 * grid only when the item has at most one variant. The "Attributes" tab always shows that grid as
 * its whole content. In each tab, CreateControls must run before SetupBindings and InitlizeView,
 * because those two read the grid and list it fills.
 */
using System.Collections.Generic;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class InventoryMoreInfoTabItem<VM> : BaseTabItem<VM> where VM : InventoryDetailTabViewModel
    {
        /// <summary>
        /// Factory that lets callers build the tab without naming the constructor.
        /// </summary>
        public static InventoryMoreInfoTabItem<VM> Create(VM viewModel) => new InventoryMoreInfoTabItem<VM>(viewModel);

        public InventoryMoreInfoTabItem(VM viewModel) : base(viewModel)
        {
            Title = "More Info";
        }

        /// <summary>
        /// The view model, typed.
        /// </summary>
        new VM ViewModel => (VM)base.ViewModel;

        /// <summary>
        /// Holds the label and value rows, which are later wrapped into one stack layout.
        /// </summary>
        IList<View> controlsFields = ViewList.Create();
        /// <summary>
        /// Holds the top-level views in display order: the stacked rows, then a separator, then the
        /// grid if one was created.
        /// </summary>
        IList<View> controls = ViewList.Create();
        CustomSfDataGridTabView gridData;

        public override void CreateControls()
        {
            base.CreateControls();

            // One shared label width keeps every row's value column lined up.
            int labelWidth = 120;
            // Each row pairs a caption with the name of the view model property that its value
            // binds to.
            AddTextRow(controlsFields, "Min Price:", "MinPrice", labelWidth);
            AddTextRow(controlsFields, "Price A:", "PriceA", labelWidth);
            AddTextRow(controlsFields, "Price B:", "PriceB", labelWidth);
            AddTextRow(controlsFields, "Price C:", "PriceC", labelWidth);
            AddTextRow(controlsFields, "Spiff:", "Spiff", labelWidth);
            AddTextRow(controlsFields, "Cost:", "AverageCost", labelWidth);
            AddTextRow(controlsFields, "Weighted Cost:", "WeightedCost", labelWidth);
            AddTextRow(controlsFields, "Quantity:", "Qty", labelWidth);
            AddTextRow(controlsFields, "Qty Available:", "QtyAvail", labelWidth);
            AddTextRow(controlsFields, "Qty Out:", "QtyOut", labelWidth);
            AddTextRow(controlsFields, "Qty On Order:", "QtyOnOrder", labelWidth);
            AddTextRow(controlsFields, "Reorder Min:", "ReorderMin", labelWidth);
            AddTextRow(controlsFields, "Reorder Max:", "ReorderMax", labelWidth);
            AddTextRow(controlsFields, "Category:", "Category", labelWidth);
            AddTextRow(controlsFields, "Sub Category:", "SubCategory", labelWidth);
            AddTextRow(controlsFields, "Selection Code:", "SelectionCode", labelWidth);
            AddTextRow(controlsFields, "Primary Vendor:", "PrimaryVendor", labelWidth);
            controls.Add(CustomStackLayout.Create(controlsFields, LayoutOptions.StartAndExpand));

            ViewList.AddSeperator(controls);

            // Comparing the lifted int? means a null InventoryDetail at either level gives false,
            // so no grid is made. A count of 0 or 1 gives true and the grid is added. With two or
            // more variants the tab shows only the field rows.
            if (ViewModel.InventoryDetail?.InventoryDetail?.VariantDetails.Count <= 1)
            {
                // The grid is sorted by Name and has two columns with display headers, unlike the
                // Attributes tab, which keeps the default headers.
                gridData = new CustomSfDataGridTabView(ViewModel.Attributes, "Attributes")
                {
                    SortColumnDescriptions = { new SortColumnDescription().Column("Name") },
                    Columns =
                    {
                        new GridTextColumn().Column<GridTextColumn>("Name", "Attribute Name"),
                        new GridTextColumn().Column<GridTextColumn>("Value", "Attribute Value")
                    }
                };
                controls.Add(gridData);
            }
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // This repeats the check in CreateControls, so the binding is set only on a grid that
            // was created there.
            if (ViewModel.InventoryDetail?.InventoryDetail?.VariantDetails.Count <= 1)
            {
                gridData.SetBinding(CustomSfDataGridTabView.ItemsSourceProperty, "Attributes");
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // The layout is built from the list that CreateControls filled, so calling this
            // earlier would show an empty tab.
            Content = Layout(controls, LayoutOptions.StartAndExpand);
        }
    }

    public partial class InventoryAttributesTabItem<VM> : BaseTabItem<VM> where VM : InventoryDetailTabViewModel
    {
        public static InventoryAttributesTabItem<VM> Create(VM viewModel) => new InventoryAttributesTabItem<VM>(viewModel);

        public InventoryAttributesTabItem(VM viewModel) : base(viewModel)
        {
            Title = "Attributes";
        }

        /// <summary>
        /// The view model, typed.
        /// </summary>
        new VM ViewModel => (VM)base.ViewModel;

        /// <summary>
        /// Assigned in CreateControls and then used by SetupBindings and InitlizeView.
        /// </summary>
        CustomSfDataGridTabView gridData;

        public override void CreateControls()
        {
            base.CreateControls();

            gridData = new CustomSfDataGridTabView(ViewModel.Attributes, "Attributes")
            {
                SortColumnDescriptions = { new SortColumnDescription().Column("Name") },
                Columns =
                {
                    new GridTextColumn().Column<GridTextColumn>("Name"),
                    new GridTextColumn().Column<GridTextColumn>("Value")
                }
            };
        }

        public override void SetupBindings()
        {
            base.SetupBindings();

            // Binds ItemsSource by the property path "Attributes", in addition to the collection
            // given to the constructor.
            gridData.SetBinding(CustomSfDataGridTabView.ItemsSourceProperty, "Attributes");
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            // The grid alone is the tab's content, with no surrounding layout.
            Content = gridData;
        }
    }
}
