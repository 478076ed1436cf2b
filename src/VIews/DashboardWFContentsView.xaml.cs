/*
 * Sets up the dashboard page. When the view is initialised, it first asks the view model to
 * refresh the pending transfers count. It then copies the asset management and fleet management
 * visibility checks into ShowAssetManagementBool and ShowFleetManagementBool on the view model.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardWFContentsView : DashboardWFContentsViewBase
    {
        public DashboardWFContentsView(IAppServices service) : base(service)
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

            UpdatePendingTransfersCountView();

            // Both flags are rewritten on every initialisation, so a check that now returns false
            // turns off a section that was shown earlier.
            if (ViewModel.IsAssetManagementVisible())
                ViewModel.ShowAssetManagementBool = true;
            else
                ViewModel.ShowAssetManagementBool = false;


            if (ViewModel.IsFleetManagementVisible())
                ViewModel.ShowFleetManagementBool = true;
            else
                ViewModel.ShowFleetManagementBool = false;
        }
    }
    public class DashboardWFContentsViewBase : BaseContentPage<DashboardWFContentsViewModel>
    {
        public DashboardWFContentsViewBase(IAppServices service) : base(service) { }

        /// <summary>
        /// Refreshes the count of open store-to-store transfers shown on the page.
        /// </summary>
        protected void UpdatePendingTransfersCountView()
        {
            ViewModel.UpdatePendingTransfersCount();
        }
    }
}
