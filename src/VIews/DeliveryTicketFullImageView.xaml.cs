/*
 * Declares the non-generic base for the delivery ticket full-image page, tying it to
 * DeliveryTicketFullImageViewModel, with a services-and-data constructor and a parameterless one.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Enums;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
	public class DeliveryTicketFullImageViewBase : BaseContentPage<DeliveryTicketFullImageViewModel>, IBaseContentPage
	{
		public DeliveryTicketFullImageViewBase(IAppServices service, object data) : base(service, data) { }
		public DeliveryTicketFullImageViewBase() : base() { }
	}
}
