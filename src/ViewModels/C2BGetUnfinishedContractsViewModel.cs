using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using UnfinishedContract = ZendaDex.Core.AIMSiRestClient.RestResponseModels.UnfinishedContract;
using RestRequestModels = ZendaDex.Core.AIMSiRestClient.RestRequestModels;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Unfinished rental contracts matching the filter screen's choices, narrowed by a search on
    /// ref, email, name or phone.
    /// </summary>
    public class C2BGetUnfinishedContractsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public C2BGetUnfinishedContractsViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data carries the filter's SelectedDistrict, SelectedSchool, SelectedTeacher,
        /// SelectedDeliveryOption and SelectedStatus; each may be null for any.
        /// </summary>
        public C2BGetUnfinishedContractsViewModel(IAppServices services, dynamic data) : base(services)
        {
            if (data == null)
            {
                return;
            }
            DistrictId = ((C2BDistrictGeneric)data.SelectedDistrict)?.Id;
            SchoolId = ((C2BSchoolGeneric)data.SelectedSchool)?.Id;
            TeacherId = ((C2BTeacherGeneric)data.SelectedTeacher)?.Id;
            DeliveryOptionId = ((C2BAccessoryGeneric)data.SelectedDeliveryOption)?.Id;
            StatusId = ((ContractStatusInfo)data.SelectedStatus)?.Id;
        }
        #endregion

        #region [ Public Props ]
        public RangeObservableCollection<UnfinishedContract> UnfinishedContracts { get; } = new RangeObservableCollection<UnfinishedContract>();

        /// <summary>
        /// The last search, run again when the page reappears.
        /// </summary>
        public string SearchString = "";

        public long? DistrictId { get; private set; }
        public long? SchoolId { get; private set; }
        public long? TeacherId { get; private set; }
        public long? DeliveryOptionId { get; private set; }
        public long? StatusId { get; private set; }
        #endregion

        #region [ Loading ]
        /// <summary>
        /// Fetches the contracts for the filter and keeps those whose ref, email, customer or
        /// student name or phone contains the search text (all of them for an empty search).
        /// </summary>
        public void LoadUnfinishedContracts(string searchString)
        {
            SearchString = searchString ?? "";
            IsLoading = true;
            var request = new RestRequestModels.C2BGetUnfinishedContracts
            {
                DistrictId = DistrictId,
                SchoolId = SchoolId,
                TeacherId = TeacherId,
                DeliveryOptionId = DeliveryOptionId,
                StatusId = StatusId
            };
            var search = SearchString.Trim();
            Services.MobileRestClient.C2BGetUnfinishedContracts(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // An answer to an older search is dropped.
                    if (search != SearchString.Trim())
                    {
                        return;
                    }
                    UnfinishedContracts.Clear();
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
                    var contracts = (response.UnfinishedContracts ?? Enumerable.Empty<UnfinishedContract>())
                        .Where(o => Matches(o, search))
                        .OrderBy(o => o.DateTime);
                    UnfinishedContracts.AddRange(contracts);
                });
            });
        }

        static bool Matches(UnfinishedContract contract, string search)
        {
            if (search.IsEmpty())
            {
                return true;
            }
            // A phone typed with other separators still matches by its digits.
            var phoneSearch = search.Any(char.IsDigit) && search.All(c => char.IsDigit(c) || " -().+".IndexOf(c) >= 0);
            return Contains(contract.Ref, search)
                || Contains(contract.Email, search)
                || Contains(contract.CustomerName, search)
                || Contains(contract.StudentName, search)
                || Contains(contract.Phone, search)
                || (phoneSearch && Digits(contract.Phone).Contains(Digits(search)));
        }

        static string Digits(string value)
        {
            return new string((value ?? "").Where(char.IsDigit).ToArray());
        }

        static bool Contains(string value, string search)
        {
            return value != null && value.IndexOf(search, System.StringComparison.OrdinalIgnoreCase) >= 0;
        }
        #endregion
    }
}
