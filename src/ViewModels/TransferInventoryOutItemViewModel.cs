using System.Collections.ObjectModel;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// One item of a transfer out: its quantity is changed, or it is deleted, on the
    /// transfer-out service's own list.
    /// </summary>
    public class TransferInventoryOutItemViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public TransferInventoryOutItemViewModel(IAppServices services) : base(services)
        {
            selectedItem = Services.TransferInventoryOut.SelectedItem;
            InventoryRecords = Services.TransferInventoryOut.InventoryRecords;
        }

        public TransferInventoryOutItemViewModel() : this(IOC.Services)
        {
        }
        #endregion

        #region [ Public Props ]
        private InventoryLookupModel selectedItem;
        public InventoryLookupModel SelectedItem
        {
            get => selectedItem;
            set
            {
                OnPropertyChanged(selectedItem = value);
                OnPropertyChanged(nameof(ScanQuantity));
            }
        }

        public ObservableCollection<InventoryLookupModel> InventoryRecords { get; }

        /// <summary>
        /// The quantity the store holds.
        /// </summary>
        public decimal InSystemQuantity => SelectedItem?.AvailableQty ?? 0;

        /// <summary>
        /// The quantity being sent out.
        /// </summary>
        public int ScanQuantity => SelectedItem?.ScanQuantity ?? 0;
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Sets the quantity from the prompt's text; text that is not a whole number leaves it.
        /// The row is put back in its place so the list redraws it.
        /// </summary>
        public void Update(string result)
        {
            if (!int.TryParse(result, out var quantity) || quantity < 0)
            {
                return;
            }

            var item = SelectedItem;
            item.ScanQuantity = quantity;
            var index = InventoryRecords.IndexOf(item);
            if (index >= 0)
            {
                InventoryRecords[index] = item;
            }
            Services.TransferInventoryOut.SelectedItem = item;
            SelectedItem = item;
        }

        public void Delete(bool confirmation)
        {
            if (confirmation)
            {
                InventoryRecords.Remove(SelectedItem);
            }
        }
        #endregion
    }
}
