/*
 * Lists a customer's service tickets and opens a details page for the one the user taps.
 * CreateControls adds an options toolbar item bound to the view model's OnOptionsClicked command
 * and builds the list over the view model's _Tickets collection and _ItemFunc template.
 * InitlizeView makes that list the page body, so CreateControls has to run first. A tap clears the
 * selection and pushes the ticket details view model with the TicketInfo. afterFinish and
 * getEmailPDF decode a base64 string given as sender into a MemoryStream and, on the main thread,
 * either open the PDF viewer or email it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Controls;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using Syncfusion.SfDataGrid.XForms;

namespace ZendaDex.Core.Views
{
    public class CustomerServiceTicketsView : BaseContentPage<CustomerServiceTicketsViewModel>, IBaseContentPage
    {
        ListView TicketsList;
        Grid customerServiceTicketsGrid;

        public CustomerServiceTicketsView(IAppServices service) : base(service)
        {
            // Takes the view model's scan item off this page's toolbar, as the other constructor
            // also does.
            this.ToolbarItems.Remove(this.ViewModel.toolbarScanButton);
        }

        public CustomerServiceTicketsView(IAppServices service, object data) : base(service, data)
        {
            this.ToolbarItems.Remove(this.ViewModel.toolbarScanButton);
        }

        public override void SetupBindings()
        {
            base.SetupBindings();
        }

        public override void StyleView()
        {
            base.StyleView();
        }

        public override void LoadContent()
        {
            base.LoadContent();
            NavigationPage.SetHasNavigationBar(this, true);
            // Fixed page title, set after the base content has loaded.
            this.Title = "Customer Service Tickets";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // The item is stored on ViewModel.OptionsButton, so the view model holds the same
            // instance that appears on this toolbar.
            ViewModel.OptionsButton = new ToolbarItem() { Command = ViewModel.OnOptionsClicked, Text = "..." };
            this.ToolbarItems.Add(ViewModel.OptionsButton);

            // The list reads the underscore-named collection and template on the view model, not
            // the Tickets or ItemFunc names used by the sibling pages.
            TicketsList = new ListView()
            {
                ItemsSource = ViewModel._Tickets,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(ViewModel._ItemFunc),
                SeparatorColor = Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // Each tap goes to the handler below, which opens the ticket's details.
            this.TicketsList.ItemSelected += TicketsList_ItemSelected;
        }

        /// <summary>
        /// Assumes the selected item is a TicketInfo; a null selection is ignored, and the
        /// selection is cleared so the same ticket can be opened again.
        /// </summary>
        public void TicketsList_ItemSelected(object sender, SelectedItemChangedEventArgs e) 
        {
            if (e.SelectedItem == null)
                return;
            ((ListView)sender).SelectedItem = null;
            var rowInfo = ((TicketInfo)e.SelectedItem);
            // The argument is an anonymous object, so the receiving side can only find the ticket
            // through a member named SelectedTicket, not through a shared type.
            this.Services.Navigation.Push<CustomerServiceTicketDetailsViewModel>(new { SelectedTicket = rowInfo });
        }
        void afterFinish(object sender, EventArgs e)
        {
            if (sender != null)
            {
                // sender must be the PDF as a base64 string; a null decode result ends the method
                // without showing anything.
                var bytes = ((string)sender).Base64DecodeRaw();
                if (bytes != null)
                {
                    Stream pdfStream = new System.IO.MemoryStream(bytes);
                    if (pdfStream != null)
                    {
                        // Navigation is queued onto the UI thread, because the caller may be on
                        // another thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IOC.Services.Navigation.Push<PdfViewModel>(pdfStream);
                        });
                    }

                }
            }
        }

        private async void getEmailPDF(object sender, EventArgs e)
        {
            if (sender != null)
            {
                // This follows the same decode path as afterFinish, but the stream is emailed
                // instead of shown.
                var bytes = ((string)sender).Base64DecodeRaw();
                if (bytes != null)
                {
                    MemoryStream pdfStream = new System.IO.MemoryStream(bytes);
                    if (pdfStream != null)
                    {
                        // The view model's Email, EmailSubject and EmailBody are read when the
                        // queued action runs, not when it is queued.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            this.Services.Email.SendEmail(this, pdfStream, this.ViewModel.Email, this.ViewModel.EmailSubject, this.ViewModel.EmailBody);
                        });
                    }

                }
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // The list alone becomes the page body, wrapped by the base Layout.
            this.Content = Layout(ViewList.AddView(ViewList.Create(), TicketsList, false));
        }
    }
}
