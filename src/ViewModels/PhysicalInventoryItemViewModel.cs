using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Read-only view of the selected line of a physical inventory count.
    /// </summary>
    public class PhysicalInventoryItemViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ Public Props ]
        public InventoryLookupModel SelectedItem { get; set; }

        public string Description => SelectedItem?.Description;
        #endregion

        #region [ CTOR ]
        public PhysicalInventoryItemViewModel(IAppServices services) : base(services)
        {
            SelectedItem = Services.PhysicalInventory.SelectedItem;
        }
        #endregion
    }
}
