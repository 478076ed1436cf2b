/*
 * Binds the generic base page to the check-in view model, passing app services upward.
 */
namespace ZendaDex.Core.Views
{
    public class ServiceCheckInViewBase : BaseContentPage<ViewModels.ServiceCheckInViewModel>, IBaseContentPage
    {
        public ServiceCheckInViewBase(Services.IAppServices service) : base(service)
        {
        }
    }
}
