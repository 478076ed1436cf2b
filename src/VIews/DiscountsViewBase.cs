/*
 * Non-generic page base that binds the discounts screen to DiscountsViewModel through the shared
 * content-page base.
 */
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    public class DiscountsViewBase : BaseContentPage<DiscountsViewModel>, IBaseContentPage
    {
        public DiscountsViewBase() : base() { }

        public DiscountsViewBase(Services.IAppServices service) : base(service) { }
    }
}
