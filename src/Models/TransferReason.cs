/*
 * Describes a transfer reason by category and text, with pending and return-to-vendor flags.
 */
namespace ZendaDex.Core.Models
{
    public class TransferReason
    {
        public int Category { get; set; }
        public string Reason { get; set; }
        public bool IsPending { get; set; }
        public bool IsReturnToVendor { get; set; }
    }
}
