// Stand-in for the event arguments of Syncfusion's SfSchedule (Syncfusion.SfSchedule.XForms
// package).
using System;
using System.Collections.Generic;

namespace Syncfusion.SfSchedule.XForms
{
    public class CellTappedEventArgs : EventArgs
    {
        public CellTappedEventArgs(object appointment, IList<ScheduleAppointment> appointments, DateTime datetime)
        {
            Appointment = appointment;
            Appointments = appointments;
            Datetime = datetime;
        }

        /// <summary>
        /// The appointment in the tapped cell; null for an empty cell.
        /// </summary>
        public object Appointment { get; }
        public IList<ScheduleAppointment> Appointments { get; }
        public DateTime Datetime { get; }
    }

    public class MonthInlineAppointmentTappedEventArgs : EventArgs
    {
        public MonthInlineAppointmentTappedEventArgs(object appointment, DateTime selectedDate)
        {
            Appointment = appointment;
            SelectedDate = selectedDate;
        }

        public object Appointment { get; }
        public DateTime SelectedDate { get; }
    }

    public class VisibleDatesChangedEventArgs : EventArgs
    {
        public VisibleDatesChangedEventArgs(List<DateTime> visibleDates)
        {
            VisibleDates = visibleDates;
        }

        /// <summary>
        /// The dates shown now, first to last.
        /// </summary>
        public List<DateTime> VisibleDates { get; }
    }
}
