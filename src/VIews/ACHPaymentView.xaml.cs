/*
 * Collects a bank routing number, account number and account type for an ACH payment on a page
 * bound to ACHPaymentViewModel. It hands off to the view model's SubmitContract only once all
 * three fields are filled. The base class ties the page to its view model type, and both
 * constructors forward the services and any navigation data before building the XAML.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZendaDex.Core.Views
{
    using ZendaDex.Core.AIMSiRestClient;
    using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
    using ZendaDex.Core.Extensions;

    public partial class ACHPaymentView : ACHPaymentViewBase
    {
        public ACHPaymentView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        public ACHPaymentView(IAppServices service, Object data) : base(service, data)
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
        }
        private void submitBtn_Clicked(object sender, EventArgs e)
        {
            // Checks run in field order and stop at the first empty one, so the user sees one
            // alert at a time and nothing is submitted until every field passes.
            if (this.ViewModel.RoutingNum.IsEmpty())
            {
                this.DisplayAlert("Alert!", "Please enter a routing number", "OK");
                return;
            }

            if (this.ViewModel.AcctNum.IsEmpty())
            {
                 this.DisplayAlert("Alert!", "Please enter an account number", "OK");
                return;
            }

            if (this.ViewModel.AcctType.IsEmpty())
            {
                 this.DisplayAlert("Alert!", "Please enter an account type", "OK");
                return;
            }

            this.ViewModel.SubmitContract();
        }
    }

    public class ACHPaymentViewBase : BaseContentPage<ACHPaymentViewModel>, IBaseContentPage
    {
        public ACHPaymentViewBase(IAppServices service) : base(service)
        {
        }

        public ACHPaymentViewBase(IAppServices service, Object data) : base(service, data)
        {
        }
    }
}
