/*
 * Ties CustomerServiceTicketDetailsViewModel to the ticket details page through BaseContentPage.
 * Without data, the one-argument constructor passes null.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    public class CustomerServiceTicketDetailsViewBase : BaseContentPage<CustomerServiceTicketDetailsViewModel>, IBaseContentPage
    {
        public CustomerServiceTicketDetailsViewBase(IAppServices service)
        : base(service, null)
        {
        }

        public CustomerServiceTicketDetailsViewBase(IAppServices service, object data)
        : base(service, data)
        {
        }
    }
}
