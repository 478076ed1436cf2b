using ZendaDex.Core.Controls;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A customer's orders; a tapped one prints, emails or shows its receipt.
    /// </summary>
    public class CustomerOrdersViewModel : CustomerHistoryListViewModel<CustomerOrdersCell>
    {
        #region [ CTOR ]
        public CustomerOrdersViewModel(IAppServices services) : base(services, "ORD", "orders", () => new CustomerOrdersCell())
        {
        }

        /// <summary>
        /// data carries the customer's Acct and Email.
        /// </summary>
        public CustomerOrdersViewModel(IAppServices services, dynamic data) : base(services, "ORD", "orders", () => new CustomerOrdersCell())
        {
            Acct = (int?)data.Acct;
            Email = (string)data.Email;
            LoadHistory();
        }
        #endregion

        public RangeObservableCollection<Record> Orders => Records;
    }
}
