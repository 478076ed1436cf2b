using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The full-screen camera of a store-to-store transfer. It scans into the transfer service's
    /// list, which the list page shows again when the camera closes.
    /// </summary>
    public class TransferStoreToStoreFullScannerViewModel : TransferStoreToStoreScannerViewModel
    {
        #region [ CTOR ]
        public TransferStoreToStoreFullScannerViewModel(IAppServices services) : base(services)
        {
        }
        #endregion
    }
}
