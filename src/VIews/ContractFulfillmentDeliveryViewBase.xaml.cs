/*
 * Binds the contract fulfillment delivery page to its view model type through the generic base
 * page, passing both constructor forms through unchanged.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    public class ContractFulfillmentDeliveryViewBase : BaseContentPage<ContractFulfillmentDeliveryViewModel>, IBaseContentPage
    {
        public ContractFulfillmentDeliveryViewBase(IAppServices service) : base(service)
        {
        }

        public ContractFulfillmentDeliveryViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
