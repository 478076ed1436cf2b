using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    public class TransferRequestFullScannerViewMain : BaseContentPage<TransferRequestFullScannerViewModel>
    {
        /// <summary>
        /// Uses the base constructor that takes only a service, passing null for it.
        /// </summary>
        public TransferRequestFullScannerViewMain() : base(null)
        {
        }

        /// <summary>
        /// The data argument is always null for this page.
        /// </summary>
        public TransferRequestFullScannerViewMain(IAppServices service) : base(service, null)
        {
        }
    }
}
