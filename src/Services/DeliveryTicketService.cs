/*
 * Holds delivery-ticket state as settable properties with no logic: ticket lists, a previous page
 * title, a new signature, deleted reference images, ticket items and a keyboard flag.
 */
using System;
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.Interfaces;
using Xamarin.Forms;
using ZendaDex.Core.Helpers;

namespace ZendaDex.Core.Services
{
    public class DeliveryTicketService : BaseService, IDeliveryTicketService
    {
        public List<DeliveryTicket> TicketsList { get; set; }
        public string PrevPageTitle { get; set; }
        /// <summary>
        /// The signature is kept both as an ImageSource and as a base64 string, and nothing here
        /// keeps the two in step.
        /// </summary>
        public ImageSource NewSignature { get; set; }
        public string NewSignatureBase64 { get; set; }
        public List<String> DeletedRefImages { get; set; }
        public List<DeliveryTicketItem> DeliveryTicketItems { get; set; }
        public bool KeyboardClicked { get; set; }
        /// <summary>
        /// A second ticket collection beside TicketsList. Neither has an initializer.
        /// </summary>
        public RangeObservableCollection<DeliveryTicket> Tickets { get; set; }

    }
}
