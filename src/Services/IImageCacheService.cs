/*
 * Declares one call that takes a long inventory key and returns nothing.
 */
namespace ZendaDex.Core.Services
{
    public interface IImageCacheService
    {
        void CacheInventoryImage(long InventoryPk);
    }
}
