/*
 * Holds shared state for adding or editing a customer: the account number, flags for edit mode,
 * submission and default values, and any duplicate account with its matching search records.
 */
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Interfaces
{
    public interface IAddCustomerService
    {
        int Acct { get; set; }

        bool HasNewCustomer { get; set; }

        bool SubmittedOnce { get; set; }

        bool UpdateDefaultValues { get; set; }

        bool IsEdit { get; set; }

        string DefaultCusDefault { get; set; }

        int DupAcct { get; set; }

        List<CustomerSearchRecord> DupList { get; set; }
    }
}
