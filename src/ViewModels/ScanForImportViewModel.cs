using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ScanItem = ZendaDex.Core.AIMSiRestClient.RestRequestModels.ScanItem;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Items scanned for import into the store's stock, and their import as one described batch.
    /// The list is the import service's own, so the camera, the item page and the serials page
    /// work on it too.
    /// </summary>
    public class ScanForImportViewModel : InventoryScanViewModel
    {
        #region [ CTOR ]
        public ScanForImportViewModel(IAppServices services) : base(services)
        {
            InventoryRecords = Services.ScanForImport.InventoryRecords;
            GetTotalItemQuantityCount();
        }
        #endregion

        #region [ Public Props ]
        private bool receiveInventoryMode;
        /// <summary>
        /// Receive Inventory Mode imports quantities only; serialized items are refused.
        /// </summary>
        public bool ReceiveInventoryMode
        {
            get => receiveInventoryMode;
            set => OnPropertyChanged(receiveInventoryMode = value);
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// A serialized SKU scanned without a serial opens the serials page for it, outside
        /// Receive Inventory Mode; its serials come back as rows of their own.
        /// </summary>
        protected override bool OnItemFound(InventoryLookupModel item)
        {
            if (!ReceiveInventoryMode && item.InventoryType == "S" && Utils.IsEmpty(item.Serial))
            {
                Services.Navigation.Push<ScanForImportScanSerialsViewModel>(item);
                return false;
            }
            return base.OnItemFound(item);
        }

        /// <summary>
        /// Imports the list under the given description. Items the server refuses are shown on
        /// the error items page; the rest are in stock, so the list is emptied either way.
        /// </summary>
        public void ImportScannedItems(string description)
        {
            var request = new AIMSiRestClient.RestRequestModels.ScanForImport
            {
                Description = description,
                ReceiveInventoryMode = ReceiveInventoryMode,
                Items = InventoryRecords.Select(ToScanItem<ScanItem>).ToList()
            };

            IsVisible = true;
            Services.MobileRestClient.ScanForImport(request, (queue, response) =>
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
                    Services.ScanForImport.LastScannedItem = null;
                    GetTotalItemQuantityCount();

                    var errorItems = Services.ScanForImport.ErrorItems;
                    errorItems.Clear();
                    foreach (var errorItem in response.ErrorItems ?? Enumerable.Empty<ScanForImportErrorItem>())
                    {
                        errorItems.Add(errorItem);
                    }

                    if (errorItems.Count > 0)
                    {
                        Services.Navigation.Push<ScanForImportErrorItemsViewModel>();
                    }
                    else
                    {
                        await ContentPage.DisplayAlert("Successful", "Scanned item/s imported successfully.", "OK");
                    }
                });
            });
        }
        #endregion
    }
}
