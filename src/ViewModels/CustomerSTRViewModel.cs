using ZendaDex.Core.Controls;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A customer's short-term rentals; a tapped one prints, emails or shows its receipt.
    /// </summary>
    public class CustomerSTRViewModel : CustomerHistoryListViewModel<CustomerInvoicesCell>
    {
        #region [ CTOR ]
        public CustomerSTRViewModel(IAppServices services) : base(services, "STR", "short term rentals", () => new CustomerInvoicesCell())
        {
        }

        /// <summary>
        /// data carries the customer's Acct and Email.
        /// </summary>
        public CustomerSTRViewModel(IAppServices services, dynamic data) : base(services, "STR", "short term rentals", () => new CustomerInvoicesCell())
        {
            Acct = (int?)data.Acct;
            Email = (string)data.Email;
            LoadHistory();
        }
        #endregion

        public RangeObservableCollection<Record> ShortTermRentals => Records;
    }
}
