using System;
using System.IO;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Shows a delivery ticket's signature and lets it be signed again on the signature pad.
    /// </summary>
    public class DeliveryTicketsSignatureViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public DeliveryTicketsSignatureViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// data carries the Ticket whose signature is shown. A signature left on the service from
        /// an earlier pad is dropped, so the page starts from the ticket's own.
        /// </summary>
        public DeliveryTicketsSignatureViewModel(IAppServices services, dynamic data) : base(services)
        {
            Ticket = (DeliveryTicket)data.Ticket;
            Title = "Signature";
            Services.DeliveryTicket.NewSignature = null;
            Services.DeliveryTicket.PrevPageTitle = null;
        }
        #endregion

        #region [ Public Props ]
        public DeliveryTicket Ticket { get; private set; }

        ImageSource _SignatureImg;
        public ImageSource SignatureImg
        {
            get { return _SignatureImg; }
            set { OnPropertyChanged(_SignatureImg = value); }
        }
        #endregion

        #region [ Signature ]
        /// <summary>
        /// Shows the ticket's stored signature.
        /// </summary>
        public void GetSignature()
        {
            var base64 = Ticket?.Base64Signature;
            if (base64.IsEmpty())
            {
                SignatureImg = null;
                return;
            }
            var bytes = Convert.FromBase64String(base64);
            SignatureImg = ImageSource.FromStream(() => new MemoryStream(bytes));
        }

        /// <summary>
        /// Takes the signature the pad just saved onto the ticket; it is used once.
        /// </summary>
        public void UpdateTicketWithNewSignature()
        {
            var base64 = Services.DeliveryTicket.NewSignatureBase64;
            if (Ticket != null && base64.IsNotEmpty())
            {
                Ticket.Base64Signature = base64;
                Ticket.HasSignature = true;
            }
            Services.DeliveryTicket.NewSignature = null;
        }

        /// <summary>
        /// Opens the signature pad for the same ticket.
        /// </summary>
        public void RedoSignature()
        {
            Services.Navigation.Push<DeliveryTicketSignaturePadViewModel>(new { Ticket });
        }
        #endregion
    }
}
