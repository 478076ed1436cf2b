using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// One line of the transfer being received: its received quantity is changed or cleared here,
    /// on the receive service's own line list.
    /// </summary>
    public class ReceiveStoreTransfersItemDetailsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ReceiveStoreTransfersItemDetailsViewModel(IAppServices services) : base(services)
        {
            selectedLineItem = Services.ReceiveStoreTransfer.SelectedLineItem;
            LineItems = Services.ReceiveStoreTransfer.LineItems ?? new ObservableCollection<TransferLineItem>();
        }

        public ReceiveStoreTransfersItemDetailsViewModel() : this(IOC.Services)
        {
        }
        #endregion

        #region [ Public Props ]
        private TransferLineItem selectedLineItem;
        public TransferLineItem SelectedLineItem
        {
            get => selectedLineItem;
            set => OnPropertyChanged(selectedLineItem = value);
        }

        public ObservableCollection<TransferLineItem> LineItems { get; }

        /// <summary>
        /// Why the last update was refused; empty when it was not.
        /// </summary>
        public string ErrorMessageStr { get; set; } = "";
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Sets the received quantity. On a shipped line, what goes above the quantity sent is
        /// received as an overshipment line of the same item (added, or raised when there is one),
        /// and true is returned. A serial is received once.
        /// </summary>
        public bool Update(string quantity)
        {
            ErrorMessageStr = "";
            if (!int.TryParse(quantity, out var qty) || qty < 0)
            {
                ErrorMessageStr = "Please enter a valid quantity.";
                return false;
            }

            var line = SelectedLineItem;
            if (line.SasPk.HasValue && qty > 1)
            {
                ErrorMessageStr = "A serial is received once.";
                return false;
            }

            if (line.OverShipment || qty <= line.QtyOut)
            {
                line.QtyIn = qty;
                Refresh(line);
                return false;
            }

            var excess = qty - line.QtyOut;
            line.QtyIn = line.QtyOut;
            Refresh(line);

            var overshipment = LineItems.FirstOrDefault(o => o.OverShipment && o.Sku == line.Sku);
            if (overshipment != null)
            {
                overshipment.QtyIn += excess;
                Refresh(overshipment);
            }
            else
            {
                LineItems.Insert(0, new TransferLineItem
                {
                    Sku = line.Sku,
                    Desc = line.Desc,
                    SkuPk = line.SkuPk,
                    SasPk = line.SasPk,
                    QtyIn = excess,
                    QtyOut = 0,
                    OverShipment = true,
                    IsADBook = line.IsADBook,
                    Notes = ""
                });
            }
            return true;
        }

        /// <summary>
        /// An overshipment line leaves the receipt; a shipped line stays on the transfer, received
        /// as none.
        /// </summary>
        public void Delete(bool confirmation)
        {
            if (!confirmation)
            {
                return;
            }

            if (SelectedLineItem.OverShipment)
            {
                LineItems.Remove(SelectedLineItem);
            }
            else
            {
                SelectedLineItem.QtyIn = 0;
                Refresh(SelectedLineItem);
            }
        }

        /// <summary>
        /// A line raises no change of its own: putting it back in its place redraws its row.
        /// </summary>
        void Refresh(TransferLineItem line)
        {
            var index = LineItems.IndexOf(line);
            if (index >= 0)
            {
                LineItems[index] = line;
            }
            OnPropertyChanged(nameof(SelectedLineItem));
        }
        #endregion
    }
}
