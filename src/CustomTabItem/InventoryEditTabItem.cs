/*
 * Tab titled Edit. It holds a read-only location row, a description editor, six price inputs and
 * an Update button bound to the OnEditSaveClick path. CreateControls appends them to one list in
 * this order, and InitlizeView passes that list to Layout with padding 5.
 */
using Xamarin.Forms;

namespace ZendaDex.Core.CustomTabItem
{
    public partial class InventoryEditTabItem<VM> : BaseTabItem<VM>
    {
        /// <summary>
        /// Set by a field initializer, which runs before the base constructor, so the list already
        /// exists when the base constructor calls CreateControls.
        /// </summary>
        private System.Collections.Generic.IList<View> controls = Classes.ViewList.Create();

        public static InventoryEditTabItem<VM> Create(VM viewModel) => new InventoryEditTabItem<VM>(viewModel);

        public InventoryEditTabItem(VM viewModel) : base(viewModel)
        {
            Title = "Edit";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            AddTextRow(controls, "Location:", "Location",80);
            AddSfEditorInputLayout(controls, "Description:", "EditDescription", "Enter Desciption of Product");
            AddSfMoneyInputLayout(controls, "Retail Price:", "EditRetailPrice", "Retail price to customer");
            AddSfMoneyInputLayout(controls, "Our Price:", "EditOurPrice", "Our cost price");
            AddSfMoneyInputLayout(controls, "Min Price:", "EditMinPrice", "Minimum price to sell");
            AddSfMoneyInputLayout(controls, "Price A:", "EditPriceA", "");
            AddSfMoneyInputLayout(controls, "Price B:", "EditPriceB", "");
            AddSfMoneyInputLayout(controls, "Price C:", "EditPriceC", "");
            // The path is resolved as a property that supplies the button's Command, not as a
            // method handler.
            AddSfButtonLayout(controls, "Update", "OnEditSaveClick");
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }
        
        public override void InitlizeView()
        {
            base.InitlizeView();           
            // StartAndExpand, spacing 0 and padding 5 are forwarded to CustomLayout.Layout.
            base.Content = Layout(controls, LayoutOptions.StartAndExpand, 0, 5);
        }
    }
}
