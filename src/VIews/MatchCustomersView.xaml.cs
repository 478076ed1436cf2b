/*
 * Page for matching a customer during contract fulfillment, sharing state through the
 * ContractFulfillment service. Selecting a list item stores that CustomerSearchRecord on the
 * service and pops back, while the search button sets HasContractInfo and pushes the customer
 * search page. When FromCustomerSearch is true as the page reappears, it pops itself, and leaving
 * the page clears the flag.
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
	public partial class MatchCustomersView : MatchCustomersViewBase
	{
		public MatchCustomersView(IAppServices service) : base(service)
		{
			InitializeComponent();
		}

		public MatchCustomersView(IAppServices service, object data) : base(service, data)
		{
			InitializeComponent();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The page closes as soon as it comes back into view with this flag set, so the user
            // lands on the page beneath it.
            if (Services.ContractFulfillment.FromCustomerSearch)
            {
                Services.Navigation.Pop();
            }

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Cleared on every disappearance, including the pop just above, so one setting of the
            // flag causes at most one automatic pop.
            Services.ContractFulfillment.FromCustomerSearch = false;
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
     
        }

        public void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A null selection is stored as null and still pops the page.
            Services.ContractFulfillment.Customer = (CustomerSearchRecord)e.SelectedItem;
            Services.Navigation.Pop();
        }

        public void searchBtn_Clicked(object sender, EventArgs e)
        {
            Services.ContractFulfillment.HasContractInfo = true ;
            Services.Navigation.Push<SearchCustomerViewModel>();
        }
        
    }

	public class MatchCustomersViewBase : BaseContentPage<MatchCustomersViewModel>, IBaseContentPage
	{
		public MatchCustomersViewBase(IAppServices service) : base(service) { }
		public MatchCustomersViewBase(IAppServices service, object data) : base(service, data) { }
	}
}
