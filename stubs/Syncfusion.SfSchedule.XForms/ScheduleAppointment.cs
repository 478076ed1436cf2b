// Stand-in for Syncfusion's ScheduleAppointment and ScheduleAppointmentCollection
// (Syncfusion.SfSchedule.XForms package): one entry of a calendar.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfSchedule.XForms
{
    public class ScheduleAppointment
    {
        public string Subject { get; set; }
        public string Notes { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public Color Color { get; set; } = Color.Default;
    }

    public class ScheduleAppointmentCollection : ObservableCollection<ScheduleAppointment>
    {
    }
}
