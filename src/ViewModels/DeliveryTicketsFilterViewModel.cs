/*
 * Collects filter choices for a delivery-ticket search, sends them through the mobile REST client
 * and opens the ticket list page with the results. GetLocations, GetEmployees and UpdateDistricts
 * fill the picker collections, and UpdateSchools refills Schools for the current SelectedDistrict.
 * Each request sets IsLoading first and clears it in a callback run on the main thread, where the
 * bound collections are changed. GetDeliveryTickets builds one request from the selected values,
 * leaving out dates whose toggle is off, filters and sorts the reply, then pushes
 * DeliveryTicketsViewModel with the list. Server errors and empty results are shown as alerts on
 * ContentPage.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class DeliveryTicketsFilterViewModel : BaseViewModel
    {
        /// <summary>
        /// Filled by UpdateDistricts; it is an auto property, so only changes to the collection's
        /// contents reach the UI, not a replacement of the instance.
        /// </summary>
        public ObservableCollection<SchoolDistrictGeneric> Districts { get; set; }
        private ObservableCollection<SchoolGeneric> _schools;
        /// <summary>
        /// The setter raises change notification, so assigning a new collection rebinds the picker;
        /// UpdateSchools instead clears and refills the same instance.
        /// </summary>
        public ObservableCollection<SchoolGeneric> Schools 
        { 
            get { return _schools; }
            set {
                _schools = value;
                this.OnPropertyChanged(_schools, "Schools");
            }
        }

        public ObservableCollection<LocationInfo> Locations { get; set; }
        public ObservableCollection<EmployeeInfo> Employees { get; set; }

        public ObservableCollection<EmployeeInfo> DeliveryEmployees { get; set; }
        public ObservableCollection<string> TicketTypes { get; set; }
        /// <summary>
        /// Replaced with a new list on each search that returns tickets, and handed to the next
        /// page.
        /// </summary>
        public List<DeliveryTicket> TicketList { get; set; }

        /// <summary>
        /// A selection left null sends null for the matching request field, through the ?. accesses
        /// in GetDeliveryTickets.
        /// </summary>
        public SchoolDistrictGeneric SelectedDistrict { get; set; }
        public SchoolGeneric SelectedSchool { get; set; }
        public LocationInfo SelectedLocation { get; set; }
        public EmployeeInfo SelectedEmployee { get; set; }

        public EmployeeInfo SelectedDeliveryEmployee { get; set; }
        public string SelectedTicketType { get; set; }

        /// <summary>
        /// Both dates start at the current time but are only sent when the matching Enabled flag is
        /// true; otherwise GetDeliveryTickets sets them to null, and they stay null until something
        /// assigns them again.
        /// </summary>
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }

        /// <summary>
        /// When false, tickets already marked Delivered are dropped from the search result before
        /// navigation.
        /// </summary>
        private bool _showDelivered;

        public bool ShowDelivered 
        {
            get { return _showDelivered; }
            set
            {
                _showDelivered = value;
                this.OnPropertyChanged(_showDelivered, "ShowDelivered");
            }
        }

        private bool _showSchools;
        public bool ShowSchools
        {
            get { return _showSchools;  } 
            set
            {
                _showSchools = value;
                this.OnPropertyChanged(_showSchools, "ShowSchools");
            }
        }

        private int _schoolPickerIndex;
        public int SchoolPickerIndex
        {
            get { return _schoolPickerIndex; } 
            set
            {
                _schoolPickerIndex = value;
                this.OnPropertyChanged(_schoolPickerIndex, "SchoolPickerIndex");
            }
        }

        /// <summary>
        /// Set only after a non-empty school reply; on an empty reply Schools is emptied but this
        /// keeps its previous value.
        /// </summary>
        private int _schoolCount;
        public int SchoolCount
        {
            get { return _schoolCount; }
            set
            {
                _schoolCount = value;
                this.OnPropertyChanged(_schoolCount, "SchoolCount");
            }
        }

        private bool _fromDateEnabled;
        public bool FromDateEnabled
        {
            get { return _fromDateEnabled; }
            set
            {
                _fromDateEnabled = value;
                this.OnPropertyChanged(_fromDateEnabled, "FromDateEnabled");
            }
        }

        private bool _toDateEnabled;
        public bool ToDateEnabled
        {
            get { return _toDateEnabled; }
            set
            {
                _toDateEnabled = value;
                this.OnPropertyChanged(_toDateEnabled, "ToDateEnabled");
            }
        }

        public DeliveryTicketsFilterViewModel(IAppServices services) : base(services)
        {
            Districts = new ObservableCollection<SchoolDistrictGeneric>();
            Schools = new ObservableCollection<SchoolGeneric>();
            Locations = new ObservableCollection<LocationInfo>();
            Employees = new ObservableCollection<EmployeeInfo>();
            DeliveryEmployees = new ObservableCollection<EmployeeInfo>();
            // Fixed list of eight ticket types; the chosen string is sent unchanged as the
            // request's TicketType.
            TicketTypes = new ObservableCollection<string>(
                new List<string>
                {
                    "Approval",
                    "Contract",
                    "Delayed Delivery",
                    "Layaway",
                    "Loaner",
                    "Sales Invoice",
                    "Service Ticket",
                    "Short Term Rental"
                });

            SelectedDistrict = null;
            SelectedSchool = null;
            SelectedLocation = null;
            SelectedTicketType = null;
            SelectedEmployee = null;
            SelectedDeliveryEmployee = null;

            FromDate = DateTime.Now;
            ToDate = DateTime.Now;

            TicketList = new List<DeliveryTicket>();
            ShowDelivered = false;
            ToDateEnabled = false;
            FromDateEnabled = false;
            ShowSchools = false;
            SchoolPickerIndex = 0;
            SchoolCount = 0;
        }

        /// <summary>
        /// Appends to Locations without clearing it first, so a second call adds the same locations
        /// again.
        /// </summary>
        public void GetLocations()
        {
            IsLoading = true;
            Services.MobileRestClient.GetLocations(new AIMSiRestClient.RestRequestModels.GetLocations(), (queueLocations, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;

                    // On a null or empty reply the loading flag is already cleared and Locations
                    // is left as it was.
                    if (response == null || response.Locations == null || response.Locations.Count <= 0)
                    {
                        return;
                    }

                    foreach (LocationInfo item in response.Locations)
                    {
                        Locations.Add(item);
                    }
                });
            });
        }

        public void GetEmployees()
        {
            IsLoading = true;
            // The callback's first parameter is not used; only the response is read.
            Services.MobileRestClient.Employees(new AIMSiRestClient.RestRequestModels.Employees(), (queueLocations, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;

                    if (response == null || response.Employees == null || response.Employees.Count <= 0)
                    {
                        return;
                    }

                    // Sorted by Name, and each employee goes into both lists, so the employee and
                    // delivery-employee pickers offer the same entries; neither list is cleared
                    // first, so repeated calls add the employees again.
                    foreach (EmployeeInfo item in response.Employees.OrderBy(o => o.Name))
                    {
                        Employees.Add(item);
                        DeliveryEmployees.Add(item);
                    }
                });
            });
        }

        public void UpdateDistricts()
        {
            // Both lists are cleared before the request, so the district and school pickers are
            // empty while it runs; Schools is cleared because its entries came from a district
            // lookup.
            Districts.Clear();
            Schools.Clear();
            IsLoading = true;

            AIMSiRestClient.RestRequestModels.GetSchoolDistrictList schoolRequest = new AIMSiRestClient.RestRequestModels.GetSchoolDistrictList();

            Services.MobileRestClient.GetSchoolDistrictList(schoolRequest, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;

                    if (response == null || response.Districts == null || response.Districts.Count <= 0)
                        return;

                    foreach (SchoolDistrictGeneric district in response.Districts)
                    {
                        Districts.Add(district);
                    }
                });
            });
        }

        public void UpdateSchools()
        {
            IsLoading = true;

            // Without a selected district the request carries no DistrictId; with one, the
            // district's Id is sent as an int.
            var schoolRequest = (SelectedDistrict == null) ? new AIMSiRestClient.RestRequestModels.GetSchoolList() : new AIMSiRestClient.RestRequestModels.GetSchoolList() { DistrictId = (int)SelectedDistrict.Id };

            Services.MobileRestClient.GetSchoolList(schoolRequest, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // Cleared here in the callback rather than before the request, so the previous
                    // schools stay visible until the reply arrives.
                    Schools.Clear();

                    if (response == null || response.Schools == null || response.Schools.Count <= 0)
                        return;

                    foreach (SchoolGeneric school in response.Schools)
                    {
                        Schools.Add(school);
                    }

                    SchoolCount = Schools.Count;
                });
            });
        }

        public void GetDeliveryTickets()
        {
            IsLoading = true;

            // Dates whose toggle is off are overwritten on the view model itself, not only left
            // out of the request.
            if(!FromDateEnabled)
            {
                FromDate = null;
            }

            if(!ToDateEnabled)
            {
                ToDate = null;
            }

            // Each filter maps to a different field of the selection: district and school by name,
            // location by Id, and the two employee filters by LanId.
            var deliveryRequest = new AIMSiRestClient.RestRequestModels.DeliveryTickets()
            {
                DateFrom = FromDate,
                DateTo = ToDate,
                District = SelectedDistrict?.District,
                School = SelectedSchool?.SchoolName,
                LocationId = SelectedLocation?.Id,
                TicketType = SelectedTicketType,
                EmployeeLanId = SelectedEmployee?.LanId,
                DeliveryEmployeeLanId = SelectedDeliveryEmployee?.LanId
            };
            Services.MobileRestClient.DeliveryTickets(deliveryRequest, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Every early return resets IsLoading before alerting, so the loading
                    // indicator never stays on after a failed or empty reply.
                    if (response == null)
                    {
                        IsLoading = false;
                        ContentPage.DisplayAlert("Alert!", "No response from the server.", "Ok");
                        return;
                    }

                    // A response without Status is read as carrying no error message.
                    if (response.Status != null && !response.Status.ErrorMessage.IsEmpty())
                    {
                        IsLoading = false;
                        ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }

                    if (response.Tickets == null || !response.Tickets.Any())
                    {
                        IsLoading = false;
                        ContentPage.DisplayAlert("Alert!", "No delivery tickets found.", "Ok");
                        return;
                    }

                    IsLoading = false;

                    // Tickets are sorted by AccountNumber either way. For example, a reply of five
                    // tickets with three delivered gives a list of two when ShowDelivered is
                    // false, and five when it is true.
                    if (!ShowDelivered)
                    {
                        TicketList = response.Tickets.Where(o => !o.Delivered).OrderBy(o => o.AccountNumber).ToList();
                    }
                    else
                    {
                        TicketList = response.Tickets.OrderBy(o => o.AccountNumber).ToList();
                    }

                    // Reached when every returned ticket was delivered and ShowDelivered is false;
                    // the user gets the same alert as for an empty reply and stays on this page.
                    if (!TicketList.Any())
                    {
                        ContentPage.DisplayAlert("Alert!", "No delivery tickets found.", "Ok");
                        return;
                    }

                    // The anonymous object's Tickets property is read as data.Tickets by the
                    // DeliveryTicketsViewModel constructor that takes data.
                    Services.Navigation.Push<DeliveryTicketsViewModel>(new { Tickets = TicketList });
                });
            });
        }

        /// <summary>
        /// Both overrides only call the base implementation.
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
