/*
 * Shows and changes the timer and completion state of one service, starting from the service that
 * Services.ServiceTimer.SelectedServiceInfo holds when the view model is built. The two
 * ServiceTimerRequest overloads send start/stop or completion requests through the REST client. A
 * reply carrying TotalTime marks the timer stopped with the returned time. A reply with an error
 * message shows it and calls RefreshServiceTicket. RefreshServiceTicket reloads the ticket by the
 * shared RefNumber, finds the service by Id and passes it to UpdateServiceTicket, which re-derives
 * the flags. UpdateServiceTicketList writes the selected service back into the shared
 * Services.ServiceTimer state.
 */
using System;
using System.Windows.Input;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ServiceTicketFullDetails = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceTicketFullDetails;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class ServiceTimerStopwatchViewModel : BaseViewModel
    {
        public ServiceInfo _selectedService;
        public ServiceInfo SelectedService
        {
            get { return _selectedService; }
            set { OnPropertyChanged(ref _selectedService, value); }
        }

        /// <summary>
        /// EnableStartTimer and EnableStopTimer are only assigned as opposites, derived from
        /// IsTimerRunning.
        /// </summary>
        private bool _enableStartTimer = true;
        public bool EnableStartTimer
        {
            get { return _enableStartTimer; }
            set { OnPropertyChanged(ref _enableStartTimer, value); }
        }

        private bool _enableStopTimer;
        public bool EnableStopTimer
        {
            get { return _enableStopTimer; }
            set { OnPropertyChanged(ref _enableStopTimer, value); }
        }

        private bool _isCompleted;
        public bool IsCompleted
        {
            get { return _isCompleted; }
            set { OnPropertyChanged(ref _isCompleted, value); }
        }

        private string _technician = string.Empty;
        public string Technician
        {
            get { return _technician; }
            set { OnPropertyChanged(ref _technician, value); }
        }

        /// <summary>
        /// TimerStarted and TimerStopped are likewise assigned as opposites, derived from
        /// TimerActive.
        /// </summary>
        private bool _timerStarted;
        public bool TimerStarted
        {
            get { return _timerStarted; }
            set { OnPropertyChanged(ref _timerStarted, value); }
        }

        private bool _timerStopped;
        public bool TimerStopped
        {
            get { return _timerStopped; }
            set { OnPropertyChanged(ref _timerStopped, value); }
        }

        private DateTime _timerStartedTime;
        public DateTime TimerStartedTime
        {
            get { return _timerStartedTime; }
            set { OnPropertyChanged(ref _timerStartedTime, value); }
        }

        private DateTime _timerStoppedTime;
        public DateTime TimerStoppedTime
        {
            get { return _timerStoppedTime; }
            set { OnPropertyChanged(ref _timerStoppedTime, value); }
        }
        private string _dateCompleted = string.Empty;
        public string DateCompleted
        {
            get { return _dateCompleted; }
            set { OnPropertyChanged(ref _dateCompleted, value); }
        }

        private string refNumber = string.Empty;
        public string RefNumber
        {
            get { return refNumber; }
            set { OnPropertyChanged(ref refNumber, value); }
        }

        private string totalTime = string.Empty;
        public string TotalTime
        {
            get { return totalTime; }
            set { OnPropertyChanged(ref totalTime, value); }
        }

        /// <summary>
        /// Each read of this property builds a new Command that runs RefreshServiceTicket.
        /// </summary>
        public ICommand OnRefreshTicket => new Command(RefreshServiceTicket);

        private bool _isRefreshing;
        public bool IsRefreshing
        {
            get => _isRefreshing;
            set => OnPropertyChanged(ref _isRefreshing, value);
        }


        /// <summary>
        /// Services.ServiceTimer.SelectedServiceInfo must be set before construction, since each
        /// line here reads it and a null would throw. RefNumber comes from the shared state that
        /// ModifyServiceTimerViewModel.GetTicketDetails fills.
        /// </summary>
        public ServiceTimerStopwatchViewModel(IAppServices service) : base(service)
        {
            SelectedService = Services.ServiceTimer.SelectedServiceInfo;
            IsCompleted = Services.ServiceTimer.SelectedServiceInfo.Completed;
            EnableStartTimer = !Services.ServiceTimer.SelectedServiceInfo.IsTimerRunning;
            // A running timer enables only stop, and a stopped one enables only start.
            EnableStopTimer = !EnableStartTimer;
            TimerStarted = Services.ServiceTimer.SelectedServiceInfo.TimerActive;
            TimerStopped = !TimerStarted;

            DateCompleted = Services.ServiceTimer.SelectedServiceInfo.DateCompleted;
            Technician = Services.ServiceTimer.SelectedServiceInfo.Technician;
            RefNumber = Services.ServiceTimer.RefNumber;
            // This reuses the AccumulatedTime text built on the list page instead of computing a
            // new one.
            TotalTime = Services.ServiceTimer.SelectedServiceInfo.AccumulatedTime; 
        }

        /// <summary>
        /// Sends a start or stop request for SelectedService. On reply only the service object
        /// changes; the Enable and Timer flags keep their values until UpdateServiceTicket runs.
        /// </summary>
        public void ServiceTimerRequest(bool isStarted, bool isStopped)
        {
            IsLoading = true;

            var serviceToUpdate = new ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceTimer
            {
                ServiceId = SelectedService.Id,
                StartTimer = isStarted,
                StopTimer = isStopped
            };

            Services.MobileRestClient.ServiceTimer(serviceToUpdate, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    // Any non-null error message, even an empty one, counts as failure. It is
                    // shown, and the ticket is reloaded from the server so the page matches the
                    // server's state.
                    if(response != null && response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        RefreshServiceTicket();
                        return;
                    }
                    if (response != null)
                    {
                        // A returned total means the timer is no longer running. The start time is
                        // cleared, and both TotalTime and Time take the server's value, from which
                        // later time texts are built.
                        if (response.TotalTime.HasValue)
                        {
                            SelectedService.TimerActive = false;
                            SelectedService.TimerStartTime = null;
                            SelectedService.TotalTime = response.TotalTime.Value;
                            SelectedService.Time = response.TotalTime.Value;
                        }
                    }
                });
            });
        }

        /// <summary>
        /// When isCompleted is true, completion is applied locally before the request: the
        /// completion date, display date and technician are set at once, the technician taken from
        /// the cached user's first and last name. Only an error reply triggers a reload from the
        /// server. When isCompleted is false, nothing changes locally and SetCompleted is sent as
        /// false.
        /// </summary>
        public void ServiceTimerRequest(bool isStarted, bool isStopped, bool isCompleted)
        {
            IsLoading = true;

            if (isCompleted)
            {
                IsCompleted = isCompleted;
                SelectedService.Completed = isCompleted;
                SelectedService.CompletedDate = DateTime.Now;
                SelectedService.DateCompleted = DateTime.Now.ToString();
                DateCompleted = DateTime.Now.ToString();
                Technician = Services.Cache.UserDetails.Firstname + " " + Services.Cache.UserDetails.LastName;
                SelectedService.Technician = Services.Cache.UserDetails.Firstname + " " + Services.Cache.UserDetails.LastName;
            }

            var serviceToUpdate = new ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceTimer
            {
                ServiceId = SelectedService.Id,
                SetCompleted = isCompleted
            };

            Services.MobileRestClient.ServiceTimer(serviceToUpdate, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response != null && response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        RefreshServiceTicket();
                        return;
                    }
                    if (response != null)
                    {
                        if (response.TotalTime.HasValue)
                        {
                            SelectedService.TimerActive = false;
                            SelectedService.TimerStartTime = null;
                            SelectedService.TotalTime = response.TotalTime.Value;
                            SelectedService.Time = response.TotalTime.Value;
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Publishes SelectedService as the shared SelectedServiceInfo, which
        /// ModifyServiceTimerViewModel.UpdateList reads. It then copies its fields onto the
        /// matching entry of the shared TicketServices list, when that list exists. The
        /// ModifyServiceTimerViewModel constructor sets that list to null, and in that case only
        /// the shared selection changes.
        /// </summary>
        public void UpdateServiceTicketList()
        {
            Services.ServiceTimer.SelectedServiceInfo = SelectedService;
            if (Services.ServiceTimer.TicketServices == null)
                return;
            foreach (var ticketService in Services.ServiceTimer.TicketServices)
            {
                if (ticketService.Id == SelectedService.Id)
                {
                    ticketService.Completed = SelectedService.Completed;
                    ticketService.Technician = SelectedService.Technician;
                    ticketService.CompletedDate = SelectedService.CompletedDate;
                    ticketService.TimerActive = SelectedService.TimerActive;
                    ticketService.TimerStartTime = SelectedService.TimerStartTime;
                    ticketService.IsTimerRunning = SelectedService.IsTimerRunning;
                    ticketService.DateCompleted = SelectedService.DateCompleted;

                    // The time text is rebuilt from the stored Time alone, without minutes from a
                    // running timer. For example, Time 2.25 gives "2 hours, 15 minutes " and Time
                    // 0.5 gives "30 minutes ".
                    var currentHours = (int)SelectedService.Time;
                    var currentMinutes = (float)(60 * (SelectedService.Time - currentHours));
                    SelectedService.TotalTime = SelectedService.Time;
                    ticketService.TotalTime = SelectedService.TotalTime;
                    ticketService.Time = SelectedService.Time;
                    if(SelectedService.Time >= 1)
                    {
                        SelectedService.AccumulatedTime = currentHours + " hours, " + currentMinutes + " minutes ";
                    }
                    else
                    {
                        SelectedService.AccumulatedTime = (int)currentMinutes + " minutes ";
                    }
                    ticketService.AccumulatedTime = SelectedService.AccumulatedTime;
                }
            }
        }

        /// <summary>
        /// Takes the new service object and re-derives the bound flags, completion date and
        /// technician from it, in the same way the constructor reads the shared selection. The
        /// TotalTime text is left as it was.
        /// </summary>
        public void UpdateServiceTicket(ServiceInfo UpdatedServiceTicket)
        {
            SelectedService = UpdatedServiceTicket;

            EnableStartTimer = !SelectedService.IsTimerRunning;
            EnableStopTimer = !EnableStartTimer;
            IsCompleted = SelectedService.Completed;
            TimerStarted = SelectedService.TimerActive;
            TimerStopped = !TimerStarted;
            DateCompleted = SelectedService.DateCompleted;
            Technician = SelectedService.Technician;
        }

        /// <summary>
        /// Because it is async void, callers such as the command and the error paths cannot await
        /// it. The refresh flag is cleared first. The ticket is then reloaded by
        /// Services.ServiceTimer.RefNumber, and the service with the same Id as SelectedService is
        /// recomputed and passed to UpdateServiceTicket.
        /// </summary>
        public async void RefreshServiceTicket()
        {
            IsRefreshing = false;
            // This is replaced by the matching service object below; if no service matches,
            // nothing is passed on and the page stays as it is.
            ServiceInfo updatedServiceTicket = new ServiceInfo();
            var refNumber = new ServiceTicketFullDetails
            {
                RefNumber = Services.ServiceTimer.RefNumber
            };


            await Services.MobileRestClient.ServiceTicketFullDetails(refNumber, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A missing, failed or invoiced ticket only shows an alert; nothing on the
                    // page is cleared or changed.
                    if (response == null || response.Tickets.Count == 0)
                    {
                        await ContentPage.DisplayAlert("Alert!", "Service ticket does not exist.", "Ok");
                        return;
                    }

                    if (response.Status.ErrorMessage != null && !Utils.IsEmpty(response.Status.ErrorMessage))
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }

                    foreach (var repairTicket in response.Tickets)
                    {
                        if (repairTicket.Invoiced)
                        {
                            await ContentPage.DisplayAlert("Alert!", "This repair ticket is flagged as invoiced it cannot be changed.", "Ok");
                            return;
                        }

                        foreach (var service in repairTicket.Services)
                        {
                            if (service.Id.Equals(SelectedService.Id))
                            {
                                // updatedServiceTicket and service are the same object, so the
                                // AccumulatedTime set on service below is carried into
                                // UpdateServiceTicket.
                                updatedServiceTicket = service;
                                if (service.TimerStartTime.HasValue)
                                    updatedServiceTicket.IsTimerRunning = service.TimerActive;
                                service.TotalTime = service.Time;
                                // The time is worked out as in GetTicketDetails: stored decimal
                                // hours plus, for a running timer, the minutes since
                                // TimerStartTime. Only services with recorded time or a running
                                // timer reach UpdateServiceTicket; a service with neither leaves
                                // the page unchanged.
                                if ((service.Time > 0) || service.IsTimerRunning)
                                {
                                    if (service.IsTimerRunning)
                                    {
                                        var now = DateTime.Now;
                                        var timerStartTime = service.TimerStartTime.Value;
                                        var accumulatedTime = now.Subtract(timerStartTime).TotalMinutes;
                                        var currentHours = (int)service.Time;
                                        var currentMinutes = (float)(60 * (service.Time - currentHours));
                                        var timerHours = (int)(accumulatedTime / (60));
                                        var timerMinutes = (float)accumulatedTime - (timerHours * 60);
                                        var accumulatedHours = (currentHours + timerHours);
                                        var accumulatedMinutes = currentMinutes + timerMinutes;

                                        if (accumulatedHours >= 1)
                                        {
                                            service.AccumulatedTime = accumulatedHours + " hours, " + accumulatedMinutes + " minutes ";
                                        }
                                        else
                                        {
                                            service.AccumulatedTime = (int)accumulatedMinutes + " minutes ";
                                        }
                                    }
                                    else
                                    {
                                        var currentHours = (int)service.Time;
                                        var currentMinutes = (float)(60 * (service.Time - currentHours));

                                        if(currentHours >= 1)
                                        {
                                            service.AccumulatedTime = currentHours + " hours, " + currentMinutes + " minutes ";
                                        }
                                        else
                                        {
                                            service.AccumulatedTime = (int)currentMinutes + " minutes ";
                                        }
                                    }

                                    // An empty technician becomes the placeholder text; otherwise
                                    // the server's value is kept.
                                    if (Utils.IsEmpty(service.Technician))
                                    {
                                        updatedServiceTicket.Technician = "(No assigned technician)";
                                    }

                                    // A completed date equal to the minimum date means not
                                    // completed, and a blank is shown.
                                    if (service.CompletedDate == DateTime.MinValue)
                                    {
                                        updatedServiceTicket.DateCompleted = "";
                                    }
                                    else
                                    {
                                        updatedServiceTicket.DateCompleted = service.CompletedDate.ToString();
                                    }

                                    // Pushes the recomputed object into SelectedService and the
                                    // bound flags.
                                    UpdateServiceTicket(updatedServiceTicket);
                                }

                            }
                        }
                    }
                });
            });
        }
    }
}
