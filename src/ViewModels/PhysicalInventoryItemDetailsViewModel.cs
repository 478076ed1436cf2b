using System.Linq;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// One counted line of a physical inventory: its count can be changed or the line deleted.
    /// The line is Services.PhysicalInventory.SelectedItem, a member of the count's records.
    /// </summary>
    public class PhysicalInventoryItemDetailsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ Public Props ]
        public InventoryLookupModel SelectedItem { get; set; }

        int _ItemQuantity;
        public int ItemQuantity
        {
            get => _ItemQuantity;
            set => OnPropertyChanged(_ItemQuantity = value);
        }
        #endregion

        #region [ CTOR ]
        public PhysicalInventoryItemDetailsViewModel(IAppServices services) : base(services)
        {
            SelectedItem = Services.PhysicalInventory.SelectedItem ?? new InventoryLookupModel();
            ItemQuantity = SelectedItem.ScanQuantity;
        }

        public PhysicalInventoryItemDetailsViewModel() : this(IOC.Services)
        {
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Sets the counted quantity; text that is not a whole number is ignored, and zero or less
        /// deletes the line and closes the page.
        /// </summary>
        public void Update(string quantity)
        {
            if (!int.TryParse(quantity, out int count))
            {
                return;
            }

            if (count <= 0)
            {
                Delete(true);
                Services.Navigation.Pop();
                return;
            }

            SelectedItem.ScanQuantity = count;
            ItemQuantity = count;
        }

        /// <summary>
        /// Removes the line from the count when confirmed.
        /// </summary>
        public void Delete(bool confirmed)
        {
            if (!confirmed)
            {
                return;
            }

            Services.PhysicalInventory.InventoryRecords?.Remove(SelectedItem);
            Services.PhysicalInventory.SelectedItem = null;
        }
        #endregion
    }
}
