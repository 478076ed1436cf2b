using ZendaDex.Core.Services;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// The point-of-sale page under the name navigation pairs with PointOfSaleViewModel, so
    /// NavigateTo&lt;PointOfSaleViewModel&gt; opens the sale page.
    /// </summary>
    public class PointOfSaleView : PointOfSaleMainView
    {
        public PointOfSaleView(IAppServices service) : base(service)
        {
        }

        public PointOfSaleView(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
