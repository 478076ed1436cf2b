/*
 * Typed base page for ScanForImportListViewModel whose constructor passes the services to
 * BaseContentPage with a null second argument.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    public class ScanForImportListViewMain : BaseContentPage<ScanForImportListViewModel>
    {
        public ScanForImportListViewMain(IAppServices service) : base(service, null)
        {

        }
    }
}
