/*
 * Platform identifiers: Unknown is 0, and iOS and Droid follow implicitly.
 */
namespace ZendaDex.Core
{
    public enum PlatformEnums
    {
        [StringValue("Unknown")]
        Unknown,

        [StringValue("iOS")]
        iOS,

        [StringValue("Droid")]
        Droid
    }
}
