/*
 * Lets the user change the scanned quantity of one transfer item or remove it from the transfer
 * list. Both constructors copy the selected item and record list from the shared transfer service,
 * and Update and Delete edit that list and write results back to the service so other screens see
 * them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    public class TransferStoreToStoreItemDetailsViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        private InventoryLookupModel selectedItem;
        public InventoryLookupModel SelectedItem {
            get { return selectedItem; }
            set {
                selectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        private ObservableCollection<InventoryLookupModel> inventoryRecords;
        public ObservableCollection<InventoryLookupModel> InventoryRecords {
            get { return inventoryRecords; }
            set { OnPropertyChanged(inventoryRecords = value, "InventoryRecords"); }
        }

        public TransferStoreToStoreItemDetailsViewModel( IAppServices services) : base(services) {
            selectedItem = Services.TransferStoreToStore.SelectedItem;
            inventoryRecords = Services.TransferStoreToStore.InventoryRecords;
        }

        public TransferStoreToStoreItemDetailsViewModel()
        {
            selectedItem = Services.TransferStoreToStore.SelectedItem;
            inventoryRecords = Services.TransferStoreToStore.InventoryRecords;
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        /// <summary>
        /// Text like "5" sets ScanQuantity to 5, and the item is removed and appended again, so the
        /// collection raises change events and the edited item ends up last in the list.
        /// </summary>
        public void Update(string result) {
            var oldItem = SelectedItem;
            // Non-numeric or out-of-range text leaves the item as it was.
            if (!int.TryParse(result, out var quantity))
                return;
            _ = InventoryRecords.Remove(SelectedItem);
            oldItem.ScanQuantity = quantity;
            Services.TransferStoreToStore.SelectedItem = oldItem;
            SelectedItem = oldItem;
            InventoryRecords.Add(oldItem);
        }

        public void Delete(bool confirmation) {
            _ = InventoryRecords.Remove(SelectedItem);
            // Hands the edited collection back to the shared service so later screens read the
            // list without the deleted item.
            Services.TransferStoreToStore.InventoryRecords = InventoryRecords;
        }
    }
}
