/*
 * Holds a reference number, its services in an observable collection, the chosen service, and a
 * start time typed as decimal rather than DateTime.
 */
using ZendaDex.Core.Models;
using System.Collections.ObjectModel;

namespace ZendaDex.Core.Interfaces
{
    public interface IServiceTimerService
    {
        string RefNumber { get; set; }
        ObservableCollection<ServiceInfo> TicketServices { get; set; }
        decimal StartTime { get; set; }
        ServiceInfo SelectedServiceInfo { get; set; }
    }
}
