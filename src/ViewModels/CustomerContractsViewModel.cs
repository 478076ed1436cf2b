using System;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Controls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;
using GetCustomerHistory = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetCustomerHistory;
using PrintReceipt = ZendaDex.Core.AIMSiRestClient.RestRequestModels.PrintReceipt;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A customer's rental contracts; a tapped one shows its contract as a PDF.
    /// </summary>
    public class CustomerContractsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public CustomerContractsViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data carries the customer's Acct and Name.
        /// </summary>
        public CustomerContractsViewModel(IAppServices services, dynamic data) : base(services)
        {
            Acct = (int?)data.Acct;
            Name = (string)data.Name;
            LoadHistory();
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            Contracts = new RangeObservableCollection<Record>();
            ItemFunc = () => new HistoryCell();
        }
        #endregion

        #region [ Public Props ]
        public ToolbarItem OptionsButton;

        public RangeObservableCollection<Record> Contracts;

        public Func<HistoryCell> ItemFunc;

        public int? Acct { get; set; }

        public string Name { get; set; }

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
            if (action == "Refresh")
            {
                LoadHistory();
            }
        }
        #endregion

        #region [ Loading ]
        /// <summary>
        /// Loads the account's rental contracts (history records of type RNT), newest first.
        /// </summary>
        public void LoadHistory()
        {
            IsLoading = true;
            Services.MobileRestClient.GetCustomerHistory(new GetCustomerHistory { Acct = Acct }, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    Contracts.Clear();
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
                    var records = (response.CustomerHistory ?? new System.Collections.Generic.List<Record>()).Where(o => o.RefType == "RNT").ToList();
                    if (!records.Any())
                    {
                        await ContentPage.DisplayAlert("Alert!", "No rental contracts found.", "OK");
                        return;
                    }
                    Contracts.AddRange(records.OrderByDescending(o => o.Date));
                });
            });
        }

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
                    EmailSubject = response.EmailSubject;
                    EmailBody = response.EmailBody;
                    OnFinish?.Invoke(response.PdfStream, null);
                });
            });
        }
        #endregion
    }
}
