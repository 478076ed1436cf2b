/*
 * Turns each scanned code into an inventory lookup and keeps a list of transfer items with one
 * entry per SKU. Setting ScannedItem starts GetScannedItem. Its callback runs on the main thread,
 * adds a new entry or raises the quantity of an existing one, and moves that entry to the top. A
 * null response or result list shows an alert instead.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Models.RestRequestModel.RestRequestModels;
using ZendaDex.Core.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    public class TransferStoreToStoreScannedItemsViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        private ObservableCollection<StoreToStoreTransferItem> _storeToStoreTransferItems;
        public ObservableCollection<StoreToStoreTransferItem> StoreToStoreTransferItems
        {
            get => _storeToStoreTransferItems;
            set => OnPropertyChanged(_storeToStoreTransferItems = value, nameof(StoreToStoreTransferItems));
        }

        private string _scannedItem;
        public string ScannedItem
        {
            get => _scannedItem;
            set
            {
                _scannedItem = value;
                // Every assignment starts a new lookup, even one that repeats the same value, so
                // scanning one code twice counts it twice.
                GetScannedItem(ScannedItem);
            }
        }
        
        public void GetScannedItem(string scannedItem = null)
        {
            // IsLoading stays true until the callback clears it on the main thread.
            IsLoading = true;
            var request = new ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup
            {
                Item = scannedItem
            };

            Services.MobileRestClient.InventoryLookup(request, (queue, response) =>
            {
                // The bound collection and the alert are touched only inside this main-thread
                // block.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if(response != null && response.Results != null)
                    {
                        foreach (var record in response.Results)
                        {
                            var row = new StoreToStoreTransferItem();
                            row.Serial = record.Serial;
                            // Each result counts as one unit. This row is used only when its SKU
                            // is not yet listed, so a repeat scan keeps the first entry's Serial
                            // and SasPk.
                            row.Quantity = 1;
                            row.SasPk = record.SasPk;
                            row.Sku = record.Sku;
                            row.SkuPk = record.SkuPk;
                            // Matching is by Sku only. Example: an entry with Quantity 2 and the
                            // same Sku becomes 3 and moves to index 0.
                            if (_storeToStoreTransferItems != null && _storeToStoreTransferItems.Any(item => item.Sku.Equals(record.Sku)))
                            {
                                var sku = _storeToStoreTransferItems.FirstOrDefault(item => item.Sku.Equals(record.Sku));
                                sku.Quantity += 1;
                                // Remove and Add raise collection-change events for the updated
                                // entry and leave it last. MoveItemOnTop then shifts it to index
                                // 0.
                                _storeToStoreTransferItems.Remove(sku);
                                _storeToStoreTransferItems.Add(sku);
                                MoveItemOnTop(sku);
                            }
                            else
                            {
                                // The null check above does not guard this branch, so a
                                // collection is created here when none is assigned.
                                if (_storeToStoreTransferItems == null)
                                    StoreToStoreTransferItems = new ObservableCollection<StoreToStoreTransferItem>();
                                _storeToStoreTransferItems.Add(row);
                                MoveItemOnTop(row);
                            }
                                
                        }
                    } else
                    {
                        // Reached only when the response or its Results is null. An empty Results
                        // list adds nothing and shows no alert.
                        await ContentPage.DisplayAlert("Alert", "Scanned item not found.", "OK");
                    }

                });
            });
        }

        /// <summary>
        /// Expects the item to be in the collection already, found through IndexOf. The newest
        /// scanned entry ends up first.
        /// </summary>
        public void MoveItemOnTop(StoreToStoreTransferItem item)
        {
            var itemIndex = StoreToStoreTransferItems.IndexOf(item);
            StoreToStoreTransferItems.Move(itemIndex, 0);
        }

        public TransferStoreToStoreScannedItemsViewModel(IAppServices services) : base(services)
        {
        }

        public TransferStoreToStoreScannedItemsViewModel()
        {
        }
    }
}
