/*
 * Holds the customer record for an instrument rental as one settable property with no logic.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    public class RentInstrumentService : BaseService, IRentInstrumentService
    {
        public CustomerSearchRecord CustomerInfo { get; set; }
    }
}
