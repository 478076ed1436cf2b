/*
 * Shows the scan error items collected by the transfer-inventory-out service. The constructor
 * assigns the service's own ErrorItems collection, so this view model exposes that same collection
 * instead of a copy made here. The ErrorItems setter raises a change notification, so bound views
 * update whenever a new collection is assigned.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    public class TransferInventoryOutErrorItemsViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        private ObservableCollection<ScanErrorItem> errorItems;
        public ObservableCollection<ScanErrorItem> ErrorItems
        {
            get
            {
                return this.errorItems;
            }
            set
            {
                OnPropertyChanged(this.errorItems = value, "ErrorItems");
            }
        }
        public TransferInventoryOutErrorItemsViewModel(IAppServices services) :
            base(services)
        {
            // This empty collection is replaced at once by the next assignment; each assignment
            // raises its own notification.
            this.ErrorItems = new ObservableCollection<ScanErrorItem>();
            this.ErrorItems = this.Services.TransferInventoryOut.ErrorItems;
        }

    }
}
