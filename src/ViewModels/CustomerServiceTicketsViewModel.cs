/*
 * Loads every service ticket of an account in one request and lists them newest first by
 * Timestamp, rather than filtering a shared history by type. The data constructor sets Acct and
 * Email and then loads, and the Refresh choice in the options sheet reruns the same load. Each
 * load clears _Tickets on the main thread before checking the response, so a missing response, a
 * server error or an empty result leaves the list empty and shows an alert. The email subject is
 * built from Acct each time it is read, and the body is fixed text.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.CustomCells;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ServiceTicketFullDetails = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceTicketFullDetails;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A customer's service tickets, newest first, each with its services, deposits and notes for
    /// the detail page.
    /// </summary>
    public class CustomerServiceTicketsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public CustomerServiceTicketsViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data carries the customer's Acct and Email.
        /// </summary>
        public CustomerServiceTicketsViewModel(IAppServices services, dynamic data) : base(services)
        {
            // Acct must be set before GetDetails, which copies it into the request.
            Acct = (int?)data.Acct;
            Email = (string)data.Email;
            GetDetails();
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            // _Tickets must exist before GetDetails runs, because the load clears it and adds to
            // it with no null check.
            _Tickets = new RangeObservableCollection<TicketInfo>();
            _ItemFunc = () => new CustomerServiceTicketsCell();
        }
        #endregion

        #region [ Public Props ]
        public ToolbarItem OptionsButton;

        public RangeObservableCollection<TicketInfo> _Tickets;

        public Func<CustomerServiceTicketsCell> _ItemFunc;

        public int? Acct { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// With Acct 1042 this reads "Service tickets for account 1042". With Acct null the number
        /// is left out, giving "Service tickets for account ".
        /// </summary>
        public string EmailSubject => $"Service tickets for account {Acct}";

        public string EmailBody => "Please find your service ticket attached.";
        #endregion

        #region [ Commands ]
        public ICommand OnOptionsClicked
        {
            get { return new Command(OptionsClicked); }
        }

        async void OptionsClicked()
        {
            var action = await ContentPage.DisplayActionSheet("More Options", "Cancel", null, "Refresh");
            if (action == "Refresh")
            {
                GetDetails();
            }
        }
        #endregion

        #region [ Loading ]
        /// <summary>
        /// Loads every service ticket of the account.
        /// </summary>
        public void GetDetails()
        {
            IsLoading = true;
            var request = new ServiceTicketFullDetails { Acct = Acct };
            Services.MobileRestClient.ServiceTicketFullDetails(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    _Tickets.Clear();
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server.", "OK");
                        return;
                    }
                    if (response.Status != null && response.Status.ErrorMessage.IsNotEmpty())
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }
                    // A null ticket list and an empty one are handled alike, with the same alert.
                    if (response.Tickets == null || response.Tickets.Count == 0)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No service tickets found.", "OK");
                        return;
                    }
                    // Sorted by Timestamp descending; tickets with equal timestamps keep their
                    // server order because the sort is stable.
                    _Tickets.AddRange(response.Tickets.OrderByDescending(o => o.Timestamp));
                });
            });
        }
        #endregion
    }
}
