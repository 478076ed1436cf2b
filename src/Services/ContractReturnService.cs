/*
 * Holds contract-return state as settable properties: a customer, scheduled returns, the selected
 * contract, notes and a flag. Nothing here reads or changes them.
 */
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    public class ContractReturnService : BaseService, IContractReturnService
    {
        public CustomerSearchRecord Customer { get; set; }
        /// <summary>
        /// This list starts empty rather than null, so callers can add to it at once.
        /// </summary>
        public List<ContractScheduledReturnInfo> ScheduledReturns { get; set; } = new List<ContractScheduledReturnInfo>();

        public ContractInfo SelectedContract { get; set; }

        public string Notes { get; set; }

        public bool NewContractAdded { get; set; }


    }
}
