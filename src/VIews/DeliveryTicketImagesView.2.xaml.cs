using Xamarin.Forms;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// A delivery ticket's images; a tapped image opens full size.
    /// </summary>
    public partial class DeliveryTicketImagesView : DeliveryTicketImagesViewBase
    {
        public DeliveryTicketImagesView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        void imagesList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ViewModel.OpenImage(e.ItemIndex);
            imagesList.SelectedItem = null;
        }
    }
}
