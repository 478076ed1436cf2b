using System.Collections.Generic;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.AIMSiRestClient.RestRequestModels
{
    #region [ Request Items ]

    /// <summary>
    /// An accessory added to an online contract.
    /// </summary>
    public class Accessory
    {
        public string Sku { get; set; }
        public string Desc { get; set; }
        public string Type { get; set; }
        public decimal Price { get; set; }
        public int CatNum { get; set; }
        public bool Report { get; set; }
    }

    /// <summary>
    /// One named attribute of a contact record and its value.
    /// </summary>
    public class AttributeValuePair
    {
        public string Attribute { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// A rental contract by account and sub number.
    /// </summary>
    public class ContractId
    {
        public int Acct { get; set; }
        public int Sub { get; set; }
    }

    /// <summary>
    /// A scanned barcode that matched no inventory, sold or moved as an exception item.
    /// </summary>
    public class ExceptionInfo
    {
        public string Barcode { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// A scanned item: a SKU, or a serial of it, and how many.
    /// </summary>
    public class ScanItem
    {
        public string Sku { get; set; }
        public long? SkuPk { get; set; }
        public string Serial { get; set; }
        public long? SasPk { get; set; }
        public int Quantity { get; set; }
    }

    /// <summary>
    /// A point-of-sale line: a scanned item with its discount and price override. A null
    /// Discount lets the server work the discount out.
    /// </summary>
    public class ScanItemWithDiscount : ScanItem
    {
        public string Description { get; set; }
        public float? Discount { get; set; }
        public decimal? PriceOverride { get; set; }
        public int? NicsCat { get; set; }
        public int? NicsSub { get; set; }
        public ExceptionInfo ExceptionInfo { get; set; }
    }

    /// <summary>
    /// A scanned item sent out of the store by a transfer.
    /// </summary>
    public class ScanTransferOutItem : ScanItem
    {
    }

    public class ReturnLoanerItem
    {
        public long Id { get; set; }
        public decimal QuantityReturned { get; set; }
    }

    /// <summary>
    /// A delivered ticket with its signature and the images added or removed.
    /// </summary>
    public class DeliveryTicketItem
    {
        public string RefNumber { get; set; }
        public bool Delivered { get; set; }
        public string Base64Signature { get; set; }
        public List<Base64Image> Images { get; set; }
        public List<string> ImagesToDelete { get; set; }
    }

    public class CustomerOrderFulfillmentItem
    {
        public long Id { get; set; }
        public decimal QuantityPicked { get; set; }
    }

    #endregion
}

namespace ZendaDex.Core.Models.RestRequestModel.RestRequestModels
{
    /// <summary>
    /// A counted item of a store-to-store transfer; OvershipItem marks one the transfer did not
    /// list.
    /// </summary>
    public class StoreToStoreTransferItem
    {
        public string Sku { get; set; }
        public long? SkuPk { get; set; }
        public string Serial { get; set; }
        public long? SasPk { get; set; }
        public int Quantity { get; set; }
        public bool OvershipItem { get; set; }
    }
}
