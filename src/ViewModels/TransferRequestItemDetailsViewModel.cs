using System.Collections.ObjectModel;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// One item of a transfer request: its quantity is changed, or it is deleted, on the request
    /// service's own list.
    /// </summary>
    public class TransferRequestItemDetailsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public TransferRequestItemDetailsViewModel(IAppServices services) : base(services)
        {
            selectedItem = Services.TransferRequest.SelectedItem;
            InventoryRecords = Services.TransferRequest.InventoryRecords ?? new ObservableCollection<InventoryLookupModel>();
        }

        public TransferRequestItemDetailsViewModel() : this(IOC.Services)
        {
        }
        #endregion

        #region [ Public Props ]
        private InventoryLookupModel selectedItem;
        public InventoryLookupModel SelectedItem
        {
            get => selectedItem;
            set => OnPropertyChanged(selectedItem = value);
        }

        public ObservableCollection<InventoryLookupModel> InventoryRecords { get; }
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
            Services.TransferRequest.SelectedItem = item;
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
