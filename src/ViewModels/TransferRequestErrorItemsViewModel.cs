using System.Collections.ObjectModel;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The items a transfer request refused, as the request service holds them.
    /// </summary>
    public class TransferRequestErrorItemsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public TransferRequestErrorItemsViewModel(IAppServices services) : base(services)
        {
            ErrorItems = Services.TransferRequest.ErrorItems ?? new ObservableCollection<StoreToStoreTransferErrorItem>();
        }

        public TransferRequestErrorItemsViewModel() : this(IOC.Services)
        {
        }
        #endregion

        #region [ Public Props ]
        private ObservableCollection<StoreToStoreTransferErrorItem> errorItems;
        public ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems
        {
            get => errorItems;
            set => OnPropertyChanged(errorItems = value);
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// The errors are seen: they and the request's list are cleared, as the rest of the
        /// request was sent.
        /// </summary>
        public void Ok()
        {
            ErrorItems.Clear();
            Services.TransferRequest.InventoryRecords?.Clear();
        }
        #endregion
    }
}
