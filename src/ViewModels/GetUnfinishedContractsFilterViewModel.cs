/*
 * Loads the choices for a filter over unfinished contracts. Districts, delivery options and
 * contract statuses load at construction, schools load for a chosen district and teachers for a
 * chosen school. Each list comes from a REST call whose callback fills the matching observable
 * collection on the main thread. District, school and teacher form a cascade, where loading one
 * level clears the levels below it. Request counters let only the latest school or teacher reply
 * write to its list, and the shared IsVisible flag goes true when a request starts and false when
 * a reply is applied.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using UnfinishedContract = ZendaDex.Core.AIMSiRestClient.RestResponseModels.UnfinishedContract;
using ZendaDex.Core.Helpers;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.ViewModels
{
    public class GetUnfinishedContractsFilterViewModel : BaseViewModel, IBaseViewModel
    {
        public RangeObservableCollection<UnfinishedContract> UnfinishedContracts { get; set; }
        public ObservableCollection<C2BDistrictGeneric> Districts { get; set; }
        public ObservableCollection<C2BSchoolGeneric> Schools { get; set; }
        public ObservableCollection<C2BTeacherGeneric> Teachers { get; set; }
        public ObservableCollection<C2BAccessoryGeneric> DeliveryOptions { get; set; }
        public ObservableCollection<ContractStatusInfo> Statuses { get; set; }

        public C2BDistrictGeneric SelectedDistrict { get; set; }
        public C2BSchoolGeneric SelectedSchool { get; set; }
        public C2BTeacherGeneric SelectedTeacher { get; set; }
        public C2BAccessoryGeneric SelectedDeliveryOption { get; set; }
        public ContractStatusInfo SelectedStatus { get; set; }

        private bool _IsLoading = false;
        /// <summary>
        /// Drives the loading indicator. It is set to true before each request and to false inside
        /// that request's callback, unless a newer school or teacher request has replaced it.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return _IsLoading;
            }
            set
            {
                OnPropertyChanged(ref _IsLoading, value);
            }
        }

        public string SearchString = "";

        /// <summary>
        /// Counters that tag each school and teacher request. A callback applies its reply only if
        /// the id it captured still equals the counter, so an earlier reply that arrives late
        /// cannot overwrite the lists for a later choice. Example: district A sends school request
        /// 1, then district B sends request 2; if request 1's reply arrives last, 1 != 2 and it is
        /// dropped.
        /// </summary>
        private int _schoolRequestId = 0;
        private int _teacherRequestId = 0;

        public GetUnfinishedContractsFilterViewModel(IAppServices services) : base(services)
        {
            Districts = new ObservableCollection<C2BDistrictGeneric>();
            Schools = new ObservableCollection<C2BSchoolGeneric>();
            Teachers = new ObservableCollection<C2BTeacherGeneric>();
            DeliveryOptions = new ObservableCollection<C2BAccessoryGeneric>();
            Statuses = new ObservableCollection<ContractStatusInfo>();

            // Nothing is picked at start; these stay null until the view assigns a selection.
            SelectedDistrict = null;
            SelectedSchool = null;
            SelectedTeacher = null;
            SelectedDeliveryOption = null;
            SelectedStatus = null;

            // The three requests start together without waiting for each other. Each callback sets
            // IsVisible to false, so the indicator can hide as soon as the first of them returns
            // while others are still pending.
            UpdateDistricts();
            UpdateDeliveryOptions();
            GetStatuses();
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public void UpdateDistricts()
        {
            // Schools and teachers are cleared too, so the lower levels never keep entries that
            // belong to a district no longer chosen.
            Districts.Clear();
            Schools.Clear();
            Teachers.Clear();

            IsVisible = true;

            AIMSiRestClient.RestRequestModels.C2BGetDistrictInfo request = new AIMSiRestClient.RestRequestModels.C2BGetDistrictInfo(null);

            // The reply is applied through Device.BeginInvokeOnMainThread, so the collection
            // changes and the property-change notifications they raise run on the main thread.
            Services.MobileRestClient.C2BGetDistrictInfo(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsVisible = false;
                    // A null reply, a missing list or an empty list leaves Districts empty, and no
                    // error is reported.
                    if (response != null && response.Districts != null && response.Districts.Count > 0)
                    {
                        foreach (var s in response.Districts)
                        {
                            Districts.Add(s);
                        }
                    }
                });
            });
        }

        public void UpdateSchools(long districtId)
        {
            Schools.Clear();
            Teachers.Clear();
            // Bumping the teacher counter invalidates any teacher request still pending for the
            // previous school. Without it, that reply could refill the teacher list that was just
            // cleared.
            ++_teacherRequestId;

            IsVisible = true;

            AIMSiRestClient.RestRequestModels.C2BGetSchoolInfo request = new AIMSiRestClient.RestRequestModels.C2BGetSchoolInfo(null)
            {
                DistrictId = districtId
            };

            // The id is captured by the closure and compared with the counter once the reply
            // reaches the main thread.
            int requestId = ++_schoolRequestId;
            Services.MobileRestClient.C2BGetSchoolInfo(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // A stale reply returns before touching IsVisible. The indicator is left for
                    // the newer request's callback to turn off.
                    if (requestId != _schoolRequestId)
                        return;
                    IsVisible = false;
                    if (response != null && response.Schools != null && response.Schools.Count > 0)
                    {
                        foreach (var s in response.Schools)
                        {
                            Schools.Add(s);
                        }
                    }
                });
            });
        }

        public void UpdateTeachers(long schoolId)
        {
            // Only teachers are cleared; the school list stays because the school was picked from
            // it.
            Teachers.Clear();

            IsVisible = true;

            AIMSiRestClient.RestRequestModels.C2BGetTeacherInfo request = new AIMSiRestClient.RestRequestModels.C2BGetTeacherInfo(null)
            {
                SchoolId = schoolId
            };

            // Same rule as for schools: only the most recent teacher request may fill Teachers.
            int requestId = ++_teacherRequestId;
            Services.MobileRestClient.C2BGetTeacherInfo(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (requestId != _teacherRequestId)
                        return;
                    IsVisible = false;
                    if (response != null && response.Teachers != null && response.Teachers.Count > 0)
                    {
                        foreach (var s in response.Teachers)
                        {
                            Teachers.Add(s);
                        }
                    }
                });
            });
        }

        public void UpdateDeliveryOptions()
        {
            DeliveryOptions.Clear();
            IsVisible = true;

            // Only delivery options are asked for; the request turns accessories and maintenance
            // options off.
            AIMSiRestClient.RestRequestModels.C2BAccessoryListing request = new AIMSiRestClient.RestRequestModels.C2BAccessoryListing()
            {
                IncludeAccessories = false,
                IncludeDeliveryOptions = true,
                IncludeMaintenanceOptions = false
            };

            Services.MobileRestClient.C2BAccessoryListing(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsVisible = false;
                    if (response != null && response.DeliveryOptions != null && response.DeliveryOptions.Count > 0)
                    {
                        foreach (var s in response.DeliveryOptions)
                        {
                            DeliveryOptions.Add(s);
                        }
                    }
                });
            });
        }

        public void GetStatuses()
        {
            // Clearing first makes a repeated call replace the list rather than extend it, as long
            // as the earlier reply has already arrived. A reply still pending from an earlier call
            // would append as well, since this request carries no id check.
            Statuses.Clear();
            IsVisible = true;

            AIMSiRestClient.RestRequestModels.ContractStatusListing request = new AIMSiRestClient.RestRequestModels.ContractStatusListing();

            Services.MobileRestClient.ContractStatusListing(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsVisible = false;
                    if (response != null && response.ContractStatuses != null && response.ContractStatuses.Count > 0)
                    {
                        foreach (var s in response.ContractStatuses)
                        {
                            Statuses.Add(s);
                        }
                    }
                });
            });
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
