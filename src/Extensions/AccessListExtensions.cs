using ZendaDex.Core.Enums;

namespace ZendaDex.Core.Extensions
{
    public static class AccessListExtensions
    {
        /// <summary>
        /// True when the signed-in user holds the right: the cached access list, filled at sign-on
        /// from the server's program list, contains it.
        /// </summary>
        public static bool IsEnabled(this AccessControlListEnums right)
        {
            var accessList = IOC.Services.Cache.AccessControlList;
            return accessList != null && accessList.Contains(right);
        }
    }
}
