/*
 * Holds one shared value: the customer record selected for loaner work.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Newtonsoft.Json;

namespace ZendaDex.Core.Interfaces
{
    public interface ILoanerService
    {
        CustomerSearchRecord SelectedCustomer { get; set; }
    }
}
