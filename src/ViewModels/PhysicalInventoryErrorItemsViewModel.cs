using System.Collections.ObjectModel;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The lines of a submitted spot check that the server refused. The list is
    /// Services.PhysicalInventory.ErrorItems itself, so lines that arrive after the page opens are
    /// shown too.
    /// </summary>
    public class PhysicalInventoryErrorItemsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ Public Props ]
        ObservableCollection<PhysicalSpotCheckErrorItem> _ErrorItems;
        public ObservableCollection<PhysicalSpotCheckErrorItem> ErrorItems
        {
            get => _ErrorItems;
            set => OnPropertyChanged(_ErrorItems = value);
        }
        #endregion

        #region [ CTOR ]
        public PhysicalInventoryErrorItemsViewModel(IAppServices services) : base(services)
        {
            if (Services.PhysicalInventory.ErrorItems == null)
            {
                Services.PhysicalInventory.ErrorItems = new ObservableCollection<PhysicalSpotCheckErrorItem>();
            }
            ErrorItems = Services.PhysicalInventory.ErrorItems;
        }

        public PhysicalInventoryErrorItemsViewModel() : this(IOC.Services)
        {
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// The batch has been sent: its errors and the counted records are cleared for the next
        /// count.
        /// </summary>
        public void Ok()
        {
            ErrorItems.Clear();
            Services.PhysicalInventory.InventoryRecords?.Clear();
        }
        #endregion
    }
}
