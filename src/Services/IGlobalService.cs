/*
 * Holds a single settable bool that any holder of the service can read and change.
 */
namespace ZendaDex.Core.Services
{
    public interface IGlobalService
    {
        bool InventoryDetailReScan { get; set; }
    }
}
