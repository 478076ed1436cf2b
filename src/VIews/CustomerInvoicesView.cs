/*
 * Lists a customer's invoices and prints the one the user taps. CreateControls adds an options
 * toolbar item bound to the view model's OnOptionsClicked command, builds the list over
 * ViewModel.Invoices and places it in a one-cell grid. InitlizeView then sets the list as the page
 * content. A tap sends the record's Ref, the view model's Acct and the record's Date to
 * PrintUtils.Print. afterFinish and getEmailPDF both turn a base64 string passed as sender into a
 * MemoryStream: the first opens it in the PDF viewer, and the second emails it using the view
 * model's address, subject and body.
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
using static ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory;
using ZendaDex.Core.Services;
using Syncfusion.SfDataGrid.XForms;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Views
{
    public class CustomerInvoicesView : BaseContentPage<CustomerInvoicesViewModel>, IBaseContentPage
    {
        ListView InvoicesList;
        Grid customerInvoicesGrid;

        public CustomerInvoicesView(IAppServices service) : base(service)
        {
            // Takes the view model's scan item off this page's toolbar, as the other constructor
            // also does.
            this.ToolbarItems.Remove(this.ViewModel.toolbarScanButton);
        }

        public CustomerInvoicesView(IAppServices service, object data) : base(service, data)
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
            this.Title = "Customer Invoices";
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // The item is stored on ViewModel.OptionsButton, so the view model holds the same
            // instance that appears on this toolbar.
            ViewModel.OptionsButton = new ToolbarItem() { Command = ViewModel.OnOptionsClicked, Text = "..." };
            this.ToolbarItems.Add(ViewModel.OptionsButton);

            // One auto-height row and one star-width column, so the grid holds just the list at
            // cell (0,0).
            customerInvoicesGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };

            // Rows come from ViewModel.ItemFunc, one template for every invoice; uneven rows let
            // each cell take its own height.
            InvoicesList = new ListView()
            {
                ItemsSource = ViewModel.Invoices,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
                SeparatorColor = Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // Each tap goes straight to printing through the handler below.
            this.InvoicesList.ItemSelected += InvoicesList_ItemSelectedAsync;

            customerInvoicesGrid.Children.Add(InvoicesList, 0, 0);
        }

        /// <summary>
        /// Assumes every selected item is a GetCustomerHistory Record; a null selection is ignored,
        /// another item type would throw here.
        /// </summary>
        public void InvoicesList_ItemSelectedAsync(object sender, SelectedItemChangedEventArgs e) 
        {
            if (e.SelectedItem == null)
                return;
            // The cast is done once, and both Ref and Date are read from this same record.
            var customerHistory = ((ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory.Record)e.SelectedItem);

            // Ref is passed as text, and the page itself is passed as the second argument,
            // together with the account and the invoice date.
            PrintUtils.Print(customerHistory.Ref.ToString(), this, false, null, ViewModel.Acct, customerHistory.Date);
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
                        // The push is queued onto the UI thread, because the caller may be on
                        // another thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IOC.Services.Navigation.Push<PdfViewModel>(pdfStream);
                        });
                    }

                }
            }
        }

        private void getEmailPDF(object sender, EventArgs e)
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
                        // The lambda reads Email, EmailSubject and EmailBody from the view model
                        // when it runs, not when it is queued.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Services.Email.SendEmail(this, pdfStream, this.ViewModel.Email, this.ViewModel.EmailSubject, this.ViewModel.EmailBody);
                        });
                    }

                }
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // The list alone becomes the page body, wrapped by the base Layout.
            this.Content = Layout(ViewList.AddView(ViewList.Create(), InvoicesList, false));
        }
    }
}
