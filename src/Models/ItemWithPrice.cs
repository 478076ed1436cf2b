/*
 * Describes a priced line item by SKU keys, SKU or serial, with a description, quantity, unit
 * price, optional discount and final price, plus a Recalculate flag that callers read.
 */
namespace ZendaDex.Core.Models
{
    public class ItemWithPrice
    {
        public long? SkuPk { get; set; }
        public long? SasPk { get; set; }
        public string Sku { get; set; }
        public string Serial { get; set; }
        public string Description { get; set; }
        public int Quantity { get; set; }
        public float PriceEach { get; set; }
        public float? Discount { get; set; }
        public float Price { get; set; }
        public bool Recalculate { get; set; }
    }
}
