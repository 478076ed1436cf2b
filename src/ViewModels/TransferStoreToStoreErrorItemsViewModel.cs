/*
 * Shows the transfer error items held by the shared store-to-store transfer service and, on Ok,
 * empties that service's error and inventory lists so the next transfer starts from nothing.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using System.Collections.ObjectModel;

namespace ZendaDex.Core.ViewModels {
    public class TransferStoreToStoreErrorItemsViewModel : BaseViewModel, IBaseViewModel {

        private ObservableCollection<StoreToStoreTransferErrorItem> errorItems;
        public ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems {
            get { return errorItems; }
            set { OnPropertyChanged(errorItems = value, "ErrorItems"); }
        }

        public TransferStoreToStoreErrorItemsViewModel(IAppServices services) : base(services) {
            errorItems = Services.TransferStoreToStore.ErrorItems;
        }

        public TransferStoreToStoreErrorItemsViewModel() {
            errorItems = Services.TransferStoreToStore.ErrorItems;
        }

        public override void InitlizeModel() {
            base.InitlizeModel();
        }

        public override void LocalizeModel() {
            base.LocalizeModel();
        }

        /// <summary>
        /// Clears through the service rather than the local field, so both lists are emptied on the
        /// shared state that other transfer view models read.
        /// </summary>
        public void Ok() {
            Services.TransferStoreToStore.ErrorItems.Clear();
            Services.TransferStoreToStore.InventoryRecords.Clear();
        }
    }
}
