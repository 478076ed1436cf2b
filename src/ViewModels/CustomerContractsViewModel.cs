/*
 * Narrows the shared history list to records of type "RNT", and for a chosen contract fetches its
 * receipt from the server as a PDF stream. The data constructor sets the account first and then
 * loads, because LoadHistory sends Acct in its request. GetDetails also sends Acct, and it stores
 * the email subject and body that the server returns with the PDF, so a later email action can use
 * them.
 */
using System;
using Xamarin.Forms;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;
using PrintReceipt = ZendaDex.Core.AIMSiRestClient.RestRequestModels.PrintReceipt;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A customer's rental contracts; a tapped one shows its contract as a PDF.
    /// </summary>
    public class CustomerContractsViewModel : CustomerHistoryListViewModel<HistoryCell>
    {
        #region [ CTOR ]
        public CustomerContractsViewModel(IAppServices services) : base(services, "RNT", "rental contracts", () => new HistoryCell())
        {
        }

        /// <summary>
        /// data carries the customer's Acct and Name.
        /// </summary>
        public CustomerContractsViewModel(IAppServices services, dynamic data) : base(services, "RNT", "rental contracts", () => new HistoryCell())
        {
            // Acct must be set before the LoadHistory call below, which copies it into the
            // request.
            Acct = (int?)data.Acct;
            Name = (string)data.Name;
            LoadHistory();
        }
        #endregion

        #region [ Public Props ]
        public RangeObservableCollection<Record> Contracts => Records;

        public string Name { get; set; }
        #endregion

        #region [ Loading ]
        /// <summary>
        /// Asks for the contract's receipt as a PDF; OnFinish gets it (base 64) as sender.
        /// </summary>
        public void GetDetails(string refNumber, EventHandler OnFinish)
        {
            IsLoading = true;
            var request = new PrintReceipt { Ref = refNumber, OutputType = "STREAM", CustomerAcct = Acct };
            Services.MobileRestClient.PrintReceipt(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // On a null response or a server error message, an alert shows and OnFinish is
                    // never invoked, so the caller gets no callback on failure.
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "Ok");
                        return;
                    }
                    if (response.Status != null && response.Status.ErrorMessage.IsNotEmpty())
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }
                    // The email fields are set only on success, so a failed request leaves the
                    // previous subject and body in place.
                    EmailSubject = response.EmailSubject;
                    EmailBody = response.EmailBody;
                    // The second argument is null rather than an EventArgs, so handlers must read
                    // the PDF from sender.
                    OnFinish?.Invoke(response.PdfStream, null);
                });
            });
        }
        #endregion
    }
}
