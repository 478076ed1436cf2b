/*
 * Shows one customer service ticket from the view model's TicketInfo. The receipt button prints it
 * by its reference number, bill-to account and timestamp. The notes button shows the ticket notes
 * in an alert. Choosing a row in the services grid hands that service to the view model's
 * AddServiceParts.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public partial class CustomerServiceTicketDetailsView : CustomerServiceTicketDetailsViewBase
    {
        public CustomerServiceTicketDetailsView(IAppServices service)
        : base(service)
        {
            InitializeComponent();
        }

        public CustomerServiceTicketDetailsView(IAppServices service, object data)
        : base(service, data)
        {
            InitializeComponent();
        }

        private void receiptButton_Clicked(object sender, EventArgs e)
        {
            PrintUtils.Print(ViewModel.TicketInfo.RefNumber, this, false, acct: ViewModel.TicketInfo.BillToCustomerAcct, invDate: ViewModel.TicketInfo.Timestamp);
        }

        private async void notesBtn_Clicked(object sender, EventArgs e)
        {
            await DisplayAlert("Notes", ViewModel.TicketInfo.Notes, "OK");
        }

        private void servicesDataGrid_SelectionChanged(object sender, GridSelectionChangedEventArgs e)
        {
            // A selection change can leave no current item, for example when the row is cleared,
            // and AddServiceParts is then not called.
            if (servicesDataGrid.CurrentItem != null)
            {
                ViewModel.AddServiceParts((ServiceInfo)servicesDataGrid.CurrentItem);
            }
        }

    }
}
