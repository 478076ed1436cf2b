/*
 * Shows a customer's contracts as a list and opens a tapped contract as a PDF. CreateControls
 * builds the ListView over the view model's Contracts collection and item template, and
 * InitlizeView makes that list the page body, so CreateControls has to run first or a null list
 * would be placed. A tap clears the selection and asks the view model for details by the record's
 * Ref, passing afterFinish as the callback. afterFinish decodes the base64 text it receives as
 * sender and pushes the PDF view model with the resulting stream on the main thread.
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

namespace ZendaDex.Core.Views
{
    public class CustomerContractsView : BaseContentPage<CustomerContractsViewModel>, IBaseContentPage
    {
        ListView ContractsList;
        Grid customerServiceTicketsGrid;

        public CustomerContractsView(IAppServices service) : base(service)
        {
            // Takes the view model's scan item off this page's toolbar; the other constructor
            // repeats this step.
            this.ToolbarItems.Remove(this.ViewModel.toolbarScanButton);
        }

        public CustomerContractsView(IAppServices service, object data) : base(service, data)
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
            this.Title = "Customer Contracts";
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // Rows come from ViewModel.ItemFunc, one template for every record; uneven rows let
            // each cell take its own height.
            ContractsList = new ListView()
            {
                ItemsSource = ViewModel.Contracts,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(ViewModel.ItemFunc),
                SeparatorColor = Services.Branding.BrandingColors.ListCellSeperatorColor.ToColor(),
                IsGroupingEnabled = false,
                SelectedItem = null,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // Taps are routed to the handler below, which starts the PDF lookup.
            this.ContractsList.ItemSelected += OrdersList_ItemSelected;
        }

        public void OrdersList_ItemSelected(object sender, SelectedItemChangedEventArgs e) 
        {
            // Clearing SelectedItem below raises this event again with null, and this check stops
            // that second call from doing anything.
            if (e.SelectedItem != null)
            {
                // The item is read as a GetCustomerHistory Record, then the selection is cleared
                // so the same contract can be tapped again.
                var item = e.SelectedItem as ZendaDex.Core.AIMSiRestClient.RestResponseModels.GetCustomerHistory.Record;
                ((ListView)sender).SelectedItem = null;
                // afterFinish expects its sender to be the PDF as a base64 string.
                ViewModel.GetDetails(item.Ref, this.afterFinish);
            }
        }
        void afterFinish(object sender, EventArgs e)
        {
            if (sender != null)
            {
                // If decoding gives null, nothing is shown.
                var bytes = ((string)sender).Base64DecodeRaw();
                if (bytes != null)
                {
                    Stream pdfStream = new System.IO.MemoryStream(bytes);
                    if (pdfStream != null)
                    {
                        // Navigation is queued onto the UI thread, because the callback may arrive
                        // on another thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IOC.Services.Navigation.Push<PdfViewModel>(pdfStream);
                        });
                    }

                }
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            // The list alone becomes the page body, wrapped by the base Layout.
            this.Content = Layout(ViewList.AddView(ViewList.Create(), ContractsList, false));
        }
    }
}
