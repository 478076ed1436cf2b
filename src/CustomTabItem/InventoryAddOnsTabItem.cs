/*
 * Tab titled Add-Ons that shows the view model's AddOns collection in a data grid with Item,
 * Description and currency Price columns. The base constructor runs the hooks that create the
 * grid, set it as Content and bind it to the AddOns path.
 */
using ZendaDex.Core.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class InventoryAddOnsTabItem<VM> : BaseTabItem<VM>
    {
        /// <summary>
        /// Assigned in CreateControls; InitlizeView and SetupBindings depend on it having been
        /// created first.
        /// </summary>
        private Controls.CustomSfDataGridTabView gridData;

        public static InventoryAddOnsTabItem<VM> Create(VM viewModel) => new InventoryAddOnsTabItem<VM>(viewModel);

        public InventoryAddOnsTabItem(VM viewModel) : base(viewModel)
        {
            // Runs after the base constructor has already built and bound the grid.
            Title = "Add-Ons";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            gridData = new Controls.CustomSfDataGridTabView(((dynamic)ViewModel).AddOns, "AddOns") {
                Columns = {
                    new GridTextColumn().Column("Item"),
                    new GridTextColumn().Column("Description"),
                    new GridNumericColumn().Column("Price").Currency()
                }
            };          
        }


        public override void SetupBindings()
        {
            base.SetupBindings();
            // Binding by path makes ItemsSource follow the AddOns property through BindingContext,
            // not only the collection passed at creation.
            gridData.SetBinding(SfDataGrid.ItemsSourceProperty, "AddOns");
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            base.Content = gridData;
        }
    }
}
