using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Carries the customer chosen for a service check-in to the check-in and timer screens.
    /// </summary>
    public class ServiceCheckInService : BaseService, IServiceCheckInService
    {
        public CustomerSearchRecord SelectedCustomer { get; set; }
    }
}
