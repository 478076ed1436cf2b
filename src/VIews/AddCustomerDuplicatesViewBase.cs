/*
 * Fixes AddCustomerDuplicatesViewModel as the view model type of the duplicates page through the
 * generic BaseContentPage. The one-argument constructor passes null as the data.
 */
using Xamarin.Forms;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;

namespace ZendaDex.Core.Views
{
    public class AddCustomerDuplicatesViewBase : BaseContentPage<AddCustomerDuplicatesViewModel>, IBaseContentPage
    {
        public AddCustomerDuplicatesViewBase(IAppServices service)
        : base(service, null)
        {
        }


        public AddCustomerDuplicatesViewBase(IAppServices service, object data)
        : base(service, data)
        {
        }
    }
}
