/*
 * Declares the page base type for the tax-authority change screen by binding BaseContentPage to
 * ChangeTaxAuthorityViewModel; each of its three constructors only forwards its arguments to the
 * base page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Classes;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Services;
using ZendaDex;

namespace ZendaDex.Core.Views
{
    public class ChangeTaxAuthorityViewBase : BaseContentPage<ChangeTaxAuthorityViewModel>, IBaseContentPage
    {
        public ChangeTaxAuthorityViewBase() : base()
        {

        }
        public ChangeTaxAuthorityViewBase(Services.IAppServices service) : base(service)
        {

        }

        public ChangeTaxAuthorityViewBase(Services.IAppServices service, object data) : base(service, data)
        {

        }
    }
}
