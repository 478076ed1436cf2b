using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Views;
using ZendaDex.Core.Services;


namespace ZendaDex.Core.Views
{
    [XamlCompilationAttribute(XamlCompilationOptions.Skip)]
    public class ScanForImportScannerViewMain : BaseContentPage<ScanForImportScannerViewModel>
    {
        /// <summary>
        /// As with the other scanner page, this constructor passes a null data object, so the base
        /// page takes the shared services; XAML compilation is skipped.
        /// </summary>
        public ScanForImportScannerViewMain() : base((object) null) { }
        public ScanForImportScannerViewMain(IAppServices service) : base(service, null)
        {
           
        }
    }
}
