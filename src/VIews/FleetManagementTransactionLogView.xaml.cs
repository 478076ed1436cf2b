/*
 * Code-behind for the fleet management transaction log. Each appearance clears the view model's
 * IsChecked flag. The search button starts GetInventoryTransactionLog and awaits it, logging the
 * stack trace of any exception it raises.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FleetManagementTransactionLogView : FleetManagementTransactionLogViewBase
    {
        public FleetManagementTransactionLogView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.IsChecked = false;
        }
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

        }
        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        private async void searchBtn_Clicked(object sender, EventArgs e)
        {
            Task task = ViewModel.GetInventoryTransactionLog();
            try
            {
                // The task is awaited only while it is created, waiting to run or running, so a
                // null task or one that has already finished is not awaited.
                if (task != null)
                    if (task.Status == TaskStatus.Created || task.Status == TaskStatus.WaitingToRun || task.Status == TaskStatus.Running)
                        await task;
            }
            catch (Exception ex)
            {
                // The exception is written to the view model's log and not rethrown, because
                // rethrowing from an async void handler would leave it unhandled.
                ViewModel.LogMessage($"TO_FIX #4 ### ERROR code 02 : FLEET_MGR_LOG : {ex.StackTrace}");
            }
        }
    }
    public class FleetManagementTransactionLogViewBase : BaseContentPage<FleetManagementTransactionLogViewModel>
    {
        public FleetManagementTransactionLogViewBase(IAppServices service) : base(service) { }
    }
}
