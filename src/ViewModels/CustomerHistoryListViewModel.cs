/*
 * Base for the customer history screens. A subclass passes a record type code, a plural label and
 * a cell factory. LoadHistory fetches the account's whole history, keeps only records whose
 * RefType equals that code, and fills Records newest first. The request carries only Acct, so
 * filtering by type happens on the client after every record arrives. The Refresh choice in the
 * options sheet reruns the same load.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;
using GetCustomerHistory = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetCustomerHistory;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// One kind of a customer's history records (invoices, orders, short-term rentals, rental
    /// contracts), newest first, with a "..." toolbar that refreshes them.
    /// </summary>
    public abstract class CustomerHistoryListViewModel<TCell> : BaseViewModel, IBaseViewModel
    {
        /// <summary>
        /// This is compared with Record.RefType by exact string equality, so "inv" would not match
        /// "INV".
        /// </summary>
        readonly string refType;
        readonly string kind;

        #region [ CTOR ]
        /// <summary>
        /// refType is the history records' RefType; kind names them in the "No ... found." alert;
        /// itemFunc makes a row's cell.
        /// </summary>
        protected CustomerHistoryListViewModel(IAppServices services, string refType, string kind, Func<TCell> itemFunc) : base(services)
        {
            this.refType = refType;
            this.kind = kind;
            ItemFunc = itemFunc;
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            // Records must exist before LoadHistory runs, since the load clears it and adds to it
            // without a null check.
            Records = new RangeObservableCollection<Record>();
        }
        #endregion

        #region [ Public Props ]
        public ToolbarItem OptionsButton;

        protected RangeObservableCollection<Record> Records;

        public Func<TCell> ItemFunc;

        public int? Acct { get; set; }

        public string Email { get; set; }

        public string EmailSubject { get; set; } = "";

        public string EmailBody { get; set; } = "";
        #endregion

        #region [ Commands ]
        public ICommand OnOptionsClicked
        {
            get { return new Command(OptionsClicked); }
        }

        async void OptionsClicked()
        {
            var action = await ContentPage.DisplayActionSheet("More Options", "Cancel", null, "Refresh");
            // Any other result, such as Cancel, does nothing.
            if (action == "Refresh")
            {
                LoadHistory();
            }
        }
        #endregion

        #region [ Loading ]
        /// <summary>
        /// Loads the account's history records of this kind, newest first.
        /// </summary>
        public void LoadHistory()
        {
            IsLoading = true;
            Services.MobileRestClient.GetCustomerHistory(new GetCustomerHistory { Acct = Acct }, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // Clearing comes before the checks, so an error, a missing response or an
                    // empty result leaves the list empty rather than showing the previous records.
                    Records.Clear();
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
                    // A missing history list is treated as empty, which leads to the "No ...
                    // found." alert. For example, with refType "RNT" and kind "rental contracts",
                    // three INV records and no RNT ones give "No rental contracts found.".
                    var records = (response.CustomerHistory ?? new System.Collections.Generic.List<Record>()).Where(o => o.RefType == refType).ToList();
                    if (!records.Any())
                    {
                        await ContentPage.DisplayAlert("Alert!", $"No {kind} found.", "OK");
                        return;
                    }
                    // The records are sorted by Date descending before a single AddRange. Records
                    // with equal dates keep their server order, because OrderByDescending is a
                    // stable sort.
                    Records.AddRange(records.OrderByDescending(o => o.Date));
                });
            });
        }
        #endregion
    }
}
