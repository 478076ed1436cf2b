/*
 * Holds state for scheduling contract returns: the customer, their scheduled returns, the selected
 * contract, notes and a flag for a newly added contract.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.Collections.Generic;

namespace ZendaDex.Core.Interfaces
{
    public interface IContractReturnService
    {
        CustomerSearchRecord Customer { get; set; }

        List<ContractScheduledReturnInfo> ScheduledReturns { get; set; }

        ContractInfo SelectedContract { get; set; }

        string Notes { get; set; }

        bool NewContractAdded { get; set; }
    }
}
