/*
 * Holds an inventory record for a price-update screen; the second constructor passes the record
 * in.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    public class UpdatePriceViewModel : BaseViewModel, IBaseViewModel
    {
        public UpdatePriceViewModel(IAppServices services) : base(services)
        {
        }

        public UpdatePriceViewModel(IAppServices services, InventoryDetail details) : base(services)
        {
            this.InventoryRecord = details;
        }

        public InventoryDetail InventoryRecord;

        public override void InitlizeModel()
        {
            base.InitlizeModel();
            // Clears the record; the constructor body that sets it runs after base(services)
            // returns.
            this.InventoryRecord = null;
        }
        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
