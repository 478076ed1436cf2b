/*
 * Declares the base page type that binds PhysicalInventoryViewModel to BaseContentPage, with
 * constructors that forward services and optional data.
 */
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.Views
{
    public class PhysicalInventoryMainViewBase : BaseContentPage<PhysicalInventoryViewModel>, IBaseContentPage
    {
        public PhysicalInventoryMainViewBase(IAppServices service) : base(service)
        {
        }

        public PhysicalInventoryMainViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
