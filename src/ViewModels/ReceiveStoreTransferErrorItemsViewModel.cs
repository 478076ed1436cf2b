/*
 * Exposes the error items of a store-to-store transfer being received as a bindable collection,
 * taken from the receive-store-transfer service when the view model is built and exposed under a
 * property that raises a change notification on each assignment.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Services;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ZendaDex.Core.ViewModels
{
    public class ReceiveStoreTransferErrorItemsViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        private ObservableCollection<StoreToStoreTransferErrorItem> errorItems;
        public ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems
        {
            get => errorItems;
            set
            {
                OnPropertyChanged(this.errorItems = value);
            }
        }

        public ReceiveStoreTransferErrorItemsViewModel(IAppServices services) : base(services)
        {
            ErrorItems = new ObservableCollection<StoreToStoreTransferErrorItem>();
            // The empty collection assigned just above is replaced here, so ErrorItems ends up
            // holding the collection the service returns.
            ErrorItems = this.Services.ReceiveStoreTransfer.ErrorItems;
        }
    }
}
