using ZendaDex.Core.Controls;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A customer's invoices; a tapped one prints, emails or shows its receipt.
    /// </summary>
    public class CustomerInvoicesViewModel : CustomerHistoryListViewModel<CustomerInvoicesCell>
    {
        #region [ CTOR ]
        public CustomerInvoicesViewModel(IAppServices services) : base(services, "INV", "invoices", () => new CustomerInvoicesCell())
        {
        }

        /// <summary>
        /// data carries the customer's Acct and Email.
        /// </summary>
        public CustomerInvoicesViewModel(IAppServices services, dynamic data) : base(services, "INV", "invoices", () => new CustomerInvoicesCell())
        {
            Acct = (int?)data.Acct;
            Email = (string)data.Email;
            LoadHistory();
        }
        #endregion

        public RangeObservableCollection<Record> Invoices => Records;
    }
}
