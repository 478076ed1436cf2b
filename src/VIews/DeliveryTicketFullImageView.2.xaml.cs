/*
 * Code-behind for a Xamarin.Forms XAML page; both constructors build the page's layout through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Newtonsoft.Json;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Views
{
    public partial class DeliveryTicketFullImageView : DeliveryTicketFullImageViewBase
    {
        public DeliveryTicketFullImageView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the services and data object to the base class, whose constructor runs before the
        /// layout is built here.
        /// </summary>
        public DeliveryTicketFullImageView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }
    }
}
