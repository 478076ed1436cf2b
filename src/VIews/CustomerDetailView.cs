/*
 * Shows one customer's name on a page. The record given to the second constructor goes to the base
 * page, and the label is filled from the view model's CusRec when content loads.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.Controls;
using Xamarin.Forms;

using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Views
{
    public class CustomerDetailView : BaseContentPage<CustomerDetailViewModel>, IBaseContentPage
    {
        Label cusName;

        public CustomerDetailView(IAppServices service) : base(service)
        { }
        public CustomerDetailView(IAppServices services, CustomerSearchRecord customer) : base(services, customer)
        {
            // Only the constructor that takes a customer removes the scan toolbar item; the
            // single-argument constructor keeps it.
            ToolbarItems.Remove(ViewModel.toolbarScanButton);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Customer Detail";

            // Needs cusName from CreateControls. A missing record or name gives an empty label
            // instead of null.
            cusName.Text = ViewModel.CusRec?.Name ?? "";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            cusName = new Label()
            {
                Text = "Name",
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand
            };
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

            Content = Layout(cusName, 0, 0);
        }

    }
}
