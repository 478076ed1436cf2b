/*
 * Lists the scheduled returns found by the filter screen and submits the ones the user marks as
 * returned. The constructor takes a one-time copy of Services.ContractReturn.ScheduledReturns,
 * keeping only entries whose MobileReturnedStatus is false. SubmitContracts sends the Acct and Sub
 * of every entry with Returned set. On success it shows a confirmation and pops the page; on a
 * missing reply or a server error it shows an alert and the page stays open.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.Services;
using RestRequestModels = ZendaDex.Core.AIMSiRestClient.RestRequestModels;

namespace ZendaDex.Core.ViewModels
{
    public class SelectContractReturnsViewModel : BaseViewModel
    {
        public ObservableCollection<ContractScheduledReturnInfo> ScheduledReturns { get; set; }
        public SelectContractReturnsViewModel(IAppServices services) : base(services)
        {
            ScheduledReturns = new ObservableCollection<ContractScheduledReturnInfo>();
            // Services.ContractReturn.ScheduledReturns must already be set, as
            // ContractReturnsFilterViewModel does before pushing this page, because the filter
            // runs directly on it.
            foreach (var contract in Services.ContractReturn.ScheduledReturns.Where(o => !o.MobileReturnedStatus))
            {
                ScheduledReturns.Add(contract);
            }
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public void SubmitContracts()
        {
            IsLoading = true;
            var contracts = new List<RestRequestModels.ContractId>();
            // Only rows the user ticked are sent. If none are ticked, the request still goes out
            // with an empty Contracts list.
            foreach (var contract in ScheduledReturns.Where(o => o.Returned))
            {
                var con = new RestRequestModels.ContractId
                {
                    Acct = contract.Acct, 
                    Sub = contract.Sub
                };
                contracts.Add(con);
            }

            var request = new RestRequestModels.PutContractScheduledReturns
            {
                Contracts = contracts
            };

            Services.MobileRestClient.PutContractScheduledReturns(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "No response from server.", "Ok");
                        return;
                    }

                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert", response.Status.ErrorMessage, "Ok");
                        return;
                    }

                    // The success alert is awaited before Pop, so the page closes only after the
                    // user dismisses the message.
                    await ContentPage.DisplayAlert("Success", "Scheduled return status updated successfully.", "Ok");
                    Services.Navigation.Pop();
                });
            });
        }
    }
}
