/*
 * Pairs a discount mode's Name with its AIMName; both start as empty strings rather than null.
 */
namespace ZendaDex.Core.Models
{
    public class DiscountModeModel
    {
        public string Name { get; set; }

        public string AIMName { get; set; }

        public DiscountModeModel()
        {
            this.Name = string.Empty;
            this.AIMName = string.Empty;
        }
    }
}
