using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    public class ReceiveStoreTransferListViewMain : BaseContentPage<ReceiveStoreTransferListViewModel>
    {
        /// <summary>
        /// Uses the base constructor that takes only a service, passing null for it.
        /// </summary>
        public ReceiveStoreTransferListViewMain() : base(null)
        {
        }
        /// <summary>
        /// The data argument is always null for this page.
        /// </summary>
        public ReceiveStoreTransferListViewMain(IAppServices service) : base(service, null)
        {

        }
    }
}
