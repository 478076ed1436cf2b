using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;
using StoreToStoreTransferItem = ZendaDex.Core.Models.RestRequestModel.RestRequestModels.StoreToStoreTransferItem;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The items of a store-to-store transfer and their sending, for the scanner page and the
    /// list page. The list is the transfer service's own, so the camera and the item page work
    /// on it too.
    /// </summary>
    public class TransferStoreToStoreScannerViewModel : InventoryScanViewModel
    {
        #region [ CTOR ]
        public TransferStoreToStoreScannerViewModel(IAppServices services) : base(services)
        {
            InventoryRecords = Services.TransferStoreToStore.InventoryRecords;
            GetTotalItemQuantityCount();
        }
        #endregion

        #region [ Public Props ]
        private string transferRequestBtn;
        /// <summary>
        /// Caption of the send button, naming both stores.
        /// </summary>
        public string TransferRequestBtn
        {
            get => transferRequestBtn;
            set => OnPropertyChanged(transferRequestBtn = value);
        }

        /// <summary>
        /// The transfer request these items fulfil, when the transfer was started from one.
        /// </summary>
        public string RequestRefNumber { get; set; }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Fills the list with the lines of the transfer request chosen on the View Transfer
        /// Request page. A line with a serial key carries the serial in its Sku. The request is
        /// then marked as taken up, so the transfer pages do not load it again and a later plain
        /// transfer starts empty, while the request list, on its return, still sees where it
        /// came back from.
        /// </summary>
        public void ProcessViewTransferRequest()
        {
            var transfer = Services.TransferStoreToStore.SelectedTransfer;
            RequestRefNumber = transfer?.RefNumber;

            InventoryRecords.Clear();
            foreach (var line in Services.ViewTransferRequest.SelectedTransferLineItems ?? Enumerable.Empty<TransferLineItem>())
            {
                InventoryRecords.Add(new InventoryLookupModel
                {
                    Sku = line.SasPk.HasValue ? null : line.Sku,
                    Serial = line.SasPk.HasValue ? line.Sku : null,
                    Description = line.Desc,
                    SkuPk = line.SkuPk ?? 0,
                    SasPk = line.SasPk,
                    InventoryType = line.SasPk.HasValue ? "S" : "A",
                    ScanQuantity = (int)line.QtyOut,
                    IsADBook = line.IsADBook
                });
            }
            GetTotalItemQuantityCount();

            TransferRequestBtn = "Transfer " + Services.TransferStoreToStore.LocationFrom?.Desc + " to " + Services.TransferStoreToStore.LocationTo?.Desc;
            Services.TransferStoreToStore.PreviousPage = "Transfer Store to Store";
        }

        /// <summary>
        /// Sends the list as a transfer between the two stores. The reply opens the error items
        /// page, or confirms and closes this page; so this returns false, as the caller has no page
        /// to open itself.
        /// </summary>
        public bool TransferScannedItems()
        {
            // A transfer that fills a request goes between the request's stores, whatever the
            // pickers of the first page set since.
            var filled = RequestRefNumber != null ? Services.TransferStoreToStore.SelectedTransfer : null;
            var from = ResolveLocation(filled?.From ?? Services.TransferStoreToStore.LocationFrom);
            var to = ResolveLocation(filled?.To ?? Services.TransferStoreToStore.LocationTo);
            var request = new AIMSiRestClient.RestRequestModels.StoreToStoreTransfer
            {
                FromLocationId = from?.Id ?? 0,
                ToLocationId = to?.Id ?? 0,
                IsRequest = false,
                RequestRefNumber = RequestRefNumber,
                Items = InventoryRecords.Select(ToTransferItem).ToList()
            };

            IsVisible = true;
            Services.MobileRestClient.StoreToStoreTransfer(request, (queue, response) =>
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

                    RequestRefNumber = null;
                    var errorItems = Services.TransferStoreToStore.ErrorItems;
                    errorItems.Clear();
                    foreach (var errorItem in response.ErrorItems ?? Enumerable.Empty<AIMSiRestClient.RestResponseModels.StoreToStoreTransferErrorItem>())
                    {
                        errorItems.Add(errorItem);
                    }

                    if (errorItems.Count > 0)
                    {
                        await ContentPage.Navigation.PushAsync(new TransferStoreToStoreErrorItemsView());
                    }
                    else
                    {
                        await ContentPage.DisplayAlert("Successful", "Transfer " + response.RefNumber + " sent.", "OK");
                        InventoryRecords.Clear();
                        LastScannedItem = null;
                        Services.TransferStoreToStore.LastScannedItem = null;
                        GetTotalItemQuantityCount();
                        await ContentPage.Navigation.PopAsync();
                    }
                });
            });
            return false;
        }

        /// <summary>
        /// One transfer line of a scanned record.
        /// </summary>
        public static StoreToStoreTransferItem ToTransferItem(InventoryLookupModel record)
        {
            return new StoreToStoreTransferItem
            {
                Sku = record.Sku,
                SkuPk = record.SkuPk,
                Serial = record.Serial,
                SasPk = record.SasPk,
                Quantity = record.ScanQuantity
            };
        }
        #endregion
    }
}
