/*
 * Code-behind for the delivery ticket list. InitlizeView fills the view model's Tickets from
 * TicketsList and hands that collection to the shared DeliveryTicket service. Entering a reference
 * number in refTxt and leaving the box marks the matching ticket delivered and moves it to the
 * top. The submit button posts the tickets only when internet access is reported. Selecting a
 * ticket prints its reference number, and the scan button opens the scanner page once camera
 * permission is granted.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{                        
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryTicketsView : DeliveryTicketsViewBase
    {
        public DeliveryTicketsView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }
        public DeliveryTicketsView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // On return from the image or signature pages, the ticket list kept on the shared
            // service replaces the view model's TicketsList.
            if(Services.DeliveryTicket.PrevPageTitle != null)
            {
                if (Services.DeliveryTicket.PrevPageTitle.Equals("Delivery Images") ||
                Services.DeliveryTicket.PrevPageTitle.Equals("Signature Pad") ||
                Services.DeliveryTicket.PrevPageTitle.Equals("Signature Pad View"))
                {
                    ViewModel.TicketsList = Services.DeliveryTicket.TicketsList;
                }
            }
            
            // The scanner's keyboard button asks for typing instead: the flag is taken and the box
            // emptied for the next number.
            if (Services.DeliveryTicket.KeyboardClicked)
            {
                Services.DeliveryTicket.KeyboardClicked = false;
                refTxt.Text = "";
            }

            // Focus goes back to the reference box on every appearance, so the next number can be
            // entered straight away.
            refTxt.Focus();
        }
        private async void scanBtn_Clicked(object sender, EventArgs e)
        {
            // This only checks the permission and never requests it, so any status other than
            // Granted just shows the alert.
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                await DisplayAlert("Alert!", "Please enable camera permissions for AIM Mobile in your device settings.", "OK");
            }
            else
            {
                Services.Navigation.Push<DeliveryTicketScannerViewModel>();
            }
        }

        private void refTxt_Unfocused(object sender, FocusEventArgs e)
        {
            if (refTxt.Text.IsEmpty())
            {
                return;
            }
            // Matching is an exact string comparison on RefNumber, and the first match wins.
            var m_ticket = ViewModel.Tickets.FirstOrDefault(o => o.RefNumber == refTxt.Text);
            if (m_ticket == null)
            {
                DisplayAlert("Warning!", "No ticket found matching ref# " + refTxt.Text + ".", "Ok");
                return;
            }
            if (m_ticket.Delivered == false)
            {
                m_ticket.Delivered = true;
            }
            // Removing and re-adding puts the ticket last, then MoveItemOnTop moves it to index 0.
            // For example, with [A, B, C] and B entered, Remove gives [A, C], Add gives [A, C, B],
            // and the move gives [B, A, C].
            ViewModel.Tickets.Remove(m_ticket);
            ViewModel.Tickets.Add(m_ticket);
            MoveItemOnTop(m_ticket);
        }
        public void MoveItemOnTop(DeliveryTicket item)
        {
            int index = ViewModel.Tickets.IndexOf(item);
            ViewModel.Tickets.Move(index, 0);
        }
        private void submitBtn_Clicked(object sender, EventArgs e) 
        {
            if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                DisplayAlert("Alert!", "No internet connectivity.", "Ok");
            }
            else
            {
                ViewModel.PostDeliveryTickets();
            }
        }
        public override void InitlizeView()
        {
            base.InitlizeView();
            foreach (DeliveryTicket ticket in ViewModel.TicketsList)
            {
                // Tickets are appended to whatever Tickets already holds. Notifications are sent
                // once after the loop rather than once per item.
                ViewModel.Tickets.AddNoNotify(ticket);
            }
            ViewModel.Tickets.SendNotifications();
            // The filled Tickets collection is handed to the shared DeliveryTicket service after
            // notifications go out.
            Services.DeliveryTicket.Tickets = ViewModel.Tickets;
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            DeliveryTicket ticket = (DeliveryTicket)e.SelectedItem;
            // This prints whenever a ticket is selected. A cleared selection (null SelectedItem)
            // prints nothing.
            if (ticket == null)
            {
                return;
            }
            Classes.PrintUtils.Print(ticket.RefNumber.ToString(), this);
        }
    }
    public class DeliveryTicketsViewBase : BaseContentPage<DeliveryTicketsViewModel>
    {
        public DeliveryTicketsViewBase(IAppServices service) : base(service) { }
        public DeliveryTicketsViewBase(IAppServices service, object data) : base(service, data) { }
    }
}
