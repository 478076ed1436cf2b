/*
 * Describes a customer purchase order: its total, the amount used, expiry, contact, amount
 * breakdowns and notes, plus display strings for the total and the used amount.
 */
using System;
using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Models
{
    public class CustomerPO
    {
        public static CustomerPO Create() => new CustomerPO();
        /// <summary>
        /// Creates a blank order and copies item's data into it through the CopyFrom extension.
        /// </summary>
        public static CustomerPO Create<T>(T item) => Create().CopyFrom<CustomerPO, T>(item);
        public string PoNumber { get; set; }
        public string Description { get; set; }
        public decimal Total { get; set; }
        public decimal AmountUsed { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public bool IsExpired { get; set; }
        public string Contact { get; set; }
        public decimal OrderAmount { get; set; }
        public decimal PendingAmount { get; set; }
        public decimal AdjustedAmount { get; set; }
        public string Notes { get; set; }
        /// <summary>
        /// Formats with the N2 pattern under the current culture, so 1234.5 shows as 1,234.50 in
        /// en-US.
        /// </summary>
        public string TotalStr => this.Total.ToString("N2");
        public string AmtUsedStr => this.AmountUsed.ToString("N2");
    }
}
