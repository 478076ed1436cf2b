/*
 * Lists a customer's short-term rentals and prints the one the user taps. CreateControls builds
 * the list over ViewModel.ShortTermRentals with the view model's item template, and InitlizeView
 * makes that list the page body, so the list has to exist before InitlizeView runs. A tap clears
 * the selection and passes the record's Ref, the view model's Acct and the record's Date to
 * PrintUtils.Print. afterFinish and getEmailPDF decode a base64 string given as sender into a
 * MemoryStream and, on the main thread, either open the PDF viewer or email it with the view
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
    public class CustomerSTRView : BaseContentPage<CustomerSTRViewModel>, IBaseContentPage
    {
        ListView STRList;
        Grid customerServiceTicketsGrid;

        public CustomerSTRView(IAppServices service) : base(service)
        {
            // Takes the view model's scan item off this page's toolbar, as the other constructor
            // also does.
            this.ToolbarItems.Remove(this.ViewModel.toolbarScanButton);
        }

        public CustomerSTRView(IAppServices service, object data) : base(service, data)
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
            this.Title = "Customer Short Term Rentals";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // Rows come from ViewModel.ItemFunc, one template for every rental; uneven rows let
            // each cell take its own height.
            STRList = new ListView()
            {
                ItemsSource = ViewModel.ShortTermRentals,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
                SeparatorColor = Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // Taps go to the handler below, which prints the record.
            this.STRList.ItemSelected += OrdersList_ItemSelected;
        }

        /// <summary>
        /// Assumes the selected item is a GetCustomerHistory Record; a null selection is ignored,
        /// and the selection is cleared so the same record can be picked again.
        /// </summary>
        public void OrdersList_ItemSelected(object sender, SelectedItemChangedEventArgs e) 
        {
            if (e.SelectedItem == null)
                return;
            ((ListView)sender).SelectedItem = null;
            // The record is cast after the selection has been cleared, and the event args still
            // hold the tapped item.
            var customerHistory = ((ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory.Record)e.SelectedItem);

            // Ref is passed as text, together with this page, the account from the view model and
            // the rental's own date.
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
            this.Content = Layout(ViewList.AddView(ViewList.Create(), STRList, false));
        }
    }
}
