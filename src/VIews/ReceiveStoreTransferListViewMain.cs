using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    public class ReceiveStoreTransferListViewMain : BaseContentPage<ReceiveStoreTransferListViewModel>
    {
        /// <summary>
        /// Passes a null data object, so the base page takes the shared services.
        /// </summary>
        public ReceiveStoreTransferListViewMain() : base((object) null)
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
