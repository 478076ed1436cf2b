/*
 * Searches customers page by page and, for a chosen customer, lets the user pick one of that
 * customer's open contracts to return. LoadSearchCustomer replaces Customers with one page of
 * results and sets SearchDataPager's page count from the server's total, so SearchDataPager must
 * be assigned before a non-empty reply arrives. ItemFunc builds one cell per call from Customers,
 * walking an index that each search resets. GetOpenContracts writes its outcome into
 * Services.ContractReturn: the picked contract on success, or null values when nothing can be
 * picked. The options command offers navigation to adding a customer.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ContractFullDetails = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractFullDetails;
using SearchCustomers = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchCustomers;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using Syncfusion.SfDataGrid.XForms.DataPager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class SearchCustomerViewModel : BaseViewModel, IBaseViewModel
    {

        public ToolbarItem toolSettings;
        public ToolbarItem OptionsButton;
        /// <summary>
        /// Index of the last cell ItemFunc built. LoadSearchCustomer puts it back to -1, so the
        /// next page starts at its first record.
        /// </summary>
        private int mRecordIndex = -1;


        public Func<Controls.CustomerCell> ItemFunc;

        public RangeObservableCollection<CustomerSearchRecord> Customers { get; private set; }

        public Syncfusion.SfDataGrid.XForms.DataPager.SfDataPager SearchDataPager { get; set; }

        public string SearchString = "";

        public SearchCustomerViewModel(IAppServices services) : base(services)
        {
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();

            Customers = new RangeObservableCollection<CustomerSearchRecord>();

            // The factory is only set when absent, so a factory assigned before InitlizeModel runs
            // is kept.
            if (ItemFunc == null)
            {
                ItemFunc = () =>
                {
                    mRecordIndex++;
                    // Wraps to 0 once the index reaches Customers.Count. With ten records, the
                    // eleventh call yields the first record again.
                    mRecordIndex = mRecordIndex < Customers.Count ? mRecordIndex > -1 ? mRecordIndex : 0 : 0;
                    var cell = new Controls.CustomerCell(Customers[mRecordIndex], mRecordIndex);

                    if (mRecordIndex >= (Customers.Count))
                    {
                        mRecordIndex = -1;
                    }

                    return cell;
                };
            }
        }

        /// <summary>
        /// pageSize is sent as RecordCount and is also the divisor for the page count below.
        /// </summary>
        public void LoadSearchCustomer(string searchString = null, long startOffset = 0, int pageSize = 10, System.EventHandler OnFinish = null)
        {
            mRecordIndex = -1;
            IsLoading = true;
            var _request = new SearchCustomers
            {
                SearchString = searchString,
                IncludeAdditionalDetails = true,
                StartOffset = startOffset,
                RecordCount = pageSize
            };

            Services.MobileRestClient.SearchCustomer(_request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // An empty reply leaves Customers cleared and the page count unchanged.
                    Customers.Clear();

                    if (response != null && response.Customers != null && response.Customers.Count > 0)
                    {
                        foreach (var item in response.Customers)
                        {
                            Console.WriteLine(item.ToJson());
                        }

                        Customers.AddRange(response.Customers);

                        // Rounds the page count up: 20 records at 10 per page give 2 pages, and 25
                        // records give 25 / 10 + 1 = 3.
                        if ((int)response.TotalRecords % pageSize == 0)
                        {
                            SearchDataPager.PageCount = (int)response.TotalRecords / pageSize;
                        }
                        else
                        {
                            SearchDataPager.PageCount = (int)response.TotalRecords / pageSize + 1;
                        }
                    }
                });
            });
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public ICommand OnOptionsClicked
        {
            get
            {
                // A new Command is built on each read of the property.
                return new Command(OptionsClicked);
            }
        }

        private async void OptionsClicked()
        {
            // Any choice other than "Add Customer", including Cancel, does nothing.
            var selectedOption = await ContentPage.DisplayActionSheet("More Options", "Cancel", null, "Add Customer");
            switch (selectedOption)
            {
                case "Add Customer":
                    Services.Navigation.Push<AddCustomerViewModel>();
                    break;
            }
        }

        public void GetOpenContracts(CustomerSearchRecord customer)
        {
            var _request = new ContractFullDetails
            {
                Acct = customer.Acct
            };
            Services.MobileRestClient.ContractFullDetails(_request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        Services.ContractReturn.Customer = null;
                        return;
                    }

                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        Services.ContractReturn.Customer = null;
                        return;
                    }

                    // A contract counts as open here when both its scheduled return date and its
                    // return date still hold their default value.
                    if (response.Contracts.Where(o => o.Rnt_scheduledreturndate == default && o.Rnt_rdate == default).Any())
                    {
                        List<string> contracts = new List<string>();
                        foreach (var contract in response.Contracts.Where(o => o.Rnt_scheduledreturndate == default && o.Rnt_rdate == default))
                        {

                            // Each label reads acct-sub | description(serial), taken from the
                            // first inventory line, for example "123-4 | Trumpet(SN1)". The
                            // parsing below relies on this layout.
                            contracts.Add(string.Format("{0}-{1} | {2}({3})",
                                contract.Acct,
                                contract.Rnt_sub,
                                contract.Inventory.FirstOrDefault().Description,
                                contract.Inventory.FirstOrDefault().Serial
                                ));
                        }

                        var selectedItem = await ContentPage.DisplayActionSheet("Select Contracts", "Cancel", null, contracts.ToArray());
                        // Dismissing or cancelling the sheet leaves ContractReturn as it was.
                        if (selectedItem.IsEmpty() || selectedItem == "Cancel")
                            return;
                        // Parses the label back. "123-4 | Trumpet(SN1)" splits on "-" into "123"
                        // and "4 | Trumpet(SN1)", and the text before "|", trimmed, gives sub "4".
                        var part = selectedItem.Split("-");
                        var acct = part[0];
                        var temp = part[1];
                        var part1 = temp.Split("|");
                        var sub = part1[0].Trim();

                        // Both numbers go through Classes.Utils.TryParseI with 0 as the second
                        // argument. A label that matches no contract sets SelectedContract to
                        // null, and the page is still popped.
                        Services.ContractReturn.SelectedContract = response.Contracts
                                .FirstOrDefault(o =>
                                o.Acct == Classes.Utils.TryParseI(acct, 0) &&
                                o.Rnt_sub == Classes.Utils.TryParseI(sub, 0));

                        Services.Navigation.Pop();
                    }
                    else
                    {
                        Services.ContractReturn.SelectedContract = null;
                        Services.ContractReturn.Customer = null;
                        await ContentPage.DisplayAlert("Alert!", $"No open contracts found for acct {customer.Acct}.", "OK");
                    }
                });
            });
        }
    }
}
