using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Views;
using ZendaDex.Core.Services;


namespace ZendaDex.Core.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Skip)]
    public class ReceiveStoreTransferFullScannerViewMain : BaseContentPage<ReceiveStoreTransferFullScannerViewModel>
    {
        /// <summary>
        /// The parameterless constructor passes a null data object, so the base page takes the
        /// shared services; XAML compilation is skipped for this page.
        /// </summary>
        public ReceiveStoreTransferFullScannerViewMain() : base((object) null) { }
        public ReceiveStoreTransferFullScannerViewMain(IAppServices service) : base(service, null)
        {
           
        }
    }
}
