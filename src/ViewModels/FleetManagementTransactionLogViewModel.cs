/*
 * Sends the typed text as one history lookup and fills TransactionLog with the returned records
 * sorted by date, oldest or newest first according to IsChecked. Errors, an empty result and a
 * missing answer all land in Error, and the list is emptied before each result is shown.
 */
using System.Linq;
using System.Threading.Tasks;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using RestRequestModels = ZendaDex.Core.AIMSiRestClient.RestRequestModels;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A vehicle's transaction log: the stock history of the item whose registration, licence
    /// plate, SKU or serial is typed or scanned.
    /// </summary>
    public class FleetManagementTransactionLogViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public FleetManagementTransactionLogViewModel(IAppServices services) : base(services)
        {
        }

        public FleetManagementTransactionLogViewModel(IAppServices services, object data) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        string _SearchStr = "";
        public string SearchStr
        {
            get { return _SearchStr; }
            set { OnPropertyChanged(_SearchStr = value); }
        }

        bool _IsChecked;
        /// <summary>
        /// Lists the newest transactions first when checked.
        /// </summary>
        public bool IsChecked
        {
            get { return _IsChecked; }
            set { OnPropertyChanged(_IsChecked = value); }
        }

        public RangeObservableCollection<InventoryHistoryObj> TransactionLog { get; } = new RangeObservableCollection<InventoryHistoryObj>();
        #endregion

        #region [ Loading ]
        /// <summary>
        /// Fetches the item's history; the task ends when the answer has been asked for.
        /// </summary>
        public Task GetInventoryTransactionLog()
        {
            // Nothing is requested when the search is empty, and the task returned is already
            // complete.
            if (SearchStr.IsEmpty())
            {
                Error = "Please enter a registration, licence plate, SKU or serial.";
                return Task.CompletedTask;
            }
            Error = "";
            IsLoading = true;
            var request = new RestRequestModels.InventoryHistory { Item = SearchStr.Trim() };
            // Order is fixed when the request is made, so flipping the switch while waiting does
            // not change this result.
            var newestFirst = IsChecked;
            return Services.MobileRestClient.InventoryHistory(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // Cleared before any outcome, so a failed search never leaves the previous
                    // item's history showing.
                    TransactionLog.Clear();
                    if (response == null)
                    {
                        Error = "No response from server.";
                        return;
                    }
                    if (response.Status != null && response.Status.ErrorMessage.IsNotEmpty())
                    {
                        Error = response.Status.ErrorMessage;
                        return;
                    }
                    var records = response.HistoryRecords ?? Enumerable.Empty<InventoryHistoryObj>();
                    // DateVal orders the records, ascending unless newest first was chosen; LINQ
                    // sorting is stable, so records with equal dates keep the server's order.
                    records = newestFirst ? records.OrderByDescending(o => o.DateVal) : records.OrderBy(o => o.DateVal);
                    TransactionLog.AddRange(records);
                    // An answer without records shows a message instead of an empty list with no
                    // reason.
                    if (TransactionLog.Count == 0)
                    {
                        Error = "No transactions found.";
                    }
                });
            });
        }

        public void LogMessage(string message)
        {
            // Every message is tagged with this class and GetInventoryTransactionLog, whichever
            // code calls it.
            Services.LogCat.Print(nameof(FleetManagementTransactionLogViewModel), nameof(GetInventoryTransactionLog), message);
        }
        #endregion
    }
}
