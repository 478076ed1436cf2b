using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The items of a transfer out of the store and their sending, for the scanner pages. The
    /// list is the transfer-out service's own; the location, reason, vendor and RMA come from
    /// the first page through that service too.
    /// </summary>
    public class TransferInventoryOutScannerViewModel : InventoryScanViewModel
    {
        #region [ CTOR ]
        public TransferInventoryOutScannerViewModel(IAppServices services) : base(services)
        {
            InventoryRecords = Services.TransferInventoryOut.InventoryRecords;
            GetTotalItemQuantityCount();
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Sends the list out of the store. Refused items are shown on the error items page;
        /// otherwise the transfer's number is confirmed and the page closes.
        /// </summary>
        public void TransferScannedItem()
        {
            var transferOut = Services.TransferInventoryOut;
            transferOut.Items = InventoryRecords.Select(ToScanItem<ScanTransferOutItem>).ToList();
            var request = new AIMSiRestClient.RestRequestModels.TransferInventoryOut
            {
                LocationId = transferOut.LocationPk,
                ReasonCategory = transferOut.ReasonCategory,
                VendorNumber = transferOut.VendorNumber,
                CustomerAcct = transferOut.CustomerAcct,
                RMA = transferOut.RMA,
                Items = transferOut.Items
            };

            IsVisible = true;
            Services.MobileRestClient.TransferInventoryOut(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsVisible = false;
                    if (response == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "API response is null.", "OK");
                        return;
                    }
                    if (!Utils.IsEmpty(response.Status?.ErrorMessage))
                    {
                        await ContentPage.DisplayAlert("Alert", response.Status.ErrorMessage, "OK");
                        return;
                    }

                    InventoryRecords.Clear();
                    LastScannedItem = null;
                    transferOut.LastScannedItem = null;
                    GetTotalItemQuantityCount();

                    transferOut.ErrorItems.Clear();
                    foreach (var errorItem in response.ErrorItems ?? Enumerable.Empty<ScanErrorItem>())
                    {
                        transferOut.ErrorItems.Add(errorItem);
                    }

                    if (transferOut.ErrorItems.Count > 0)
                    {
                        Services.Navigation.Push<TransferInventoryOutErrorItemsViewModel>();
                    }
                    else
                    {
                        await ContentPage.DisplayAlert("Successful", "Transfer " + response.RefNumber + " sent out.", "OK");
                        await ContentPage.Navigation.PopAsync();
                    }
                });
            });
        }
        #endregion
    }
}
