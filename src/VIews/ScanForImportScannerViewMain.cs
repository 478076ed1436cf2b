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
        /// As with the other scanner page, this constructor passes only null and skips the service
        /// overload; XAML compilation is skipped.
        /// </summary>
        public ScanForImportScannerViewMain() : base(null) { }
        public ScanForImportScannerViewMain(IAppServices service) : base(service, null)
        {
           
        }
    }
}
