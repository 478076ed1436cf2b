/*
 * Shows the transfer requests for a chosen source location and lets the user open one in the
 * store-to-store transfer page. Changing the location picker reloads the list, and selecting a row
 * loads that transfer's details. The Transfer Request button copies the selection into two shared
 * services and sets PreviousPage, which OnAppearing later uses to reload the list and clear the
 * old details.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Syncfusion.XForms.ComboBox;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using ZendaDex.Core.Models;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.AIMSiRestClient;
using Transfer = ZendaDex.Core.AIMSiRestClient.RestResponseModels.Transfer;
using TransferDetails = ZendaDex.Core.AIMSiRestClient.RestResponseModels.TransferDetails;

namespace ZendaDex.Core.Views
{
    /// <summary>
    /// Non-generic base that fixes the view model type for the partial page class below.
    /// </summary>
    public class ViewTransferRequestViewBase : BaseContentPage<ViewTransferRequestViewModel>
    {
        public ViewTransferRequestViewBase() : base(null)
        {
        }

        public ViewTransferRequestViewBase(IAppServices service) : base(service, null)
        {
        }


    }

    public partial class ViewTransferRequestView : ViewTransferRequestViewBase
    {
        private LocationInfo selectedLocationFrom;
        private Transfer selectedTransfer = new Transfer();

        public ViewTransferRequestView()
        {
            InitializeComponent();
        }

        public ViewTransferRequestView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // ViewModel.SelectedLocationFrom must be set before the page appears, since its Desc
            // is read without a null check.
            selectedLocationFrom = ViewModel.SelectedLocationFrom;
            locationFromPicker.Text = ViewModel.SelectedLocationFrom.Desc;
            // PreviousPage is set in TransferRequest_Clicked, so on returning from the transfer
            // page the list is refetched and the old details, line items and selection are
            // cleared.
            if (Services.TransferStoreToStore.PreviousPage != null)
            {
                ViewModel.GetTransferRequests();
                ViewModel.TransferDetails = new TransferDetails();
                ViewModel.TransferLineItems = new List<TransferLineItem>();
                ViewModel.SelectedTransfer = null;
            }
        }

        private void selected_transferRequest(object sender, SelectedItemChangedEventArgs e)
        {
            // The selected item must be a Transfer; it becomes the selection
            // TransferRequest_Clicked checks, and its details are then fetched.
            ViewModel.SelectedTransfer = (Transfer)e.SelectedItem;
            ViewModel.GetTransferDetails((Transfer)e.SelectedItem);
        }

        private void locFromPicker_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            // A negative index means the picker has no selection, so it falls back to the first
            // location; this needs at least one item, otherwise SelectedItem is null and reading
            // Desc fails.
            if (locationFromPicker.SelectedIndex < 0)
            {
                this.locationFromPicker.SelectedIndex = 0;
                this.selectedLocationFrom = (LocationInfo)this.locationFromPicker.SelectedItem;
            }
            else
            {
                this.selectedLocationFrom = (LocationInfo)e.Value;
            }

            this.locationFromPicker.Text = this.selectedLocationFrom.Desc;

            // Every change of source location reloads the request list, for that location.
            this.ViewModel.SelectedLocationFrom = this.selectedLocationFrom;
            this.ViewModel.GetTransferRequests();
        }
        async void TransferRequest_Clicked(System.Object sender, System.EventArgs e)
        {
            if (ViewModel.SelectedTransfer == null)
            {
                await DisplayAlert("Alert!", "Please select a transfer request.", "OK");
                return;
            }
            else
            {
                Services.TransferStoreToStore.PreviousPage = "View Transfer Request";
                Services.TransferStoreToStore.SelectedTransfer = ViewModel.SelectedTransfer;
                Services.ViewTransferRequest.SelectedTransfer = ViewModel.SelectedTransfer;
                Services.Navigation.Push<TransferStoreToStoreViewModel>();
            }
        }
    }
}
