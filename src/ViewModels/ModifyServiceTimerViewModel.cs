/*
 * Loads a service ticket by its reference number and turns each of its services into a display
 * row, kept in TicketServices for binding, with an elapsed-time text, a technician and a
 * completion date. GetTicketDetails drives the flow. It stores the number in the shared
 * Services.ServiceTimer and asks the REST client for the full ticket. On the main thread it
 * rejects missing, failed or invoiced tickets, fills the header fields and calls
 * LoadSearchCustomer to resolve the customer name. RefreshList recomputes the time texts of loaded
 * rows. UpdateList swaps in the object held in Services.ServiceTimer.SelectedServiceInfo, which
 * ServiceTimerStopwatchViewModel.UpdateServiceTicketList stores.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using SearchCustomers = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchCustomers;
using ServiceTicketFullDetails = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceTicketFullDetails;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class ModifyServiceTimerViewModel : BaseViewModel
    {
        public string SkuKeyword { get; set; }
        private string _refNumber = string.Empty;
        public string RefNumber { get { return _refNumber; } set { OnPropertyChanged(ref _refNumber, value); } }
        private string _timeStamp;
        public string TimeStamp { get { return _timeStamp; } set { OnPropertyChanged(ref _timeStamp, value); } }
        private string _item = string.Empty;
        public string Item { get { return _item; } set { OnPropertyChanged(ref _item, value); } }
        private string _itemDescription = string.Empty;
        public string ItemDescription { get { return _itemDescription; } set { OnPropertyChanged(ref _itemDescription, value); } }
        private string _customerName = string.Empty;
        public string CustomerName { get { return _customerName; } set { OnPropertyChanged(ref _customerName, value); } }
        private int _customerAcct;
        public int CustomerAcct { get { return _customerAcct; } set { OnPropertyChanged(ref _customerAcct, value); } }
        private bool _showTicketDetails;
        public bool ShowTicketDetails { get { return _showTicketDetails; } set { OnPropertyChanged(ref _showTicketDetails, value); } }
        private ObservableCollection<ServiceInfo> _ticketServices;
        public ObservableCollection<ServiceInfo> TicketServices { get { return _ticketServices; } set { OnPropertyChanged(ref _ticketServices, value); } }
        /// <summary>
        /// Set by LoadSearchCustomer when a search result's Acct matches the requested account;
        /// null until then.
        /// </summary>
        CustomerSearchRecord CustomerDetails;

        public ModifyServiceTimerViewModel(IAppServices service) : base(service)
        {
            ShowTicketDetails = false;
            SkuKeyword = string.Empty;
            RefNumber = string.Empty;
            Item = string.Empty;
            ItemDescription = string.Empty;
            CustomerName = string.Empty;
            CustomerDetails = null;
            TicketServices = new ObservableCollection<ServiceInfo>();

            // Clear stopwatch Service List
            Services.ServiceTimer.TicketServices = null;
        }

        public void GetTicketDetails(string ticketNumber)
        {
            // When Utils.IsEmpty reports the number empty, nothing is cleared or requested, so the
            // rows already shown stay.
            if (Utils.IsEmpty(ticketNumber))
                return;

            // Rows are cleared before the request so services from an earlier ticket are not mixed
            // in. The shared RefNumber is what ServiceTimerStopwatchViewModel.RefreshServiceTicket
            // later reloads the ticket by.
            TicketServices.Clear();
            Services.ServiceTimer.RefNumber = ticketNumber;
            var refNumber = new ServiceTicketFullDetails
            {
                RefNumber = ticketNumber
            };

            Services.MobileRestClient.ServiceTicketFullDetails(refNumber, (queue, response) =>
            {
                // The reply arrives in a callback, so the bound properties and collection are only
                // changed from the UI thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // This is checked before Status, so a missing or empty ticket list gives the
                    // does-not-exist alert even when the status also carries an error.
                    if (response == null || response.Tickets.Count == 0)
                    {
                        await ContentPage.DisplayAlert("Alert!", "Service ticket does not exist.", "Ok");
                        ShowTicketDetails = false;
                        TicketServices.Clear();
                        return;
                    }

                    if (response.Status.ErrorMessage != null && !Utils.IsEmpty(response.Status.ErrorMessage))
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        ShowTicketDetails = false;
                        TicketServices.Clear();
                        return;
                    }

                    // Each ticket overwrites the header fields, so with several tickets the header
                    // shows the last one while the services of all of them are appended.
                    foreach (var repairTicket in response.Tickets)
                    {
                        // An invoiced ticket stops the whole load and clears the list, including
                        // services already added from earlier tickets in the same reply.
                        if (repairTicket.Invoiced)
                        {
                            await ContentPage.DisplayAlert("Alert!", "This repair ticket is flagged as invoiced it cannot be changed.", "Ok");
                            ShowTicketDetails = false;
                            TicketServices.Clear();
                            return;
                        }
                        RefNumber = repairTicket.RefNumber;
                        TimeStamp = repairTicket.Timestamp.ToShortDateString();
                        Item = repairTicket.Item;
                        ItemDescription = repairTicket.ItemDescription;
                        CustomerAcct = repairTicket.SoldToCustomerAcct;
                        ShowTicketDetails = true;
                        // The account number is also used as the search string. CustomerName is
                        // set later, once that separate request returns.
                        LoadSearchCustomer(repairTicket.SoldToCustomerAcct, repairTicket.SoldToCustomerAcct.ToString());
                        foreach (var service in repairTicket.Services)
                        {
                            // IsTimerRunning is only overwritten from TimerActive when a start
                            // time exists; otherwise it keeps the value the service arrived with.
                            if (service.TimerStartTime.HasValue)
                                service.IsTimerRunning = service.TimerActive;
                            service.TotalTime = service.Time;
                            // Time holds decimal hours. A service with no recorded time and no
                            // running timer gets the "Service not started." text instead of a
                            // duration.
                            if ((service.Time > 0) || service.IsTimerRunning)
                            {
                                if (service.IsTimerRunning)
                                {
                                    // For a running timer, the stored hours and minutes are added
                                    // to the time elapsed since TimerStartTime. Example: Time 1.5
                                    // gives 1 hour and 30 minutes, and a start 75 minutes ago
                                    // gives 1 hour and 15 minutes. Together they make 2 hours and
                                    // 45 minutes, shown as "2 hours, 45 minutes ".
                                    var now = DateTime.Now;
                                    var timerStartTime = service.TimerStartTime.Value;
                                    var accumulatedTime = now.Subtract(timerStartTime).TotalMinutes;
                                    var currentHours = (int)service.Time;
                                    var currentMinutes = (float)(60 * (service.Time - currentHours));
                                    var timerHours = (int)(accumulatedTime / (60));
                                    var timerMinutes = (float)accumulatedTime - (timerHours * 60);
                                    var accumulatedHours = (currentHours + timerHours);
                                    var accumulatedMinutes = currentMinutes + timerMinutes;

                                    // From one hour up, the float minutes are printed as they are.
                                    // Under an hour they are cast to int, so 40.7 minutes shows as
                                    // "40 minutes ".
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
                                    // For a stopped timer, only the stored Time counts. For
                                    // example, 0.25 hours gives 0 hours and 15 minutes, shown as
                                    // "15 minutes ".
                                    var currentHours = (int)service.Time;
                                    var currentMinutes = (float)(60 * (service.Time - currentHours));

                                    if (currentHours >= 1)
                                    {
                                        service.AccumulatedTime = currentHours + " hours, " + currentMinutes + " minutes ";
                                    }
                                    else
                                    {
                                        service.AccumulatedTime = (int)currentMinutes + " minutes ";
                                    }
                                }
                            }
                            else
                            {
                                service.AccumulatedTime = "Service not started.";
                            }

                            // A null or empty technician is replaced on the row object itself with
                            // placeholder text.
                            if (service.Technician == null || service.Technician.Equals(string.Empty))
                            {
                                service.Technician = "(No assigned technician)";
                            }

                            // default(DateTime) marks a service not yet completed, and it shows as
                            // an empty string instead of the minimum date.
                            if (service.CompletedDate == default(DateTime))
                            {
                                service.DateCompleted = "";
                            }
                            else
                            {
                                service.DateCompleted = service.CompletedDate.ToString();
                            }

                            TicketServices.Add(service);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Searches customers by searchString and keeps the first result whose Acct equals acct.
        /// The request is built with offset 0 and 10 records, so a matching customer beyond those
        /// ten is not found and CustomerName keeps its previous value.
        /// </summary>
        public void LoadSearchCustomer(int acct, string searchString = null, long startOffset = 0, int pageSize = 10, EventHandler OnFinish = null)
        {
            IsLoading = true;
            var customerSearch = new SearchCustomers
            {
                SearchString = searchString,
                StartOffset = 0,
                RecordCount = 10
            };

            Services.MobileRestClient.SearchCustomer(customerSearch, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;

                    // An empty or missing reply leaves CustomerName and CustomerDetails unchanged,
                    // though IsLoading has already been cleared.
                    if (response == null || response.Customers == null || response.Customers.Count <= 0) return;
                    foreach (var customer in response.Customers)
                    {
                        if (customer.Acct == acct)
                        {
                            CustomerDetails = customer;
                            CustomerName = customer.Name;
                            break;
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Recomputes AccumulatedTime for each loaded row with the same arithmetic as
        /// GetTicketDetails. Each row is removed and re-added so the bound list redraws the new
        /// text.
        /// </summary>
        public void RefreshList()
        {
            ObservableCollection<ServiceInfo> NewTicketServices = new ObservableCollection<ServiceInfo>();
            // After this assignment both names refer to the same collection, so the removals and
            // additions below act on TicketServices itself.
            NewTicketServices = TicketServices;

            // ToList takes a snapshot, because the loop removes and adds items in the collection
            // it walks, and enumerating an ObservableCollection while changing it throws.
            foreach (ServiceInfo ticketService in TicketServices.ToList())
            {
                ServiceInfo service = ticketService;
                // Single throws unless exactly one row has this Id. Removing each row and
                // appending it restores the order after a full pass: [A,B,C] becomes [B,C,A], then
                // [C,A,B], then [A,B,C].
                NewTicketServices.Remove(NewTicketServices.Where(i => i.Id == ticketService.Id).Single());

                // Rows with no time and no running timer keep their existing text, such as
                // "Service not started.".
                if (ticketService.Time > 0 || ticketService.IsTimerRunning)
                {
                    if (ticketService.IsTimerRunning)
                    {
                        var now = DateTime.Now;
                        var timerStartTime = ticketService.TimerStartTime.Value;
                        var accumulatedTime = now.Subtract(timerStartTime).TotalMinutes;
                        var currentHours = (int)ticketService.Time;
                        var currentMinutes = (float)(60 * (ticketService.Time - currentHours));
                        var timerHours = (int)(accumulatedTime / (60));
                        var timerMinutes = (float)accumulatedTime - (timerHours * 60);
                        var accumulatedHours = (currentHours + timerHours);
                        var accumulatedMinutes = currentMinutes + timerMinutes;

                        if(accumulatedHours >= 1)
                        {
                            ticketService.AccumulatedTime = accumulatedHours + " hours, " + accumulatedMinutes + " minutes ";
                        }
                        else
                        {
                            ticketService.AccumulatedTime = (int)accumulatedMinutes + " minutes ";
                        }
                    }
                    else
                    {
                        var currentHours = (int)ticketService.Time;
                        var currentMinutes = (float)(60 * (ticketService.Time - currentHours));

                        if (currentHours >= 1)
                        {
                            ticketService.AccumulatedTime = currentHours + " hours, " + currentMinutes + " minutes ";
                        }
                        else
                        {
                            ticketService.AccumulatedTime = (int)currentMinutes + " minutes ";
                        }
                    }
                }
                NewTicketServices.Add(service);
            }
            TicketServices = NewTicketServices;
        }

        /// <summary>
        /// Replaces the row that has the selected service's Id with the shared SelectedServiceInfo
        /// object. Because it is appended, that row moves to the end of the list. Single throws
        /// when no row, or more than one, has that Id.
        /// </summary>
        public void UpdateList()
        {
            TicketServices.Remove(TicketServices.Where(i => i.Id == Services.ServiceTimer.SelectedServiceInfo.Id).Single());
            TicketServices.Add(Services.ServiceTimer.SelectedServiceInfo);
        }
    }
}
