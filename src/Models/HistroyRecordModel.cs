using System;

namespace ZendaDex.Core.Models
{
    /// <summary>
    /// One sale or rental of an inventory item, as the history screen shows it; Location holds the
    /// location's description.
    /// </summary>
    public class HistroyRecordModel
    {
        public DateTime DateVal { get; set; }
        public int Acct { get; set; }
        public int Sub { get; set; }
        public string CusName { get; set; }
        public decimal Qty { get; set; }
        public decimal Amt { get; set; }
        public string Ref { get; set; }
        public string Type { get; set; }
        public string Serial { get; set; }
        public string Employee { get; set; }
        public string SoldDesc { get; set; }
        public string Location { get; set; }
    }
}
