/*
 * Declares the base page type that ties DeliveryTicketImagesViewModel to BaseContentPage, with
 * constructors that pass services and navigation data, or null services, to the base.
 */
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using Syncfusion.XForms.TabView;
using ZendaDex.Core.CustomTabItem;

namespace ZendaDex.Core.Views
{
    public class DeliveryTicketImagesViewBase : BaseContentPage<DeliveryTicketImagesViewModel>, IBaseContentPage
    {
        public DeliveryTicketImagesViewBase(IAppServices service, object data) : base(service, data)
        {
        }

        public DeliveryTicketImagesViewBase() : base(null)
        {
        }
    }
}
