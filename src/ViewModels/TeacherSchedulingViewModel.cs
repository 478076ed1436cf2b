/*
 * Loads the lessons for the dates the calendar shows and lists them as appointments. The
 * calendar's visible-dates command sets the start and end dates and loads; LoadAppointments
 * prefers the attached calendar's own visible dates when it has any. Each reply, on the main
 * thread, replaces the whole appointment list sorted by start time, unless the start date has
 * moved on meanwhile.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using GetInstructorSchedule = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetInstructorSchedule;
using Schedule = ZendaDex.Core.AIMSiRestClient.RestResponseModels.Schedule;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The signed-in instructor's lessons for the dates the calendar shows, each appointment
    /// carrying its schedule record and students.
    /// </summary>
    public class TeacherSchedulingViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public TeacherSchedulingViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// The data is not used; this builds the same empty model as the other constructor.
        /// </summary>
        public TeacherSchedulingViewModel(IAppServices services, object data) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        /// <summary>
        /// The calendar the page shows; its visible dates bound the request.
        /// </summary>
        public SfSchedule Schedule;

        public ObservableCollection<CustomScheduleAppointment> Appointments { get; } = new ObservableCollection<CustomScheduleAppointment>();

        public DateTime StartDate { get; private set; } = DateTime.Today;

        public DateTime EndDate { get; private set; } = DateTime.Today;
        #endregion

        #region [ Commands ]
        /// <summary>
        /// Run by the calendar with its new visible dates; the lessons of those dates are loaded.
        /// </summary>
        public ICommand VisibleDatesChangedCommand
        {
            get
            {
                // A new Command is made each time the property is read.
                return new Command<VisibleDatesChangedEventArgs>(args =>
                {
                    if (args?.VisibleDates == null || args.VisibleDates.Count == 0)
                    {
                        return;
                    }
                    // Min and max rather than first and last, so the order of the given dates does
                    // not matter; times of day are dropped.
                    StartDate = args.VisibleDates.Min().Date;
                    EndDate = args.VisibleDates.Max().Date;
                    LoadAppointments();
                });
            }
        }
        #endregion

        #region [ Loading ]
        /// <summary>
        /// Loads the lessons from the first to the last visible date.
        /// </summary>
        public void LoadAppointments()
        {
            // An attached calendar's dates win over those just set, taken here as its first and
            // last.
            if (Schedule != null && Schedule.VisibleDates.Count > 0)
            {
                StartDate = Schedule.VisibleDates.First().Date;
                EndDate = Schedule.VisibleDates.Last().Date;
            }
            var request = new GetInstructorSchedule
            {
                StartDate = StartDate,
                EndDate = EndDate.AddDays(1).AddTicks(-1)
            };
            IsLoading = true;
            Services.MobileRestClient.GetInstructorSchedule(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // An answer for dates no longer shown is dropped.
                    if (request.StartDate != StartDate)
                    {
                        return;
                    }
                    // Cleared before the checks, so a missing reply or an error leaves the
                    // calendar with no appointments.
                    Appointments.Clear();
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
                    foreach (var schedule in (response.InstructorSchedule ?? Enumerable.Empty<Schedule>()).OrderBy(o => o.StartTime))
                    {
                        Appointments.Add(ToAppointment(schedule));
                    }
                });
            });
        }

        static CustomScheduleAppointment ToAppointment(Schedule schedule)
        {
            var appointment = new CustomScheduleAppointment
            {
                Schedule = schedule,
                Subject = schedule.Desc.IsNotEmpty() ? schedule.Desc : (schedule.IsAvailability ? "Available" : "Lesson"),
                Notes = schedule.ApptDesc,
                StartTime = schedule.StartTime,
                EndTime = schedule.EndTime
            };
            if (schedule.Color.IsNotEmpty())
            {
                // Color.FromHex parses the server's hex text, for example "#FF0000" as red;
                // without a color the appointment keeps its default.
                appointment.Color = Color.FromHex(schedule.Color);
            }
            return appointment;
        }
        #endregion
    }
}
