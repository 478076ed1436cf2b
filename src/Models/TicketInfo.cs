/*
 * Holds a customer's service ticket as plain settable properties, with read-only text forms of the
 * amounts and date for display.
 */
using System;
using System.Collections.Generic;

namespace ZendaDex.Core.Models
{
    /// <summary>
    /// A customer's service ticket with its services and deposits.
    /// </summary>
    public class TicketInfo
    {
        public string RefNumber { get; set; }
        public string Status { get; set; }
        public string Item { get; set; }
        public string ItemDescription { get; set; }
        public string ItemDetails { get; set; }
        public int SoldToCustomerAcct { get; set; }
        public int BillToCustomerAcct { get; set; }
        public DateTime Timestamp { get; set; }
        public decimal Amount { get; set; }
        public decimal OrigAmount { get; set; }
        public string Notes { get; set; }
        public bool Invoiced { get; set; }
        public List<ServiceInfo> Services { get; set; }
        public List<DepositInfo> Deposits { get; set; }

        /// <summary>
        /// Uses the current culture's default decimal format, so 12.50m shows as "12.50" with no
        /// currency sign.
        /// </summary>
        public string AmountStr => Amount.ToString();
        public string OrigAmountStr => OrigAmount.ToString();
        /// <summary>
        /// Shows only the date, in the current culture's short date pattern, without the time of
        /// day.
        /// </summary>
        public string TicketDate => Timestamp.ToShortDateString();
    }
}
