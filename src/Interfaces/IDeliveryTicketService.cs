/*
 * Holds delivery ticket state: the tickets as both a plain list and a RangeObservableCollection,
 * the ticket items, and a new signature as an ImageSource and as Base64 text.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System;
using System.Collections.Generic;

using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;

namespace ZendaDex.Core.Interfaces
{
    public interface IDeliveryTicketService
    {
        List<DeliveryTicket> TicketsList { get; set; }

        String PrevPageTitle { get; set; }

        ImageSource NewSignature { get; set; }

        String NewSignatureBase64 { get; set; }

        /// <summary>
        /// This stores the names of reference images removed during editing.
        /// </summary>
        List<String> DeletedRefImages { get; set; }

        List<DeliveryTicketItem> DeliveryTicketItems { get; set; }

        Boolean KeyboardClicked { get; set; }

        Helpers.RangeObservableCollection<DeliveryTicket> Tickets { get; set; }
    }
}
