using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Serials scanned for one serialized SKU of a transfer request; a serial already on the list
    /// is refused.
    /// </summary>
    public class TransferRequestScanSerialsViewModel : ScanForImportScanSerialsViewModel
    {
        #region [ CTOR ]
        public TransferRequestScanSerialsViewModel(IAppServices services) : this(services, null)
        {
        }

        public TransferRequestScanSerialsViewModel(IAppServices services, object data) : base(services, data ?? services.TransferRequest.SelectedItem)
        {
        }
        #endregion

        #region [ Methods ]
        public void CheckSerialsAdded(string serial)
        {
            if (Serials.Contains(serial))
            {
                _ = ContentPage.DisplayAlert("Alert!", "Serial already scanned.", "Ok");
                return;
            }
            Serials.Add(serial);
            MoveItemOnTop(serial);
        }
        #endregion
    }
}
