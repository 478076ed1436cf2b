using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The transfer-out list page: the items, typed or brought back by the camera page, and
    /// their sending.
    /// </summary>
    public class TransferInventoryOutListViewModel : TransferInventoryOutScannerViewModel
    {
        #region [ CTOR ]
        public TransferInventoryOutListViewModel(IAppServices services) : base(services)
        {
        }
        #endregion
    }
}
