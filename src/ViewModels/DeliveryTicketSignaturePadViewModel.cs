using System;
using System.IO;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Captures a delivery ticket's signature. Saving puts it on the ticket, which the ticket list
    /// posts, and on the delivery-ticket service for the signature page to show.
    /// </summary>
    public class DeliveryTicketSignaturePadViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public DeliveryTicketSignaturePadViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data carries the Ticket to sign.
        /// </summary>
        public DeliveryTicketSignaturePadViewModel(IAppServices services, dynamic data) : base(services)
        {
            Ticket = (DeliveryTicket)data.Ticket;
            Title = "Signature Pad";
            // A pad left without saving brings no new signature back.
            Services.DeliveryTicket.NewSignature = null;
            Services.DeliveryTicket.PrevPageTitle = "Signature Pad";
        }
        #endregion

        #region [ Public Props ]
        public DeliveryTicket Ticket { get; private set; }

        string _NewSignatureBase64 = "";
        /// <summary>
        /// The signature just drawn, as base 64 PNG.
        /// </summary>
        public string NewSignatureBase64
        {
            get { return _NewSignatureBase64; }
            set { OnPropertyChanged(_NewSignatureBase64 = value); }
        }
        #endregion

        #region [ Saving ]
        /// <summary>
        /// Puts the signature on the ticket and the service, then goes back.
        /// </summary>
        public void SaveNewSignature(string base64)
        {
            if (base64.IsEmpty() || Ticket == null)
            {
                return;
            }
            Ticket.Base64Signature = base64;
            Ticket.HasSignature = true;

            var bytes = Convert.FromBase64String(base64);
            Services.DeliveryTicket.NewSignatureBase64 = base64;
            Services.DeliveryTicket.NewSignature = ImageSource.FromStream(() => new MemoryStream(bytes));
            Services.DeliveryTicket.PrevPageTitle = "Signature Pad View";

            Services.Navigation.Pop();
        }
        #endregion
    }
}
