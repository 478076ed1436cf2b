/*
 * Shows the delivery tickets passed in from the filter page and submits their delivery state. The
 * constructor takes data.Tickets, keeps it in TicketsList and in the shared
 * Services.DeliveryTicket.TicketsList, and gives each ticket commands that open the image or
 * signature pages. PostDeliveryTickets reads the shared service list rather than TicketsList, maps
 * each ticket to a DeliveryTicketItem, posts them in one request and, on success, clears
 * PrevPageTitle and pops the page.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class DeliveryTicketsViewModel : BaseViewModel
    {
        public List<DeliveryTicket> TicketsList { get; set; }
        public RangeObservableCollection<DeliveryTicket> Tickets { get; set; } = new RangeObservableCollection<DeliveryTicket>();
        public List<DeliveryTicketItem> DeliveredTickets { get; set; } = new List<DeliveryTicketItem>();
        public List<Base64Image> UpdatedImages { get; set; }
        byte[] resizedImage;
        /// <summary>
        /// With this constructor TicketsList stays null and no ticket gets its camera or signature
        /// command.
        /// </summary>
        public DeliveryTicketsViewModel(IAppServices services) : base(services)
        {
        }

        public DeliveryTicketsViewModel(IAppServices services, dynamic data) : base(services)
        {
            TicketsList = data.Tickets;

            // The same list is stored in the shared service, so the ticket objects
            // PostDeliveryTickets posts are the ones this page's commands open.
            Services.DeliveryTicket.TicketsList = data.Tickets;
            foreach (DeliveryTicket ticket in TicketsList)
            {
                // The commands act on their command parameter, not the captured loop ticket, so
                // the ticket passed by the binding is the one opened.
                ticket.OpenCamera = new Command<DeliveryTicket>((item) =>
                {
                    OpenImagesCommand(item);
                });

                ticket.OpenSignaturePad = new Command<DeliveryTicket>((item) =>
                {
                    OpenSignatureCommand(item);
                });
            }
        }

        public void OpenSignatureCommand(DeliveryTicket selectedTicket)
        {
            // A ticket that already has a signature opens the signature view; one without opens
            // the signature pad.
            if (selectedTicket.HasSignature)
            {
                Services.Navigation.Push<DeliveryTicketsSignatureViewModel>(new { Ticket = selectedTicket });
            }
            else
            {
                Services.Navigation.Push<DeliveryTicketSignaturePadViewModel>(new { Ticket = selectedTicket });
            }
        }

        public void OpenImagesCommand(DeliveryTicket selectedTicket)
        {
            Services.Navigation.Push<DeliveryTicketImagesViewModel>(new { Ticket = selectedTicket });
        }

        public void PostDeliveryTickets()
        {
            IsLoading = true;
            // Cleared first so a repeated submit does not resend entries from an earlier attempt.
            DeliveredTickets.Clear();
            foreach (DeliveryTicket item in Services.DeliveryTicket.TicketsList)
            {
                // ImagesToDel on the ticket is sent as ImagesToDelete; images and signature are
                // passed as they are held on the ticket.
                var deliveryTicket = new DeliveryTicketItem()
                {
                    RefNumber = item.RefNumber,
                    Delivered = item.Delivered,
                    Images = item.Images,
                    Base64Signature = item.Base64Signature,
                    ImagesToDelete = item.ImagesToDel
                };
                DeliveredTickets.Add(deliveryTicket);
            }
             var deliveryTickets = new DeliveryTicketsPost()
            {
                DeliveryTickets = DeliveredTickets
            };

            Services.MobileRestClient.DeliveryTicketsPost(deliveryTickets, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (response == null)
                    {
                        IsLoading = false;
                        ContentPage.DisplayAlert("Alert!", "No response from the server.", "Ok");
                        return;
                    }

                    if (response.Status != null && !response.Status.ErrorMessage.IsEmpty())
                    {
                        IsLoading = false;
                        ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }

                    // Reached only when Status is null or has no error message. If Status is null
                    // and Tickets is null, the reply is treated as a failure.
                    if (response.Tickets == null && (response.Status == null || !response.Status.StatusCode.Equals("Ok")))
                    {
                        IsLoading = false;
                        // Shows the server's status code as the message, or the no-response text
                        // when Status is null.
                        ContentPage.DisplayAlert("Alert!", response.Status?.StatusCode ?? "No response from the server.", "Ok");
                        return;
                    }

                    // Success is reached with tickets in the reply, or with no tickets but a
                    // status code of exactly Ok.
                    IsLoading = false;
                    ContentPage.DisplayAlert("Success!", "Delivery Tickets Submitted", "Ok");
                    Services.DeliveryTicket.PrevPageTitle = null;
                    Services.Navigation.Pop();
                });
            });
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
