using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Carries the add and edit customer state between screens, including the possible
    /// duplicates the server reported for a new customer.
    /// </summary>
    public class AddCustomerService : BaseService, IAddCustomerService
    {
        public int Acct { get; set; }
        public bool HasNewCustomer { get; set; }
        public bool SubmittedOnce { get; set; }
        public bool UpdateDefaultValues { get; set; }
        public bool IsEdit { get; set; }
        public string DefaultCusDefault { get; set; }
        public int DupAcct { get; set; }
        public List<CustomerSearchRecord> DupList { get; set; } = new List<CustomerSearchRecord>();
    }
}
