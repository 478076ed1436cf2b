using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Holds the rental contract being fulfilled. The accessory lists start empty so changes can
    /// be added at once; POSItems and UnhandledItems stay null until a delivery hands items to
    /// the point of sale, and are set back to null once they are invoiced.
    /// </summary>
    public class ContractFulfillmentService : BaseService, IContractFulfillmentService
    {
        public InventoryLookupObj CurrentSerial { get; set; }
        public UnfinishedContract CurrentContract { get; set; }
        public bool AccessoriesUpdated { get; set; }
        public List<Accessory> NewAccessories { get; set; } = new List<Accessory>();
        public List<long> DeletedAccessories { get; set; } = new List<long>();
        public List<C2BAccessory> OrigAccessories { get; set; } = new List<C2BAccessory>();
        public CustomerSearchRecord Customer { get; set; }
        public bool FromCustomerSearch { get; set; }
        public bool HasContractInfo { get; set; }
        public int? POSCustomerAcct { get; set; }
        public List<PosLineItem> POSItems { get; set; }
        public List<string> UnhandledItems { get; set; }
        public bool Invoiced { get; set; }
    }
}
