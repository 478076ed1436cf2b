using ZendaDex.Core.AIMSiRestClient.RestRequestModels;

namespace ZendaDex.Core.Models
{
    /// <summary>
    /// One line of the point-of-sale basket. The New* members hold values changed on the item
    /// screen until they are applied. A null Discount lets the server work the discount out.
    /// </summary>
    public class POSItem
    {
        public string ResultType { get; set; }
        public string Sku { get; set; }
        public long? SkuPk { get; set; }
        public string Serial { get; set; }
        public long? SasPk { get; set; }
        public long SadPk { get; set; }
        public string Description { get; set; }
        public string InventoryType { get; set; }
        public decimal ComputerQty { get; set; }
        public decimal AvailableQty { get; set; }
        public int ScanQuantity { get; set; }
        public int? NewQty { get; set; }
        public float Price { get; set; }
        public float PriceEach { get; set; }
        public float? Discount { get; set; }
        public float? NewDiscount { get; set; }
        public decimal? PriceOverride { get; set; }
        public decimal? NewPriceOverride { get; set; }
        public int? NicsCat { get; set; }
        public int? NicsSub { get; set; }
        public bool Recalculate { get; set; }
        public ExceptionInfo ExceptionInfo { get; set; }

        /// <summary>
        /// The discount is shown only when there is one.
        /// </summary>
        public bool DiscVisible => Discount > 0;

        /// <summary>
        /// SKU followed by the serial in parentheses, for example "ABC(123)".
        /// </summary>
        public string SkuSerial => (Sku ?? "") + (string.IsNullOrEmpty(Serial) ? "" : "(" + Serial + ")");
    }
}
