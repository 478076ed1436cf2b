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

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// A customer's invoices; a tapped one prints, emails or shows its receipt.
    /// </summary>
    public class CustomerInvoicesViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public CustomerInvoicesViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data carries the customer's Acct and Email.
        /// </summary>
        public CustomerInvoicesViewModel(IAppServices services, dynamic data) : base(services)
        {
            Acct = (int?)data.Acct;
            Email = (string)data.Email;
            LoadHistory();
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            Invoices = new RangeObservableCollection<Record>();
            ItemFunc = () => new CustomerInvoicesCell();
        }
        #endregion

        #region [ Public Props ]
        public ToolbarItem OptionsButton;

        public RangeObservableCollection<Record> Invoices;

        public Func<CustomerInvoicesCell> ItemFunc;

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
            if (action == "Refresh")
            {
                LoadHistory();
            }
        }
        #endregion

        #region [ Loading ]
        /// <summary>
        /// Loads the account's invoices (history records of type INV), newest first.
        /// </summary>
        public void LoadHistory()
        {
            IsLoading = true;
            Services.MobileRestClient.GetCustomerHistory(new GetCustomerHistory { Acct = Acct }, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    Invoices.Clear();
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
                    var records = (response.CustomerHistory ?? new System.Collections.Generic.List<Record>()).Where(o => o.RefType == "INV").ToList();
                    if (!records.Any())
                    {
                        await ContentPage.DisplayAlert("Alert!", "No invoices found.", "OK");
                        return;
                    }
                    Invoices.AddRange(records.OrderByDescending(o => o.Date));
                });
            });
        }
        #endregion
    }
}
