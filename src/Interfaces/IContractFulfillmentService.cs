/*
 * Carries the state of fulfilling a contract: the current contract and serial lookup, and
 * accessory changes split into new, deleted (by id) and original lists. It also holds the
 * customer, point-of-sale items and unhandled item names, and invoicing flags.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using System.Collections.Generic;

namespace ZendaDex.Core.Interfaces
{
    public interface IContractFulfillmentService
    {
        InventoryLookupObj CurrentSerial { get; set; }

        UnfinishedContract CurrentContract { get; set; }

        bool AccessoriesUpdated { get; set; }

        List<Accessory> NewAccessories { get; set; }

        List<long> DeletedAccessories { get; set; }

        List<C2BAccessory> OrigAccessories { get; set; }

        CustomerSearchRecord Customer { get; set; }

        bool FromCustomerSearch { get; set; }

        bool HasContractInfo { get; set; }

        /// <summary>
        /// This is nullable, so having no point-of-sale customer stays distinct from account 0.
        /// </summary>
        int? POSCustomerAcct { get; set; }

        List<PosLineItem> POSItems { get; set; }

        List<string> UnhandledItems { get; set; }

        bool Invoiced { get; set; }
    }
}
