/*
 * Identifies a vendor by account and name.
 */
namespace ZendaDex.Core.Models
{
    public class VendorInfo
    {
        public string Acct { get; set; }
        public string Name { get; set; }
    }
}
