/*
 * Carries a deposit's original amount, current amount and reference number as plain values.
 */
namespace ZendaDex.Core.Models
{
    public class DepositInfo
    {
        public float OriginalAmount { get; set; }
        public float Amount { get; set; }
        public string RefNumber { get; set; }
    }
}
