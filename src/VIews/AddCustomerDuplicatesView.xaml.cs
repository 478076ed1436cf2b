/*
 * Lists possible duplicate customer records in a grid and lets the user pick one instead of adding
 * a new customer. A grid tap switches the view model's select-button flag and colour according to
 * whether a row is selected. Selecting writes the chosen record's account into the shared
 * AddCustomer service state, marks that a customer is available, and goes back two steps. Exit
 * goes back only one step.
 */
using System;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
namespace ZendaDex.Core.Views
{
    public partial class AddCustomerDuplicatesView : AddCustomerDuplicatesViewBase
    {
        public AddCustomerDuplicatesView(IAppServices service)
        : base(service)
        {
            InitializeComponent();
        }

        public AddCustomerDuplicatesView(IAppServices service, object data)
        : base(service, data)
        {
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

        }

        public void exitBtn_Clicked(object sender, EventArgs e)
        {
            Navigation.PopAsync();
        }

        public void dupGrid_GridTapped(object sender, GridTappedEventArgs e)
        {

            // The flag follows the grid's current selection, so tapping a selected row that clears
            // it hides the button again.
            ViewModel.ShowSelectBtn = dupGrid.SelectedItem != null;
            // Steel blue marks the button as usable, and light gray marks it as idle.
            if (ViewModel.ShowSelectBtn)
            {
                ViewModel.BackgroundColor = Color.SteelBlue;
            }
            else
            {
                ViewModel.BackgroundColor = Color.LightGray;
            }

        }

        public void selectBtn_Clicked(object sender, EventArgs e)
        {
            CustomerSearchRecord customer = dupGrid.SelectedItem as CustomerSearchRecord;
            // The result is handed back through the shared Services.AddCustomer object rather than
            // returned, so whichever page reads Acct and HasNewCustomer picks it up after
            // navigation.
            Services.AddCustomer.Acct = customer.Acct;
            Services.AddCustomer.HasNewCustomer = true;
            // Pop is called twice, going back two steps instead of the single step exitBtn_Clicked
            // takes.
            Services.Navigation.Pop();
            Services.Navigation.Pop();
        }

    }
}
