/*
 * Collects filter choices for a scheduled-returns search, runs the search, and hands any results
 * to the next screen. GetLocations, GetStatuses, UpdateDistricts, UpdateSchools and GetEmployees
 * each do the same thing: they set IsLoading, call the mobile REST client, and fill an observable
 * collection from the callback on the main thread. UpdateSchools reads SelectedDistrict, so
 * schools narrow to a district only once one has been picked. GetScheduledReturns builds its
 * request from the Selected* properties and the enabled dates. When contracts come back, it stores
 * them in Services.ContractReturn.ScheduledReturns, the shared list that
 * SelectContractReturnsViewModel reads in its constructor, and then pushes
 * SelectContractReturnsView.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient;
using RestRequestModels = ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class ContractReturnsFilterViewModel : BaseViewModel
    {
        /// <summary>
        /// These dates reach the request only while the matching FromDateEnabled or ToDateEnabled
        /// flag is true, so a value left here while its flag is off has no effect on the search.
        /// </summary>
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }

        /// <summary>
        /// The lookup methods fill these collections in place. GetLocations, GetStatuses and
        /// GetEmployees append without clearing, so each extra call adds the server's items again
        /// after the ones already present.
        /// </summary>
        public ObservableCollection<SchoolDistrictGeneric> Districts { get; set; }
        public ObservableCollection<LocationInfo> Locations { get; set; }
        public ObservableCollection<ContractScheduledReturnOption> Statuses { get; set; }
        public ObservableCollection<ContractScheduledReturnOption> Options { get; set; }
        public ObservableCollection<EmployeeInfo> Employees { get; set; }

        /// <summary>
        /// The selections raise no change notification of their own. A null selection becomes a
        /// null id through the ?. operators in GetScheduledReturns, which leaves that field out of
        /// the filter.
        /// </summary>
        public SchoolDistrictGeneric SelectedDistrict { get; set; }
        public SchoolGeneric SelectedSchool { get; set; }
        public LocationInfo SelectedLocation { get; set; }
        public ContractScheduledReturnOption SelectedStatus { get; set; }
        public ContractScheduledReturnOption SelectedOption { get; set; }
        public EmployeeInfo SelectedEmployee { get; set; }

        private ObservableCollection<SchoolGeneric> _schools;

        /// <summary>
        /// Setting Schools raises a change notification for a new collection, but UpdateSchools and
        /// UpdateDistricts clear and refill the existing instance instead of replacing it.
        /// </summary>
        public ObservableCollection<SchoolGeneric> Schools
        {
            get => _schools;
            set => OnPropertyChanged(_schools = value, "Schools");
        }

        /// <summary>
        /// These flags decide whether GetScheduledReturns copies FromDate or ToDate into the
        /// request, and they notify so the UI can enable or disable the matching date pickers.
        /// </summary>
        private bool _fromDateEnabled;
        public bool FromDateEnabled
        {
            get => _fromDateEnabled;
            set => OnPropertyChanged(_fromDateEnabled = value, "FromDateEnabled");
        }

        private bool _toDateEnabled;
        public bool ToDateEnabled
        {
            get => _toDateEnabled;
            set => OnPropertyChanged(_toDateEnabled = value, "ToDateEnabled");
        }


        /// <summary>
        /// The constructor only sets up empty collections, no selections, and both dates at the
        /// current time with their flags off. Nothing is fetched here, so the caller must call the
        /// lookup methods to populate the pickers.
        /// </summary>
        public ContractReturnsFilterViewModel(IAppServices services) : base(services)
        {

            Districts = new ObservableCollection<SchoolDistrictGeneric>();
            Schools = new ObservableCollection<SchoolGeneric>();
            Locations = new ObservableCollection<LocationInfo>();
            Options = new ObservableCollection<ContractScheduledReturnOption>();
            Statuses = new ObservableCollection<ContractScheduledReturnOption>();
            Employees = new ObservableCollection<EmployeeInfo>();
            SelectedDistrict = null;
            SelectedSchool = null;
            SelectedLocation = null;
            SelectedStatus = null;
            SelectedOption = null;
            SelectedEmployee = null;
            FromDate = DateTime.Now;
            ToDate = DateTime.Now;
            ToDateEnabled = false;
            FromDateEnabled = false;
        }
        public void GetLocations()
        {
            IsLoading = true;
            Services.MobileRestClient.GetLocations(new RestRequestModels.GetLocations(), (queueLocations, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // IsLoading is cleared before the checks, so a null or empty reply stops the
                    // busy state and leaves Locations as it was.
                    if (response == null || response.Locations == null || response.Locations.Count <= 0) return;

                    foreach (var location in response.Locations)
                    {
                        Locations.Add(location);
                    }
                });
            });
        }

        public void GetStatuses()
        {
            IsLoading = true;
            // One request fills two lists: response.Statuses feeds Statuses and response.Options
            // feeds Options. Either list may be absent without affecting the other.
            Services.MobileRestClient.ContractScheduledReturnOptions(new RestRequestModels.ContractScheduledReturnOptions(), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response == null) return;

                    // A server error message is shown as an alert and stops processing, so neither
                    // list gets any items from that reply.
                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    if (response.Statuses != null && response.Statuses.Any())
                    {
                        foreach (var stat in response.Statuses)
                        {
                            Statuses.Add(stat);
                        }
                    }

                    if (response.Options != null && response.Options.Any())
                    {
                        foreach (var option in response.Options)
                        {
                            Options.Add(option);
                        }
                    }
                });
            });
        }

        public void UpdateDistricts()
        {
            // Districts and Schools are both emptied before the request goes out. Schools belonged
            // to the old district list, and the pickers stay empty until the reply arrives.
            Districts.Clear();
            Schools.Clear();
            IsLoading = true;
            var request = new RestRequestModels.GetSchoolDistrictList();
            Services.MobileRestClient.GetSchoolDistrictList(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    if (response == null || response.Districts == null || response.Districts.Count <= 0) return;
                    foreach (var district in response.Districts)
                    {
                        Districts.Add(district);
                    }
                });
            });
        }

        public void UpdateSchools()
        {
            IsLoading = true;
            RestRequestModels.GetSchoolList request;
            // With no district selected, the request carries no DistrictId. Otherwise the
            // district's Id is cast to int for the request.
            if (SelectedDistrict == null)
                request = new RestRequestModels.GetSchoolList(null);
            else
                request = new RestRequestModels.GetSchoolList(null) { DistrictId = (int)SelectedDistrict.Id };
            Services.MobileRestClient.GetSchoolList(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // Schools is cleared only when the reply arrives, so the previous list stays
                    // visible while the request runs. A null or empty reply then leaves the list
                    // empty rather than stale.
                    Schools.Clear();
                    if (response == null || response.Schools == null || response.Schools.Count <= 0) return;
                    foreach (var school in response.Schools)
                    {
                        Schools.Add(school);
                    }
                });
            });
        }

        public void GetScheduledReturns()
        {
            IsLoading = true;
            // Each filter id comes from its selection or is null when nothing is chosen. For
            // example, with only SelectedLocation set, just LocationId is non-null, and the
            // employee filter is sent as that employee's LanId, not an Id.
            var request = new RestRequestModels.GetContractScheduledReturns()
            {
                DistrictId = SelectedDistrict?.Id,
                SchoolId = SelectedSchool?.Id,
                LocationId = SelectedLocation?.Id,
                OptionId = SelectedOption?.Id,
                StatusId = SelectedStatus?.Id,
                LanId = SelectedEmployee?.LanId
            };

            // A date whose flag is off is never assigned, so DateFrom or DateTo keeps whatever the
            // request model starts with.
            if (FromDateEnabled)
                request.DateFrom = FromDate;
            if (ToDateEnabled)
                request.DateTo = ToDate;

            Services.MobileRestClient.GetContractScheduledReturns(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;

                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server", "OK");
                        return;
                    }

                    if (response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    // The results are stored in the shared service before the new view is pushed,
                    // because SelectContractReturnsViewModel copies that list as soon as it is
                    // constructed.
                    if (response.Contracts.Any())
                    {
                        Services.ContractReturn.ScheduledReturns = response.Contracts;
                        await ContentPage.Navigation.PushAsync(new SelectContractReturnsView(IOC.Services));
                        return;
                    }

                    // This runs when the server answered without error but returned no contracts,
                    // so the user stays on the filter screen.
                    await ContentPage.DisplayAlert("Alert!", "No contracts to return", "OK");
                });
            });
            
        }

        public void GetEmployees()
        {
            IsLoading = true;

            Services.MobileRestClient.Employees(new RestRequestModels.Employees(),
                (queueLocations, response) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsLoading = false;

                        if (response == null || response.Employees == null || response.Employees.Count <= 0) return;

                        // Employees are sorted by Name before being added, so the picker lists
                        // them alphabetically whatever order the server used.
                        foreach (var emp in response.Employees.OrderBy(o => o.Name))
                        {
                            Employees.Add(emp);
                        }
                    });
                });
        }

        /// <summary>
        /// Both overrides only call the base implementation and add no behaviour of their own.
        /// </summary>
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
