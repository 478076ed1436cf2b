using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The full-screen camera of a transfer request. It scans into the request service's list,
    /// which the list page shows again when the camera closes.
    /// </summary>
    public class TransferRequestFullScannerViewModel : TransferRequestListViewModel
    {
        #region [ CTOR ]
        public TransferRequestFullScannerViewModel(IAppServices services) : base(services)
        {
        }
        #endregion
    }
}
