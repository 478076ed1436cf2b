/*
 * Holds the customer record selected for a loaner as one settable property with no logic.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    public class LoanerService : BaseService, ILoanerService
    {
        public CustomerSearchRecord SelectedCustomer { get; set; }
    }
}
