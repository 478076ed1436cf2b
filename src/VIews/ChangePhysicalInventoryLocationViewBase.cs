/*
 * Fixes the view model type of the generic BaseContentPage to
 * ChangePhysicalInventoryLocationViewModel, giving a non-generic base class; each constructor
 * forwards its arguments to the base, and the one taking only services passes null for the
 * navigation data.
 */
using Xamarin.Forms;
using ZendaDex.Core.Views;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.CustomControls;
using ZendaDex.Core.Controls;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Syncfusion.XForms.ComboBox;

namespace ZendaDex.Core.Views
{
    public class ChangePhysicalInventoryLocationViewBase : BaseContentPage<ChangePhysicalInventoryLocationViewModel>
    {
        public ChangePhysicalInventoryLocationViewBase() : base()
        {

        }
        public ChangePhysicalInventoryLocationViewBase(IAppServices service) : base(service, null)
        {
        }
        public ChangePhysicalInventoryLocationViewBase(IAppServices service, object data) : base(service, data)
        {
        }
    }
}
