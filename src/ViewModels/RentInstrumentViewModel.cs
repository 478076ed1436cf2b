/*
 * Drives a cascade of rental choices, in which choosing an item clears every choice below it and
 * loads the next list from the server. Picker events and the end of each list load both go through
 * the On...Changed handlers. Most handlers compare the new item with the current one with Equals,
 * then store it, clear the items that depend on it and start the next load. Enablement is
 * recomputed after each handled change. Server replies run on the main thread, and the school,
 * teacher and instrument loads drop replies that no longer match the current choice. ProcessRental
 * sends every choice in one detail request and, on success, opens the JSON rental form.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Newtonsoft.Json;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using RestRequestModels = ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ValueChangedEventArgs = Syncfusion.XForms.ComboBox.ValueChangedEventArgs;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Rental screen: a plan code, then district, school, teacher, instrument, grade, delivery
    /// option and location, each list loaded from the choice above it. Rent fetches the
    /// instrument's detail and its form and opens the rental form.
    /// </summary>
    public class RentInstrumentViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public RentInstrumentViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data is accepted but never read, so this overload sets up the same state as the one
        /// above.
        /// </summary>
        public RentInstrumentViewModel(IAppServices services, object data) : base(services)
        {
        }
        #endregion

        #region [ Pickers ]
        /// <summary>
        /// The view creates the combo boxes and hands them here, so earlier choices can reset the
        /// later ones.
        /// </summary>
        public SfComboBox pickerPlanCode;
        /// <summary>
        /// Load callbacks read these pickers with ?., so a load that finishes before the view
        /// assigns them just passes null on. The picker event handlers and ProcessScanCode use them
        /// without that check.
        /// </summary>
        public SfComboBox pickerDistricts;
        public SfComboBox pickerSchools;
        public SfComboBox pickerTeacher;
        public SfComboBox pickerInstruments;
        public SfComboBox pickerInstrumentsGrades;
        public SfComboBox pickerDelivery;
        public SfComboBox pickerLocation;
        #endregion

        #region [ Public Props ]
        /// <summary>
        /// The collections are created once and are only cleared and refilled, so any binding to
        /// them stays attached.
        /// </summary>
        public ObservableCollection<C2BPlanGeneric> PlanCodes { get; } = new ObservableCollection<C2BPlanGeneric>();
        public ObservableCollection<C2BDistrictGeneric> Districts { get; } = new ObservableCollection<C2BDistrictGeneric>();
        public ObservableCollection<C2BSchoolGeneric> Schools { get; } = new ObservableCollection<C2BSchoolGeneric>();
        public ObservableCollection<C2BTeacherGeneric> Teachers { get; } = new ObservableCollection<C2BTeacherGeneric>();
        public ObservableCollection<C2BInstrumentGeneric> Instruments { get; } = new ObservableCollection<C2BInstrumentGeneric>();
        public ObservableCollection<C2BGradeGeneric> InstrumentsGrades { get; } = new ObservableCollection<C2BGradeGeneric>();
        public ObservableCollection<C2BAccessoryGeneric> DeliveryOptions { get; } = new ObservableCollection<C2BAccessoryGeneric>();
        public ObservableCollection<LocationInfo> Locations { get; } = new ObservableCollection<LocationInfo>();

        /// <summary>
        /// The chosen plan's code, or a scanned one; empty when no plan applies.
        /// </summary>
        public string planCode = "";

        /// <summary>
        /// These are set only by the choice handlers and the clear helpers, so they always describe
        /// the current cascade.
        /// </summary>
        public C2BDistrictGeneric SelectedDistrict { get; private set; }
        public C2BSchoolGeneric SelectedSchool { get; private set; }
        public C2BTeacherGeneric SelectedTeacher { get; private set; }
        public C2BInstrumentGeneric SelectedInstrument { get; private set; }
        public C2BGradeGeneric SelectedGrade { get; private set; }
        public C2BAccessoryGeneric SelectedDelivery { get; private set; }
        public LocationInfo SelectedLocation { get; private set; }

        bool _ProcessCommandEnabled;
        /// <summary>
        /// True once every list that has entries has a choice.
        /// </summary>
        public bool ProcessCommandEnabled
        {
            get { return _ProcessCommandEnabled; }
            set { OnPropertyChanged(_ProcessCommandEnabled = value); }
        }

        bool _LocationVisible;
        /// <summary>
        /// The location is asked for only when the delivery option requires one.
        /// </summary>
        public bool LocationVisible
        {
            get { return _LocationVisible; }
            set { OnPropertyChanged(_LocationVisible = value); }
        }
        #endregion

        #region [ Commands ]
        public ICommand OnProcessClick
        {
            // The Command has no can-execute check, so ProcessRental tests ProcessCommandEnabled
            // itself.
            get { return new Command(ProcessRental); }
        }
        #endregion

        #region [ Loading ]
        public void GetPlanCodes()
        {
            IsLoading = true;
            Services.MobileRestClient.C2BGetPlanInfo(new RestRequestModels.C2BGetPlanInfo(), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    PlanCodes.Clear();
                    foreach (var plan in response?.Plans ?? Enumerable.Empty<C2BPlanGeneric>())
                    {
                        PlanCodes.Add(plan);
                    }
                    // After a refill, the picker's current item is passed back in. If it yields
                    // the same code as before, OnPlanChanged returns without reloading
                    // instruments.
                    OnPlanChanged(pickerPlanCode?.SelectedItem as C2BPlanGeneric);
                });
            });
        }

        public void UpdateDistricts()
        {
            IsLoading = true;
            // No earlier choice is sent, so the district list does not depend on the rest of the
            // cascade.
            Services.MobileRestClient.C2BGetDistrictInfo(new RestRequestModels.C2BGetDistrictInfo(null), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    Districts.Clear();
                    foreach (var district in response?.Districts ?? Enumerable.Empty<C2BDistrictGeneric>())
                    {
                        Districts.Add(district);
                    }
                    OnDistrictChanged(pickerDistricts?.SelectedItem as C2BDistrictGeneric);
                });
            });
        }

        public void UpdateSchools(long districtId)
        {
            IsLoading = true;
            // districtId is captured here so the reply can be compared with the district chosen by
            // the time it arrives.
            var request = new RestRequestModels.C2BGetSchoolInfo(null) { DistrictId = districtId };
            Services.MobileRestClient.C2BGetSchoolInfo(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // An answer for a district no longer chosen is dropped.
                    if (SelectedDistrict?.Id != districtId)
                    {
                        return;
                    }
                    Schools.Clear();
                    foreach (var school in response?.Schools ?? Enumerable.Empty<C2BSchoolGeneric>())
                    {
                        Schools.Add(school);
                    }
                    OnSchoolChanged(pickerSchools?.SelectedItem as C2BSchoolGeneric);
                });
            });
        }

        public void UpdateTeachers(long schoolId)
        {
            IsLoading = true;
            var request = new RestRequestModels.C2BGetTeacherInfo(null) { SchoolId = schoolId };
            Services.MobileRestClient.C2BGetTeacherInfo(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // This is the same stale-reply guard as for schools. A school change also
                    // clears teachers at once, so no old list shows in the meantime.
                    if (SelectedSchool?.Id != schoolId)
                    {
                        return;
                    }
                    Teachers.Clear();
                    foreach (var teacher in response?.Teachers ?? Enumerable.Empty<C2BTeacherGeneric>())
                    {
                        Teachers.Add(teacher);
                    }
                    OnTeacherChanged(pickerTeacher?.SelectedItem as C2BTeacherGeneric);
                });
            });
        }

        /// <summary>
        /// The instruments the chosen teacher rents out under the chosen plan.
        /// </summary>
        public void UpdateInstruments()
        {
            // Without both a school and a teacher there is nothing to ask for. This happens, for
            // example, when a plan is chosen before a teacher.
            if (SelectedSchool == null || SelectedTeacher == null)
            {
                return;
            }
            IsLoading = true;
            var request = new RestRequestModels.C2BGetInstrumentInfo
            {
                SchoolId = SelectedSchool.Id,
                TeacherId = SelectedTeacher.Id,
                PlanCode = planCode
            };
            Services.MobileRestClient.C2BGetInstrumentInfo(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // The reply is compared with the request's own teacher and plan. Changing the
                    // school clears SelectedTeacher, so its null Id also fails this test, and the
                    // newer choice has already sent its own request.
                    if (SelectedTeacher?.Id != request.TeacherId || planCode != request.PlanCode)
                    {
                        return;
                    }
                    Instruments.Clear();
                    // A null reply becomes an empty list. The rest is shown in DisplayOrder order.
                    foreach (var instrument in (response?.Instruments ?? Enumerable.Empty<C2BInstrumentGeneric>()).OrderBy(o => o.DisplayOrder))
                    {
                        Instruments.Add(instrument);
                    }
                    OnInstrumentChanged(pickerInstruments?.SelectedItem as C2BInstrumentGeneric);
                });
            });
        }

        /// <summary>
        /// Delivery options load once an instrument is chosen.
        /// </summary>
        public void UpdateDeliveryOptions()
        {
            IsLoading = true;
            // No instrument or plan is sent, so every instrument gets the same delivery list. The
            // request is repeated on each instrument choice.
            var request = new RestRequestModels.C2BAccessoryListing
            {
                IncludeAccessories = false,
                IncludeDeliveryOptions = true,
                IncludeMaintenanceOptions = false
            };
            Services.MobileRestClient.C2BAccessoryListing(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // This load has no stale-reply guard, so the last reply to arrive replaces the
                    // list.
                    DeliveryOptions.Clear();
                    foreach (var option in (response?.DeliveryOptions ?? Enumerable.Empty<C2BAccessoryGeneric>()).OrderBy(o => o.DisplayOrder))
                    {
                        DeliveryOptions.Add(option);
                    }
                    // OnDeliveryChanged has no Equals check, so it runs on every reload and
                    // recomputes LocationVisible from the picker's current item.
                    OnDeliveryChanged(pickerDelivery?.SelectedItem as C2BAccessoryGeneric);
                });
            });
        }

        public void UpdateLocation()
        {
            IsLoading = true;
            Services.MobileRestClient.GetLocations(new RestRequestModels.GetLocations(), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // The whole list is replaced on each call. The picker's item is then read
                    // again, because it may no longer belong to the list.
                    Locations.Clear();
                    foreach (var location in response?.Locations ?? Enumerable.Empty<LocationInfo>())
                    {
                        Locations.Add(location);
                    }
                    OnLocationChanged(pickerLocation?.SelectedItem as LocationInfo);
                });
            });
        }
        #endregion

        #region [ Picker events ]
        public void PickerPlanCodes_SelectedIndexChanged(object sender, ValueChangedEventArgs e)
        {
            // These handlers read the picker field directly, so the view must assign each field
            // before wiring its event.
            OnPlanChanged(pickerPlanCode.SelectedItem as C2BPlanGeneric);
        }

        public void PickerDistricts_SelectedIndexChanged(object sender, ValueChangedEventArgs e)
        {
            OnDistrictChanged(pickerDistricts.SelectedItem as C2BDistrictGeneric);
        }

        public void PickerSchools_SelectedIndexChanged(object sender, ValueChangedEventArgs e)
        {
            OnSchoolChanged(pickerSchools.SelectedItem as C2BSchoolGeneric);
        }

        public void PickerTeacher_SelectedIndexChanged(object sender, ValueChangedEventArgs e)
        {
            OnTeacherChanged(pickerTeacher.SelectedItem as C2BTeacherGeneric);
        }

        public void PickerInstruments_SelectedIndexChanged(object sender, ValueChangedEventArgs e)
        {
            OnInstrumentChanged(pickerInstruments.SelectedItem as C2BInstrumentGeneric);
        }

        public void PickerInstrumentsGrades_SelectedIndexChanged(object sender, ValueChangedEventArgs e)
        {
            // No list depends on the grade, so it is only stored and enablement is recomputed.
            SelectedGrade = pickerInstrumentsGrades.SelectedItem as C2BGradeGeneric;
            UpdateProcessEnabled();
        }

        public void PickerDelivery_SelectedIndexChanged(object sender, ValueChangedEventArgs e)
        {
            OnDeliveryChanged(pickerDelivery.SelectedItem as C2BAccessoryGeneric);
        }

        public void PickerLocation_SelectedIndexChanged(object sender, ValueChangedEventArgs e)
        {
            OnLocationChanged(pickerLocation.SelectedItem as LocationInfo);
        }
        #endregion

        #region [ Choices ]
        /// <summary>
        /// Instruments are offered by plan, so a new plan reloads them.
        /// </summary>
        void OnPlanChanged(C2BPlanGeneric plan)
        {
            // No plan counts as the empty code. A code equal to the current one returns early, so
            // refilling the same plans or rescanning the current code sends no request.
            var code = plan?.Code ?? "";
            if (code == planCode)
            {
                return;
            }
            // planCode is set before UpdateInstruments so that the request carries the new code
            // and its stale-reply check compares against it.
            planCode = code;
            UpdateInstruments();
        }

        void OnDistrictChanged(C2BDistrictGeneric district)
        {
            // Choosing the current item again does nothing, so a refill whose picker still holds
            // the same item does not clear the levels below it.
            if (Equals(district, SelectedDistrict))
            {
                return;
            }
            SelectedDistrict = district;
            // Schools are cleared at once, not when the reply comes, so schools of the previous
            // district cannot be chosen while the new list loads.
            Schools.Clear();
            SelectedSchool = null;
            ClearTeachers();
            if (district != null)
            {
                UpdateSchools(district.Id);
            }
            // SelectedSchool is now null, so this always turns the Process command off until the
            // cascade is rebuilt.
            UpdateProcessEnabled();
        }

        void OnSchoolChanged(C2BSchoolGeneric school)
        {
            if (Equals(school, SelectedSchool))
            {
                return;
            }
            SelectedSchool = school;
            ClearTeachers();
            if (school != null)
            {
                UpdateTeachers(school.Id);
            }
            UpdateProcessEnabled();
        }

        void OnTeacherChanged(C2BTeacherGeneric teacher)
        {
            if (Equals(teacher, SelectedTeacher))
            {
                return;
            }
            SelectedTeacher = teacher;
            ClearInstruments();
            // When the teacher has just been cleared, UpdateInstruments returns early and the
            // instrument list stays empty.
            UpdateInstruments();
            UpdateProcessEnabled();
        }

        void OnInstrumentChanged(C2BInstrumentGeneric instrument)
        {
            if (Equals(instrument, SelectedInstrument))
            {
                return;
            }
            SelectedInstrument = instrument;
            // Grades come from the chosen instrument itself, with no server call, ordered by
            // Level.
            InstrumentsGrades.Clear();
            SelectedGrade = null;
            if (instrument != null)
            {
                foreach (var grade in instrument.GradeList.OrderBy(o => o.Level))
                {
                    InstrumentsGrades.Add(grade);
                }
                // The grade is taken from the picker after the refill, so a grade still shown
                // there is kept as the choice.
                SelectedGrade = pickerInstrumentsGrades?.SelectedItem as C2BGradeGeneric;
                // The delivery list and its choice are not cleared here; they stay until this
                // load's reply passes the picker's item to OnDeliveryChanged.
                UpdateDeliveryOptions();
            }
            UpdateProcessEnabled();
        }

        void OnDeliveryChanged(C2BAccessoryGeneric delivery)
        {
            SelectedDelivery = delivery;
            // While LocationVisible is false, the location choice is ignored by both enablement
            // and the rental request.
            LocationVisible = delivery != null && delivery.RequiresLocation;
            UpdateProcessEnabled();
        }

        void OnLocationChanged(LocationInfo location)
        {
            SelectedLocation = location;
            UpdateProcessEnabled();
        }

        void ClearTeachers()
        {
            Teachers.Clear();
            SelectedTeacher = null;
            // Chaining into ClearInstruments means one call empties every level below the school.
            // The delivery and location choices are left as they are.
            ClearInstruments();
        }

        void ClearInstruments()
        {
            Instruments.Clear();
            SelectedInstrument = null;
            InstrumentsGrades.Clear();
            SelectedGrade = null;
        }

        void UpdateProcessEnabled()
        {
            // Empty optional lists do not block the command. For example, an instrument with no
            // grades gives InstrumentsGrades.Count 0, so that term is true with SelectedGrade
            // null. No plan is required, so planCode may be empty.
            ProcessCommandEnabled = SelectedDistrict != null
                && SelectedSchool != null
                && SelectedTeacher != null
                && SelectedInstrument != null
                && (InstrumentsGrades.Count == 0 || SelectedGrade != null)
                && (DeliveryOptions.Count == 0 || SelectedDelivery != null)
                && (!LocationVisible || SelectedLocation != null);
        }
        #endregion

        #region [ Scan and rent ]
        /// <summary>
        /// A scanned QR code names a plan code; it is chosen in the plan picker. An empty code (a
        /// cancelled scan) does nothing.
        /// </summary>
        public void ProcessScanCode(string code)
        {
            if (code.IsEmpty())
            {
                return;
            }
            // Choosing the picker item and showing an alert are both UI work, so they are posted
            // to the main thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The trimmed scan is matched case-insensitively against the plans already loaded,
                // so a scan before GetPlanCodes has answered finds nothing.
                var plan = PlanCodes.FirstOrDefault(o => string.Equals(o.Code, code.Trim(), StringComparison.OrdinalIgnoreCase));
                if (plan == null)
                {
                    await ContentPage.DisplayAlert("Alert!", $"No plan code matches {code}.", "OK");
                    return;
                }
                pickerPlanCode.SelectedItem = plan;
                // If setting SelectedItem also raises the picker event, the later of the two calls
                // finds the code unchanged and returns.
                OnPlanChanged(plan);
            });
        }

        /// <summary>
        /// Asks for the instrument's detail and rental form, then opens the form with the choices
        /// made here.
        /// </summary>
        void ProcessRental()
        {
            // This repeats the enablement check, because the command itself is never disabled.
            if (!ProcessCommandEnabled)
            {
                return;
            }
            IsLoading = true;
            // The location is sent only while it is visible, so a location picked for an earlier
            // delivery option is not sent. Grade and delivery are null when their lists were
            // empty.
            var request = new RestRequestModels.C2BGetInstrumentDetail
            {
                PlanCode = planCode,
                DistrictId = SelectedDistrict.Id,
                SchoolId = SelectedSchool.Id,
                TeacherId = SelectedTeacher.Id,
                InstrumentId = SelectedInstrument.InstrumentId,
                GradeId = SelectedGrade?.Id,
                DeliveryId = SelectedDelivery?.Id,
                LocationId = LocationVisible ? SelectedLocation?.Id : null
            };
            Services.MobileRestClient.C2BGetInstrumentDetail(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No response from server.", "OK");
                        return;
                    }
                    // A null Status is treated as success.
                    if (response.Status != null && response.Status.ErrorMessage.IsNotEmpty())
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "OK");
                        return;
                    }
                    // Both parts are needed: the layout becomes the form JSON, and the details go
                    // to the form page with it.
                    if (response.InstrumentDetails == null || response.MobileLayout == null)
                    {
                        await ContentPage.DisplayAlert("Alert!", "No rental form for this instrument.", "OK");
                        return;
                    }
                    // The form JSON is made the same way the rental form's Reset makes it.
                    var json = JsonConvert.SerializeObject(response.MobileLayout, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    // The request is passed along as well, so the form page receives every choice
                    // made here.
                    Services.Navigation.Push<RentInstrumentJsonViewModel>(new
                    {
                        C2BGetInstrumentDetail = request,
                        JsonForm = json,
                        InstrumentDetails = response.InstrumentDetails
                    });
                });
            });
        }
        #endregion
    }
}
