/*
 * Binds PickOrderItemsViewModel to the order-picking page through BaseContentPage. Service-based
 * constructors use null when no data is given.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    public class PickOrderItemsViewBase : BaseContentPage<PickOrderItemsViewModel>, IBaseContentPage
    {
        /// <summary>
        /// Calls the base constructor with a single null argument instead of a service and data.
        /// </summary>
        public PickOrderItemsViewBase() : base(null)
        {

        }
        public PickOrderItemsViewBase(IAppServices service)
        : base(service, null)
        {
        }


        public PickOrderItemsViewBase(IAppServices service, object data)
        : base(service, data)
        {
        }
    }
}
