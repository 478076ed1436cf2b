// Stand-in for the view settings and enumerations of Syncfusion's SfSchedule
// (Syncfusion.SfSchedule.XForms package).
namespace Syncfusion.SfSchedule.XForms
{
    public class DayViewSettings
    {
        /// <summary>
        /// Whether the all-day row is shown.
        /// </summary>
        public bool ShowAllDay { get; set; }
    }

    public class WeekViewSettings
    {
        public bool ShowAllDay { get; set; }
    }

    public class MonthViewSettings
    {
        public bool ShowWeekNumber { get; set; }
        public AppointmentDisplayMode AppointmentDisplayMode { get; set; } = AppointmentDisplayMode.Indicator;
    }

    public enum ScheduleView
    {
        DayView,
        WeekView,
        WorkWeekView,
        MonthView
    }

    public enum AppointmentDisplayMode
    {
        None,
        Indicator,
        Appointment
    }
}
