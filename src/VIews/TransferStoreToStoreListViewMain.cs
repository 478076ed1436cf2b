using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// Non-generic base so the XAML list page can name a concrete page base; the list shares the
    /// scanner page's view model.
    /// </summary>
    public class TransferStoreToStoreListViewMain : BaseContentPage<TransferStoreToStoreScannerViewModel>, IBaseContentPage
    {
        public TransferStoreToStoreListViewMain() : base()
        {
        }

        public TransferStoreToStoreListViewMain(IAppServices service) : base(service)
        {
        }
    }
}
