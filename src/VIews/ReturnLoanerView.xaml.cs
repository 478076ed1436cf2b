/*
 * Page for returning loaner items for one customer, read from the shared Loaner service. On each
 * appearance it shows that customer's name, hands the customer to the view model and loads their
 * loaners by account. With no customer it shows a plain caption instead. The select-customer
 * button pushes the customer search page, and the next OnAppearing rereads
 * Loaner.SelectedCustomer. The submit button posts the returns through the view model.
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
	public partial class ReturnLoanerView : ReturnLoanerViewBase
    {
		public ReturnLoanerView(IAppServices service) : base(service)
		{
			InitializeComponent();
		}

        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This runs on every appearance, so coming back from a pushed page reloads the list
            // for whatever customer the service now holds.
            if (this.Services.Loaner.SelectedCustomer != null)
            {
                // For example, a customer whose Name is X gives the caption "Customer Name: X".
                ViewModel.CustomerName = "Customer Name: " + this.Services.Loaner.SelectedCustomer.Name;
                ViewModel.SelectedCustomer = this.Services.Loaner.SelectedCustomer;
                ViewModel.GetReturnLoaners(this.Services.Loaner.SelectedCustomer.Acct);
            }
            else
            {
                ViewModel.CustomerName ="Customer";
            }

        }

        private void selectCustomerBtn_Clicked(object sender, EventArgs e)
        {
            Services.Navigation.Push<SearchCustomerViewModel>();
        }

        private void submitReturnBtn_Clicked(object sender, EventArgs e)
        {
            ViewModel.PostReturnLoaners();
        }


        void returnLoanerItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            
        }

       
    }

    /// <summary>
    /// Non-generic base that binds the page to ReturnLoanerViewModel.
    /// </summary>
    public class ReturnLoanerViewBase : BaseContentPage<ReturnLoanerViewModel>, IBaseContentPage
    {
        public ReturnLoanerViewBase(IAppServices service) : base(service) { }

    }
}
