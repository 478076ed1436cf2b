/*
 * Holds service-timer state: the selected service info, a start time, the ticket's services and a
 * reference number. All are settable properties with no logic.
 */
using System.Collections.ObjectModel;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Services
{
    public class ServiceTimerService : BaseService, IServiceTimerService
    {
        public ServiceInfo SelectedServiceInfo { get; set; }
        public decimal StartTime { get; set; }
        public ObservableCollection<ServiceInfo> TicketServices
        { get; set; }
        public string RefNumber { get; set; }
    }
}
