/*
 * Declares the full-scanner store-to-store transfer page bound to
 * TransferStoreToStoreFullScannerViewModel, with no page code of its own.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    public class TransferStoreToStoreFullScannerViewMain : BaseContentPage<TransferStoreToStoreFullScannerViewModel>, IBaseContentPage
    {
        /// <summary>
        /// The (object) cast selects the base constructor that takes data, passing null data.
        /// </summary>
        public TransferStoreToStoreFullScannerViewMain() : base((object) null)
        {
        }

        public TransferStoreToStoreFullScannerViewMain(IAppServices service) : base(service)
        {
        }
    }
}
