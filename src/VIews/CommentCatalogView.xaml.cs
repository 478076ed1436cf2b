/*
 * Code-behind for a page listing comment records: selecting one stores it on the view model and
 * the shared contact-management service, then pops this page.
 */
using ZendaDex.Core.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
	public partial class CommentCatalogView : CommentCatalogViewBase
    {

        public CommentCatalogView(Services.IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ViewModel.SelectedComment = (ZendaDex.Core.AIMSiRestClient.RestResponseModels.CommentRecord)e.SelectedItem;
            Services.ContactManagement.SelectedComment = (ZendaDex.Core.AIMSiRestClient.RestResponseModels.CommentRecord)e.SelectedItem;
            // Runs after both assignments, so the choice is already stored when the page closes.
            Services.Navigation.Pop();
        }
    }
}
