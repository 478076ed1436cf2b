/*
 * Code-behind for the fleet management home page. When the view is initialised, it sets the view
 * model's Show flags for manage orders, manage vehicle inventory, and scanning a VR or LPN from
 * the matching visibility checks.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FleetMangementHomeWFContentsView : FleetMangementHomeWFContentsViewBase
    {
        public FleetMangementHomeWFContentsView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        public override void InitlizeView()
        {
            base.InitlizeView();

            // Each flag is reassigned on every initialisation, so it tracks the current result of
            // its check.
            ViewModel.ShowManageOrdersBool = ViewModel.IsManageOrdersBoolVisible();

            ViewModel.ShowManageVehicleInventoryBool = ViewModel.IsManageVehicleInventoryBoolBoolVisible();

            ViewModel.ShowScanVROrLPNBool = ViewModel.IsScanVROrLPNBoolVisible();
        }
    }
    public class FleetMangementHomeWFContentsViewBase : BaseContentPage<FleetManagementHomeWFContentsViewModel>
    {
        public FleetMangementHomeWFContentsViewBase(IAppServices service) : base(service) { }
    }
}
