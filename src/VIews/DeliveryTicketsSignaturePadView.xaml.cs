/*
 * Declares the base page type that binds DeliveryTicketSignaturePadViewModel to BaseContentPage
 * and passes the services and optional data through.
 */
using ZendaDex.Core.ViewModels;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.Views
{
    public class DeliveryTicketsSignaturePadViewBase : BaseContentPage<DeliveryTicketSignaturePadViewModel>,
        IBaseContentPage
    {
        public DeliveryTicketsSignaturePadViewBase(IAppServices service) : base(service)
        {
        }

        public DeliveryTicketsSignaturePadViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
