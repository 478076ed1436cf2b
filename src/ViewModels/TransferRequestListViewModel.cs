using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.VIews;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The items of a transfer request and its sending. The list is the request service's own,
    /// so the camera, the serials page and the item page work on it too.
    /// </summary>
    public class TransferRequestListViewModel : InventoryScanViewModel
    {
        #region [ CTOR ]
        public TransferRequestListViewModel(IAppServices services) : base(services)
        {
            if (Services.TransferRequest.InventoryRecords == null)
            {
                Services.TransferRequest.InventoryRecords = new ObservableCollection<InventoryLookupModel>();
            }
            if (Services.TransferRequest.ErrorItems == null)
            {
                Services.TransferRequest.ErrorItems = new ObservableCollection<StoreToStoreTransferErrorItem>();
            }
            InventoryRecords = Services.TransferRequest.InventoryRecords;
            GetTotalItemQuantityCount();
        }
        #endregion

        #region [ Public Props ]
        public string TransferRequestTitle => "Transfer Request";

        private string transferRequestBtn;
        /// <summary>
        /// Caption of the send button, naming both stores.
        /// </summary>
        public string TransferRequestBtn
        {
            get => transferRequestBtn;
            set => OnPropertyChanged(transferRequestBtn = value);
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// A serialized SKU scanned without a serial opens the serials page for it; its serials
        /// come back as rows of their own.
        /// </summary>
        protected override bool OnItemFound(InventoryLookupModel item)
        {
            if (item.InventoryType == "S" && Utils.IsEmpty(item.Serial))
            {
                Services.TransferRequest.SelectedItem = item;
                Services.Navigation.Push<TransferRequestScanSerialsViewModel>(item);
                return false;
            }
            return base.OnItemFound(item);
        }

        /// <summary>
        /// Sends the list as a request for a transfer between the two stores. The reply opens the
        /// error items page, or confirms and closes this page; so this returns false, as the
        /// caller has no page to open itself.
        /// </summary>
        public bool TransferScannedItems()
        {
            var from = ResolveLocation(Services.TransferRequest.SelectedLocationFrom);
            var to = ResolveLocation(Services.TransferRequest.SelectedLocationTo);
            var request = new AIMSiRestClient.RestRequestModels.StoreToStoreTransfer
            {
                FromLocationId = from?.Id ?? 0,
                ToLocationId = to?.Id ?? 0,
                IsRequest = true,
                Items = InventoryRecords.Select(TransferStoreToStoreScannerViewModel.ToTransferItem).ToList()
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

                    var errorItems = Services.TransferRequest.ErrorItems;
                    errorItems.Clear();
                    foreach (var errorItem in response.ErrorItems ?? Enumerable.Empty<StoreToStoreTransferErrorItem>())
                    {
                        errorItems.Add(errorItem);
                    }

                    if (errorItems.Count > 0)
                    {
                        await ContentPage.Navigation.PushAsync(new TransferRequestErrorItemsView());
                    }
                    else
                    {
                        await ContentPage.DisplayAlert("Successful", "Transfer request " + response.RefNumber + " sent.", "OK");
                        InventoryRecords.Clear();
                        LastScannedItem = null;
                        Services.TransferRequest.LastScannedItem = null;
                        GetTotalItemQuantityCount();
                        await ContentPage.Navigation.PopAsync();
                    }
                });
            });
            return false;
        }
        #endregion
    }
}
