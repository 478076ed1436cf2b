// Stand-in for Syncfusion's SfSchedule (Syncfusion.SfSchedule.XForms package): a calendar of
// appointments shown a day, a week or a month at a time. Without a renderer the appointments of
// the shown dates are listed in ItemsSource and tapped by index through Tap.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfSchedule.XForms
{
    public class SfSchedule : View
    {
        #region [ Bindable properties ]

        public static readonly BindableProperty DataSourceProperty =
            BindableProperty.Create(nameof(DataSource), typeof(IEnumerable), typeof(SfSchedule), null);

        public static readonly BindableProperty VisibleDatesChangedCommandProperty =
            BindableProperty.Create(nameof(VisibleDatesChangedCommand), typeof(ICommand), typeof(SfSchedule), null,
                propertyChanged: (b, o, n) => ((SfSchedule)b).OnVisibleDatesChanged());

        #endregion

        #region [ Fields ]

        private ScheduleView scheduleView = ScheduleView.DayView;
        private DateTime moveToDate = DateTime.Today;

        #endregion

        #region [ Properties ]

        /// <summary>
        /// The appointments, as ScheduleAppointment objects.
        /// </summary>
        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        /// <summary>
        /// Run with VisibleDatesChangedEventArgs when it is set and whenever the shown dates change.
        /// </summary>
        public ICommand VisibleDatesChangedCommand
        {
            get => (ICommand)GetValue(VisibleDatesChangedCommandProperty);
            set => SetValue(VisibleDatesChangedCommandProperty, value);
        }

        public ScheduleView ScheduleView
        {
            get => scheduleView;
            set
            {
                if (scheduleView != value)
                {
                    scheduleView = value;
                    OnVisibleDatesChanged();
                }
            }
        }

        /// <summary>
        /// A date in the shown day, week or month.
        /// </summary>
        public DateTime MoveToDate
        {
            get => moveToDate;
            set
            {
                var before = VisibleDates;
                moveToDate = value;
                if (!before.SequenceEqual(VisibleDates))
                {
                    OnVisibleDatesChanged();
                }
            }
        }

        public DateTime? SelectedDate { get; set; }

        /// <summary>
        /// The shown dates: the day, the week from Sunday, or every day of the month.
        /// </summary>
        public IList<DateTime> VisibleDates
        {
            get
            {
                var date = moveToDate.Date;
                switch (scheduleView)
                {
                    case ScheduleView.WeekView:
                        var sunday = date.AddDays(-(int)date.DayOfWeek);
                        return Enumerable.Range(0, 7).Select(i => sunday.AddDays(i)).ToList();
                    case ScheduleView.WorkWeekView:
                        var monday = date.AddDays(-(int)date.DayOfWeek);
                        return Enumerable.Range(1, 5).Select(i => monday.AddDays(i)).ToList();
                    case ScheduleView.MonthView:
                        var first = new DateTime(date.Year, date.Month, 1);
                        return Enumerable.Range(0, DateTime.DaysInMonth(date.Year, date.Month)).Select(i => first.AddDays(i)).ToList();
                    default:
                        return new List<DateTime> { date };
                }
            }
        }

        /// <summary>
        /// The appointments that fall on the shown dates, by start time.
        /// </summary>
        public IList<ScheduleAppointment> ItemsSource
        {
            get
            {
                var dates = VisibleDates;
                var start = dates.First();
                var end = dates.Last().AddDays(1);
                return (DataSource?.OfType<ScheduleAppointment>() ?? Enumerable.Empty<ScheduleAppointment>())
                    .Where(appointment => appointment.StartTime < end && appointment.EndTime >= start)
                    .OrderBy(appointment => appointment.StartTime)
                    .ToList();
            }
        }

        public bool ShowAppointmentsInline { get; set; }
        public bool EnableNavigation { get; set; }
        public double HeaderHeight { get; set; } = 50;
        public DayViewSettings DayViewSettings { get; set; } = new DayViewSettings();
        public WeekViewSettings WeekViewSettings { get; set; } = new WeekViewSettings();
        public MonthViewSettings MonthViewSettings { get; set; } = new MonthViewSettings();

        #endregion

        #region [ Events ]

        public event EventHandler<CellTappedEventArgs> CellTapped;
        public event EventHandler<CellTappedEventArgs> CellDoubleTapped;
        public event EventHandler<CellTappedEventArgs> CellLongPressed;
        public event EventHandler<MonthInlineAppointmentTappedEventArgs> MonthInlineAppointmentTapped;

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Taps the appointment at index in ItemsSource and selects its date. In month view with
        /// inline appointments that raises MonthInlineAppointmentTapped; otherwise CellTapped.
        /// </summary>
        public void Tap(int index)
        {
            var appointment = AppointmentAt(index);
            if (scheduleView == ScheduleView.MonthView && ShowAppointmentsInline)
            {
                MonthInlineAppointmentTapped?.Invoke(this, new MonthInlineAppointmentTappedEventArgs(appointment, SelectedDate.Value));
            }
            else
            {
                CellTapped?.Invoke(this, CellArgs(appointment));
            }
        }

        /// <summary>
        /// Double-taps the cell of the appointment at index in ItemsSource: CellDoubleTapped.
        /// </summary>
        public void DoubleTap(int index)
        {
            CellDoubleTapped?.Invoke(this, CellArgs(AppointmentAt(index)));
        }

        /// <summary>
        /// Long-presses the cell of the appointment at index in ItemsSource: CellLongPressed.
        /// </summary>
        public void LongPress(int index)
        {
            CellLongPressed?.Invoke(this, CellArgs(AppointmentAt(index)));
        }

        /// <summary>
        /// The appointment at index in ItemsSource; its first shown date becomes SelectedDate.
        /// </summary>
        private ScheduleAppointment AppointmentAt(int index)
        {
            var appointments = ItemsSource;
            if (index < 0 || index >= appointments.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), $"The schedule shows {appointments.Count} appointments.");
            }
            var appointment = appointments[index];
            var first = VisibleDates.First();
            SelectedDate = appointment.StartTime < first ? first : appointment.StartTime.Date;
            return appointment;
        }

        private static CellTappedEventArgs CellArgs(ScheduleAppointment appointment)
        {
            return new CellTappedEventArgs(appointment, new List<ScheduleAppointment> { appointment }, appointment.StartTime);
        }

        /// <summary>
        /// Shows the previous day, week or month.
        /// </summary>
        public void Backward()
        {
            MoveToDate = Step(-1);
        }

        /// <summary>
        /// Shows the next day, week or month.
        /// </summary>
        public void Forward()
        {
            MoveToDate = Step(1);
        }

        private DateTime Step(int direction)
        {
            switch (scheduleView)
            {
                case ScheduleView.MonthView:
                    return moveToDate.AddMonths(direction);
                case ScheduleView.WeekView:
                case ScheduleView.WorkWeekView:
                    return moveToDate.AddDays(7 * direction);
                default:
                    return moveToDate.AddDays(direction);
            }
        }

        private void OnVisibleDatesChanged()
        {
            var args = new VisibleDatesChangedEventArgs(VisibleDates.ToList());
            if (VisibleDatesChangedCommand?.CanExecute(args) == true)
            {
                VisibleDatesChangedCommand.Execute(args);
            }
        }

        #endregion
    }
}
