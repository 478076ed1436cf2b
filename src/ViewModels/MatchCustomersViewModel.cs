/*
 * Searches for existing customers that may match the contract currently being fulfilled, using its
 * email, name and home phone. Both constructors take Services.ContractFulfillment.CurrentContract
 * and start the search at once. Results are appended to CusMatches. IsVisible serves as this
 * screen's busy flag: it is raised before the request and lowered once the reply is handled.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.Services;
using RestRequestModels = ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.Helpers;

namespace ZendaDex.Core.ViewModels
{
	public class MatchCustomersViewModel: BaseViewModel
	{
        /// <summary>
        /// AddRange appends the whole reply in one call instead of adding the matches one by one.
        /// </summary>
        public RangeObservableCollection<CustomerSearchRecord> CusMatches { get; set; }

        public UnfinishedContract CurContract { get; set; } 

        /// <summary>
        /// Despite its name, this field backs IsVisible and is separate from the base IsLoading.
        /// </summary>
        private bool _IsLoading;
        public bool IsVisible
        {
            get
            {
                return _IsLoading;
            }
            set
            {
                OnPropertyChanged(_IsLoading = value, "IsVisible");
            }
        }

        public MatchCustomersViewModel(IAppServices services)
            :base (services)
        {
            CurContract = Services.ContractFulfillment.CurrentContract;
            IsVisible = false;
            CusMatches = new RangeObservableCollection<CustomerSearchRecord>();
            GetMatches();
        }

        /// <summary>
        /// The data argument is ignored, so this constructor behaves exactly like the one above.
        /// </summary>
        public MatchCustomersViewModel(IAppServices services, object data)
            : base(services)
        {
            CurContract = Services.ContractFulfillment.CurrentContract;
            IsVisible = false;
            CusMatches = new RangeObservableCollection<CustomerSearchRecord>();
            GetMatches();
        }

        /// <summary>
        /// CurContract must be non-null, because its Email, CustomerName and Phone are read while
        /// the request is built.
        /// </summary>
        public void GetMatches()
        {
            IsVisible = true;
            var match = new RestRequestModels.MatchCustomer
            {
                Email = CurContract.Email,
                Name = CurContract.CustomerName,
                HomePhone = CurContract.Phone
            };
            Services.MobileRestClient.MatchCustomer(match,
            (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if(response == null)
                    {
                        IsVisible = false;
                        await ContentPage.DisplayAlert("Alert!", "No response from server.", "Ok");
                        return;
                    }

                    // An empty or missing match list is not reported. The busy flag simply drops
                    // and CusMatches keeps its current contents, and calling GetMatches again
                    // appends a second copy of any matches.
                    if(response != null && response.PossibleMatches != null && response.PossibleMatches.Count > 0)
                    {
                        CusMatches.AddRange(response.PossibleMatches);
                    }
                    
                    IsVisible = false;
                });
            });
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
