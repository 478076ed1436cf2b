/*
 * Binds CommentCatalogViewModel to BaseContentPage for the comment catalog page, passing the
 * service and null as base arguments.
 */
namespace ZendaDex.Core.Views
{
    using ZendaDex.Core.Services;
    using ZendaDex.Core.ViewModels;
    using Xamarin.Forms;

    public class CommentCatalogViewBase : BaseContentPage<CommentCatalogViewModel>, IBaseContentPage
    {
        public CommentCatalogViewBase(IAppServices service) : base(service, null)
        {

        }
    }
}
