/*
 * Holds app-wide flags; InventoryDetailReScan starts false.
 */
namespace ZendaDex.Core.Services
{
    public class GlobalService : BaseService, IGlobalService
    {
        public bool InventoryDetailReScan { get; set; }

        public GlobalService()
        {
            InventoryDetailReScan = false;
        }
    }
}
