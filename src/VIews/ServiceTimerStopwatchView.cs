/*
 * Shows one service's ticket details and drives its timer from three buttons. The base page builds
 * it in steps: CreateControls makes the labels, buttons and spinner, and InitlizeView stacks them.
 * Every label, plus the start, stop and spinner states, binds to the view model by a property-name
 * string. Start and Stop each send a timer request, set the selected service's own flags and pass
 * it to UpdateServiceTicket, while Complete sends its request only after a confirmation. Leaving
 * the page writes the service's state back into the ticket list when the shared timer service
 * holds one.
 */
using System;
using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// The stopwatch of one service: start and stop its timer, or mark it completed.
    /// </summary>
    public class ServiceTimerStopwatchView : BaseContentPage<ServiceTimerStopwatchViewModel>, IBaseContentPage
    {
        /// <summary>
        /// These controls are created in CreateControls and placed in InitlizeView, so they stay
        /// null until CreateControls has run.
        /// </summary>
        Button startBtn;
        Button stopBtn;
        Button completeBtn;
        StackLayout infoStack;
        ActivityIndicator loading;

        public ServiceTimerStopwatchView(IAppServices service) : base(service)
        {
        }

        public ServiceTimerStopwatchView(IAppServices service, object data) : base(service, data)
        {
        }

        public override void LoadContent()
        {
            base.LoadContent();
            Title = "Stopwatch";
        }

        /// <summary>
        /// The ticket's list takes this service's state back when the page closes.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // With no ticket services on the shared timer service there is no list to update, so
            // the view model is not asked to write back.
            if (Services.ServiceTimer.TicketServices != null)
            {
                ViewModel.UpdateServiceTicketList();
            }
        }

        public override void CreateToolbar()
        {
            base.CreateToolbar();
            // The command is read from the view model once, when the toolbar is built.
            ToolbarItems.Add(new ToolbarItem { Text = "Refresh", Command = ViewModel.OnRefreshTicket });
        }

        public override void CreateControls()
        {
            base.CreateControls();

            var refLbl = new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
            // The paths are plain strings, so a renamed view-model property leaves its label
            // unbound instead of failing at build time.
            refLbl.SetBinding(Label.TextProperty, "RefNumber", stringFormat: "Ticket: {0}");
            var serviceLbl = new Label { TextColor = Color.Black };
            serviceLbl.SetBinding(Label.TextProperty, "SelectedService.Description", stringFormat: "Service: {0}");
            var techLbl = new Label { TextColor = Color.Black };
            techLbl.SetBinding(Label.TextProperty, "Technician", stringFormat: "Technician: {0}");
            var timeLbl = new Label { TextColor = Color.Black };
            timeLbl.SetBinding(Label.TextProperty, "TotalTime", stringFormat: "Time: {0}");
            var runningLbl = new Label { TextColor = Color.Black };
            runningLbl.SetBinding(Label.TextProperty, "TimerStarted", stringFormat: "Running: {0}");
            var completedLbl = new Label { TextColor = Color.Black };
            completedLbl.SetBinding(Label.TextProperty, "IsCompleted", stringFormat: "Completed: {0}");
            var dateLbl = new Label { TextColor = Color.Black };
            dateLbl.SetBinding(Label.TextProperty, "DateCompleted", stringFormat: "Completed on: {0}");
            infoStack = new StackLayout { Spacing = 4, Children = { refLbl, serviceLbl, techLbl, timeLbl, runningLbl, completedLbl, dateLbl } };

            startBtn = new Button { Text = "Start", BackgroundColor = Color.SteelBlue, TextColor = Color.White };
            // Start and Stop are enabled by separate view-model flags; Complete has no such
            // binding and guards itself in its handler.
            startBtn.SetBinding(IsEnabledProperty, "EnableStartTimer");
            startBtn.Clicked += StartBtn_Clicked;

            stopBtn = new Button { Text = "Stop", BackgroundColor = Color.SteelBlue, TextColor = Color.White };
            stopBtn.SetBinding(IsEnabledProperty, "EnableStopTimer");
            stopBtn.Clicked += StopBtn_Clicked;

            completeBtn = new Button { Text = "Complete", BackgroundColor = Color.SteelBlue, TextColor = Color.White };
            completeBtn.Clicked += CompleteBtn_Clicked;

            loading = new ActivityIndicator();
            loading.SetBinding(IsVisibleProperty, "IsLoading");
            // Visibility and spinning share IsLoading, so the indicator appears only while it
            // turns.
            loading.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
        }

        void StartBtn_Clicked(object sender, EventArgs e)
        {
            // The request goes first; then the service's local flags and start time are set and it
            // is handed to UpdateServiceTicket. SelectedService is dereferenced without a check,
            // so it must be set before Start can be pressed.
            ViewModel.ServiceTimerRequest(true, false);
            var service = ViewModel.SelectedService;
            service.TimerActive = true;
            service.IsTimerRunning = true;
            service.TimerStartTime = DateTime.Now;
            ViewModel.UpdateServiceTicket(service);
        }

        void StopBtn_Clicked(object sender, EventArgs e)
        {
            // Mirrors Start with the flags reversed; TimerStartTime is left as it was.
            ViewModel.ServiceTimerRequest(false, true);
            var service = ViewModel.SelectedService;
            service.TimerActive = false;
            service.IsTimerRunning = false;
            ViewModel.UpdateServiceTicket(service);
        }

        async void CompleteBtn_Clicked(object sender, EventArgs e)
        {
            // An already completed service gets a notice and no second request.
            if (ViewModel.IsCompleted)
            {
                await DisplayAlert("Alert!", "This service is already completed.", "Ok");
                return;
            }
            if (await DisplayAlert("Complete", "Mark this service as completed?", "Yes", "No"))
            {
                ViewModel.ServiceTimerRequest(false, false, true);
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            Content = new StackLayout
            {
                Padding = 10,
                Spacing = 10,
                Children = { infoStack, startBtn, stopBtn, completeBtn, loading }
            };
        }
    }
}
