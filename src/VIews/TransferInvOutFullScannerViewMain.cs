using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// Non-generic base so the XAML camera page of a transfer out can name a concrete page base.
    /// </summary>
    public class TransferInvOutFullScannerViewMain : BaseContentPage<TransferInventoryOutScannerViewModel>, IBaseContentPage
    {
        public TransferInvOutFullScannerViewMain() : base()
        {
        }

        public TransferInvOutFullScannerViewMain(IAppServices service) : base(service)
        {
        }
    }
}
