/*
 * Shows a teacher's appointments in a Syncfusion schedule. The schedule's own header is hidden,
 * and a row of Prev/Day/Week/Month/Today/Next buttons plus a date picker drive it instead. The
 * field dateSelected is the shared current date: the picker's DateSelected handler writes it and
 * moves the schedule, and the view and navigation buttons read it. The schedule control is handed
 * to the view model, which supplies Appointments and handles visible-date changes. Tapping,
 * double-tapping or long-pressing an appointment, or tapping one inline in month view, shows an
 * alert whose text BuildNotes builds.
 */
using ZendaDex.Core.Classes;
using ZendaDex.Core.Controls;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfSchedule.XForms;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public class TeacherSchedulingView : BaseContentPage<TeacherSchedulingViewModel>, IBaseContentPage
    {
        #region fields
        /// <summary>
        /// Starts as the current date and time. Every handler reads only its Date part, so the time
        /// of day never reaches the schedule from this field.
        /// </summary>
        private DateTime dateSelected = DateTime.Now;
        private SfSchedule _SfSchedule;
        private Xamarin.Forms.DatePicker datePicker;
        private Syncfusion.SfPicker.XForms.SfPicker _SfDatePicker;       
        private FAButton btnDay;
        private FAButton btnWeek;
        private FAButton btnMonth;
        private FAButton btnToday;
        private FAButton btnPrev;
        private FAButton btnNext;
        private Xamarin.Forms.Grid gridButtons;      
        #endregion

        #region Constructors
        public TeacherSchedulingView(Services.IAppServices service) : base(service)
        {
        }

        #endregion

        #region Setup Bindings
        public override void SetupBindings()
        {
            base.SetupBindings();

            // Gives the view model direct access to the control. _SfSchedule is created in
            // CreateControls, so that method must run first.
            ViewModel.Schedule = _SfSchedule;

             _SfSchedule.SetBinding(SfSchedule.DataSourceProperty, new Binding("Appointments"));
             _SfSchedule.SetBinding(SfSchedule.VisibleDatesChangedCommandProperty, new Binding("VisibleDatesChangedCommand"));
        }
        #endregion

        #region Styling
        public override void StyleView()
        {
            base.StyleView();
        }
        #endregion

        #region Load Content
        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Teacher Scheduling";
        }
        #endregion

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first, so LoadAppointments is called again
            // each time the page returns to the screen.
            ViewModel.LoadAppointments();
        }

        #region Controls
        public override void CreateControls()
        {
            base.CreateControls();

            // The schedule opens in month view with appointments shown inline. HeaderHeight 0
            // removes its own header and leaves date navigation to the button row and the date
            // picker.
            _SfSchedule = new SfSchedule
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ScheduleView = ScheduleView.MonthView,
                ShowAppointmentsInline = true,
                HeaderHeight = 0
            };
            // Format "D" is the standard long date pattern, so the picker shows the full date in
            // the current culture.
            datePicker = new DatePicker
            {
                Date = DateTime.Now,
                Format = "D",
                HeightRequest = 50,
                FontSize = 25,
                VerticalOptions = LayoutOptions.End,
            };

            _SfSchedule.EnableNavigation = true;
            _SfSchedule.DayViewSettings = new DayViewSettings { ShowAllDay = true };
            _SfSchedule.WeekViewSettings = new WeekViewSettings { ShowAllDay = true };
            // Month cells show the appointments themselves and include week numbers. Day and week
            // views get an all-day area.
            _SfSchedule.MonthViewSettings = new MonthViewSettings { ShowWeekNumber = true, AppointmentDisplayMode = AppointmentDisplayMode.Appointment };

            btnDay = new FAButton("Day") { Text = "Day", HeightRequest = 25 };
            btnWeek = new FAButton("Week") { Text = "Week", HeightRequest = 25 };
            btnMonth = new FAButton("Month") { Text = "Month", HeightRequest = 25 };
            btnToday = new FAButton("Today") { Text = "Today", HeightRequest = 25 };
            btnPrev = new FAButton("<") { HeightRequest = 25 };
            btnNext = new FAButton(">") { HeightRequest = 25 };

            btnDay.Clicked += DayButton_Clicked;
            btnWeek.Clicked += WeekButton_Clicked;
            btnMonth.Clicked += MonthButton_Clicked;
            btnToday.Clicked += TodayButton_Clicked;
            btnPrev.Clicked += PrevButton_Clicked;
            btnNext.Clicked += NextButton_Clicked;

            // One row of height 20 is split into six equal star columns, one per button, filled
            // left to right: Prev, Day, Week, Month, Today, Next.
            gridButtons = new Grid
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 50,
                RowDefinitions = { new RowDefinition { Height = 20 } },
                ColumnDefinitions = {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}
                }
            };

            gridButtons.Children.Add(btnPrev, 0, 0);
            gridButtons.Children.Add(btnDay, 1, 0);
            gridButtons.Children.Add(btnWeek, 2, 0);
            gridButtons.Children.Add(btnMonth, 3, 0);
            gridButtons.Children.Add(btnToday, 4, 0);
            gridButtons.Children.Add(btnNext, 5, 0);

            _SfSchedule.CellTapped += Schedule_CellTapped;
            _SfSchedule.CellDoubleTapped += Schedule_CellDoubleTapped;
            _SfSchedule.CellLongPressed += Schedule_CellLongPressed;
            _SfSchedule.MonthInlineAppointmentTapped += Schedule_MonthInlineAppointmentTapped;
            datePicker.DateSelected += DatePicker_Selected;
        }
        /// <summary>
        /// Builds the alert text. It starts with the appointment's Notes and a blank line. Then,
        /// for each student, it adds only the non-empty customer name, student name, email and
        /// number, followed by the session's time range and its location if set. Example: one
        /// student with only CustomerName "Ann", a 9:00 to 9:30 session and no location gives Notes
        /// + "\n\nCustomer Name: Ann\n\nTime: 9:00 AM - 9:30 AM" (the time format follows the
        /// culture). With two students, the time and location lines repeat once per student.
        /// </summary>
        private string BuildNotes(CustomScheduleAppointment appointment)
        {
            var body = appointment.Notes + "\n\n";

            // If there is no Schedule or no Students, the text is just the notes and the blank
            // line.
            if(appointment?.Schedule?.Students != null)
            {
                foreach (var student in appointment.Schedule.Students)
                {
                    body += (string.IsNullOrEmpty(student.CustomerName) ? "" : $"Customer Name: {student.CustomerName}\n") 
                          + (string.IsNullOrEmpty(student.StudentName) ? "" : $"Student Name: {student.StudentName}\n" )
                          + (string.IsNullOrEmpty(student.CustomerEmail)? "" : $"\n{student.CustomerEmail}\n")
                          + (string.IsNullOrEmpty(student.CustomerNumber) ? "" : $"{student.CustomerNumber}\n")
                          + $"\nTime: {appointment.Schedule.StartTime.ToShortTimeString()} - {appointment.Schedule.EndTime.ToShortTimeString()}"
                          + (string.IsNullOrEmpty(appointment.Schedule.Location)? "" : $"\nLocation: {appointment.Schedule.Location}");
                }
            }
            return body;

        }

        #region events
        
        private void DatePicker_Selected(object sender, DateChangedEventArgs e)
        {
            // This is also raised when Today, Prev or Next assign datePicker.Date to a different
            // date, which is how those buttons update dateSelected.
            this.dateSelected = e.NewDate;
            _SfSchedule.MoveToDate = dateSelected.Date;
        }

        /// <summary>
        /// The Day, Week and Month handlers differ only in the view they set. Each first moves to
        /// and selects the tracked date, so the new view opens on it.
        /// </summary>
        private void DayButton_Clicked(System.Object sender, System.EventArgs e)
        {
            _SfSchedule.MoveToDate = dateSelected.Date;
            _SfSchedule.SelectedDate = dateSelected.Date;
            _SfSchedule.ScheduleView = ScheduleView.DayView;
        }

        private void WeekButton_Clicked(System.Object sender, System.EventArgs e)
        {
            _SfSchedule.MoveToDate = dateSelected.Date;
            _SfSchedule.SelectedDate = dateSelected.Date;
            _SfSchedule.ScheduleView = ScheduleView.WeekView;
        }

        private void MonthButton_Clicked(System.Object sender, System.EventArgs e)
        {
            _SfSchedule.MoveToDate = dateSelected.Date;
            _SfSchedule.SelectedDate = dateSelected.Date;
            _SfSchedule.ScheduleView = ScheduleView.MonthView;
        }

        /// <summary>
        /// Assigning the picker's date raises DateSelected when the date changes. That updates
        /// dateSelected and moves the schedule again, to the start of today.
        /// </summary>
        private void TodayButton_Clicked(System.Object sender, System.EventArgs e)
        {
            _SfSchedule.MoveToDate = DateTime.Now;
            datePicker.Date = DateTime.Now;
        }

        /// <summary>
        /// Steps the schedule back with Backward. It then sets the picker one unit before
        /// dateSelected (one day in day view, seven days in week view, one month otherwise) and
        /// moves the schedule there. The picker assignment raises DateSelected, so dateSelected
        /// follows. Example in month view: from the 31st of a month, AddMonths(-1) lands on the
        /// last day of the previous month, because AddMonths clamps the day.
        /// </summary>
        private void PrevButton_Clicked(System.Object sender, System.EventArgs e)
        {
            _SfSchedule.Backward();
            if (_SfSchedule.ScheduleView == ScheduleView.DayView)
            {
                datePicker.Date = dateSelected.Date.AddDays(-1);
                _SfSchedule.MoveToDate = datePicker.Date;
            }
            else if (_SfSchedule.ScheduleView == ScheduleView.WeekView)
            {
                datePicker.Date = dateSelected.Date.AddDays(-7);
                _SfSchedule.MoveToDate = datePicker.Date;
            }
            else
            {
                datePicker.Date = dateSelected.Date.AddMonths(-1);
                _SfSchedule.MoveToDate = datePicker.Date;
            }
            datePicker.DateSelected += DatePicker_Selected;
        }

        /// <summary>
        /// Mirrors the Prev handler: it calls Forward, then adds one day, seven days or one month
        /// to dateSelected. Example in week view: day 10 becomes day 17.
        /// </summary>
        private void NextButton_Clicked(System.Object sender, System.EventArgs e)
        {
            _SfSchedule.Forward();
            if (_SfSchedule.ScheduleView == ScheduleView.DayView)
            {
                datePicker.Date = dateSelected.Date.AddDays(1);
                _SfSchedule.MoveToDate = datePicker.Date;
            }
            else if (_SfSchedule.ScheduleView == ScheduleView.WeekView)
            {
                datePicker.Date = dateSelected.Date.AddDays(7);
                _SfSchedule.MoveToDate = datePicker.Date;
            }
            else
            {
                datePicker.Date = dateSelected.Date.AddMonths(1);
                _SfSchedule.MoveToDate = datePicker.Date;
            }
            datePicker.DateSelected += DatePicker_Selected;
        }

        /// <summary>
        /// Returns early when the tap carries no appointment. Otherwise it shows the subject as the
        /// alert title, with the BuildNotes text as the body and "OK" as the button, and writes the
        /// subject to the console.
        /// </summary>
        void Schedule_MonthInlineAppointmentTapped(object sender, MonthInlineAppointmentTappedEventArgs e)
        {
            if (e.Appointment == null)
            {
                return;
            }
            var classObject = e.Appointment as CustomScheduleAppointment;

            DisplayAlert(classObject.Subject, BuildNotes(classObject), "OK");
            System.Console.WriteLine("MonthInlineAppointmentTapped: " + classObject.Subject);
        }

        /// <summary>
        /// Same steps as the inline handler, with only the console label changed. The two handlers
        /// below follow the same pattern.
        /// </summary>
        void Schedule_CellTapped(object sender, CellTappedEventArgs e)
        {
            if (e.Appointment == null)
            {
                return;
            }
            var classObject = e.Appointment as CustomScheduleAppointment;

            DisplayAlert(classObject.Subject, BuildNotes(classObject), "OK");
            System.Console.WriteLine("CellTapped: " + classObject.Subject);
        }

        void Schedule_CellDoubleTapped(object sender, CellTappedEventArgs e)
        {
            if (e.Appointment == null)
            {
                return;
            }
            var classObject = e.Appointment as CustomScheduleAppointment;

            DisplayAlert(classObject.Subject, BuildNotes(classObject), "OK");
            System.Console.WriteLine("CellDoubleTapped: " + classObject.Subject);
        }

        void Schedule_CellLongPressed(object sender, CellTappedEventArgs e)
        {
            if (e.Appointment == null)
            {
                return;
            }
            var classObject = e.Appointment as CustomScheduleAppointment;

            DisplayAlert(classObject.Subject, BuildNotes(classObject), "OK");
            System.Console.WriteLine("CellLongPressed: " + classObject.Subject);
        }
        #endregion

        #endregion

        /// <summary>
        /// Adds the button row, date picker and schedule to a ViewList in that order and passes it
        /// to Layout with FillAndExpand.
        /// </summary>
        public override void InitlizeView()
        {
            base.InitlizeView();
           
            Content = Layout(ZendaDex.Core.Classes.ViewList.Create()
                .AddView(gridButtons)
                .AddView(datePicker)
                .AddView(_SfSchedule), LayoutOptions.FillAndExpand);
        }

    }
}
