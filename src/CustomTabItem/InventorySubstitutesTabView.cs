/*
 * Tab titled Substitutes that shows the view model's Substitutes collection in a data grid whose
 * columns are generated from the item properties. It creates, places and binds the grid in the
 * same hook sequence as the add-ons tab.
 */
using ZendaDex.Core.Extensions;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class InventorySubstitutesTabView<VM> : BaseTabItem<VM>
    {
        /// <summary>
        /// Created in CreateControls, so it is only set once the base constructor has run its
        /// hooks.
        /// </summary>
        private Controls.CustomSfDataGridTabView  gridData;

        public static InventorySubstitutesTabView<VM> Create(VM viewModel) => new InventorySubstitutesTabView<VM>(viewModel);

        public InventorySubstitutesTabView(VM viewModel) : base(viewModel)
        {
            Title = "Substitutes";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // AutoGenerateColumns lets the grid derive its columns from the item type, so no
            // column list is kept here.
            gridData = new Controls.CustomSfDataGridTabView(((dynamic)ViewModel).Substitutes, "Substitutes") { AutoGenerateColumns = true};          
        }


        public override void SetupBindings()
        {
            base.SetupBindings();
            // Binding by path lets the grid follow the Substitutes property through
            // BindingContext.
            gridData.SetBinding(SfDataGrid.ItemsSourceProperty, "Substitutes");
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            base.Content = gridData;
        }
    }
}
