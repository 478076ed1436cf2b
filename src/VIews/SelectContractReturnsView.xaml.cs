/*
 * Lists contract scheduled returns for submission. Selecting one pushes the new-contract-return
 * page with that contract as navigation data. The add button pushes a NewContractReturnView
 * directly, and submit calls SubmitContracts on the view model. When the shared ContractReturn
 * service reports NewContractAdded as the page reappears, the view model's list is rebuilt from
 * that service's ScheduledReturns.
 */
using System;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
	public partial class SelectContractReturnsView : SelectContractReturnsViewBase
	{
		public SelectContractReturnsView(IAppServices service) : base(service)
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

            // Clearing and re-adding keeps the same collection instance, so views bound to it stay
            // attached; NewContractAdded is not reset here, so the rebuild repeats on each
            // appearance while it stays true.
            if(Services.ContractReturn.NewContractAdded)
            {
                ViewModel.ScheduledReturns.Clear();
                foreach(var sr in Services.ContractReturn.ScheduledReturns)
                {
                    ViewModel.ScheduledReturns.Add(sr);
                }
                
            }
		}

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = (ContractScheduledReturnInfo)e.SelectedItem;
            // ItemSelected also fires with a null item when the selection is cleared, and that
            // case is ignored.
            if (selectedItem == null)
            {
                return;
            }
            // The contract travels as the Contract property of an anonymous object passed as
            // navigation data.
            Services.Navigation.Push<NewContractReturnViewModel>(new { Contract = selectedItem });
        }

        public void submitBtn_Clicked(object sender, EventArgs e)
        {
            ViewModel.SubmitContracts();
        }

        void addBtn_Clicked(object sender, EventArgs e)
        {
            // This goes through the page's own Xamarin.Forms navigation rather than
            // Services.Navigation, building the view with the global IOC.Services instance.
            this.Navigation.PushAsync(new NewContractReturnView(IOC.Services));
        }
    }

    public class SelectContractReturnsViewBase : BaseContentPage<SelectContractReturnsViewModel>, IBaseContentPage
    {
        public SelectContractReturnsViewBase(IAppServices service) : base(service) { }
        public SelectContractReturnsViewBase(IAppServices service, object data) : base(service, data) { }
    }
}
