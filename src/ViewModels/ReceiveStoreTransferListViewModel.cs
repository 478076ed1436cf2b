/*
 * Drives the screen for receiving a store-to-store transfer: it loads the transfer's expected
 * lines, counts scanned items against them, and sends the counted quantities back to the server.
 * GetTransferDetails fills LineItems and copies the transfer into the shared
 * Services.ReceiveStoreTransfer state. Each later scan goes through GetScannedItem, which raises
 * QtyIn on a matching line or adds an overshipment line through AddOvershipmentItem.
 * ReceiveTransfer then builds the request from LineItems, using the reference number stored when
 * the details were loaded. Every server callback is moved onto the UI thread before it touches
 * bound collections or shows alerts.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Transfer = ZendaDex.Core.Models.Transfer;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Models.RestRequestModel.RestRequestModels;
using ZendaDex.Core.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using TinyIoC;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Bound view model whose collections and flags feed the receive screen; most state is also
    /// mirrored into Services.ReceiveStoreTransfer so other screens read the same instances.
    /// </summary>
    public class ReceiveStoreTransferListViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Parameterless construction leaves LastScannedItem null, unlike the services overload, so
        /// bindings on it must tolerate null here.
        /// </summary>
        public ReceiveStoreTransferListViewModel()
        {
            TransferDetails = new AIMSiRestClient.RestResponseModels.TransferDetails();
            LineItems = new ObservableCollection<TransferLineItem>();
            UpdatedLineItems = new ObservableCollection<TransferLineItemWithColor>();
            ErrorItems = new ObservableCollection<StoreToStoreTransferErrorItem>();
            Inventory = new ObservableCollection<InventoryLookupObj>();
            StoreToStoreTransferItems = new List<StoreToStoreTransferItem>();
            // Color starts at "Black"; scans later switch it to "Green" for an expected line and
            // "Red" for an overshipment line.
            Color = "Black";
            IsVisible = false;
        }

        /// <summary>
        /// Services handed to the base class supply the REST client, navigation and the shared
        /// receive-transfer state used throughout.
        /// </summary>
        public ReceiveStoreTransferListViewModel(IAppServices services) : base(services)
        {
            LastScannedItem = new TransferLineItem();
            TransferDetails = new AIMSiRestClient.RestResponseModels.TransferDetails();
            LineItems = new ObservableCollection<TransferLineItem>();
            UpdatedLineItems = new ObservableCollection<TransferLineItemWithColor>();
            ErrorItems = new ObservableCollection<StoreToStoreTransferErrorItem>();
            Inventory = new ObservableCollection<InventoryLookupObj>();
            StoreToStoreTransferItems = new List<StoreToStoreTransferItem>();
            Color = "Black";
            IsVisible = false;
        }

        /// <summary>
        /// Set true while a lookup or server response is being handled and false once it is done.
        /// </summary>
        private bool _IsVisible;

        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                OnPropertyChanged(ref _IsVisible, value, nameof(IsVisible));
            }
        }

        private AIMSiRestClient.RestResponseModels.TransferDetails transferDetails;
        public AIMSiRestClient.RestResponseModels.TransferDetails TransferDetails
        {
            get { return transferDetails; }
            set
            {
                OnPropertyChanged(ref transferDetails, value, nameof(TransferDetails));
            }
        }

        private ObservableCollection<TransferLineItem> lineItems;
        public ObservableCollection<TransferLineItem> LineItems
        {
            get { return lineItems; }
            set
            {
                OnPropertyChanged(ref lineItems, value, nameof(LineItems));
            }
        }

        private ObservableCollection<TransferLineItemWithColor> updatedLineItems;
        public ObservableCollection<TransferLineItemWithColor> UpdatedLineItems
        {
            get { return updatedLineItems; }
            set
            {
                OnPropertyChanged(ref updatedLineItems, value, nameof(UpdatedLineItems));
            }
        }

        private ObservableCollection<InventoryLookupObj> inventory;
        public ObservableCollection<InventoryLookupObj> Inventory
        {
            get
            {
                return inventory;
            }
            set
            {
                OnPropertyChanged(ref inventory, value, nameof(Inventory));
            }
        }

        private TransferLineItem lastScannedItem;

        public TransferLineItem LastScannedItem
        {
            get { return lastScannedItem; }
            set
            {
                OnPropertyChanged(ref lastScannedItem, value, nameof(LastScannedItem));
            }
        }

        private ObservableCollection<StoreToStoreTransferErrorItem> errorItems;

        public ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems
        {
            get
            {
                return errorItems;
            }
            set
            {
                OnPropertyChanged(ref errorItems, value, nameof(ErrorItems));
            }
        }

        /// <summary>
        /// Reused buffer for the receive request; FetchInventoryRecordAsync clears and refills it
        /// on every call.
        /// </summary>
        public List<StoreToStoreTransferItem> storeToStoreTransferItems;

        private List<StoreToStoreTransferItem> StoreToStoreTransferItems
        {
            get
            {
                return storeToStoreTransferItems;
            }
            set
            {
                OnPropertyChanged(ref storeToStoreTransferItems, value, nameof(StoreToStoreTransferItems));
            }
        }

        private string color;

        public string Color
        {
            get
            {
                return color;
            }
            set
            {
                OnPropertyChanged(ref color, value, nameof(Color));
            }
        }

        /// <summary>
        /// Requests the lines of one transfer and appends them to LineItems; nothing is cleared
        /// first, so lines already present stay.
        /// </summary>
        public void GetTransferDetails(Transfer transferRef)
        {
            IsVisible = true;
            var refNumber = transferRef.RefNumber;
            // Stored before the request is sent so that FetchInventoryRecordAsync can later post
            // the receipt under this reference number.
            Services.ReceiveStoreTransfer.TransferReferenceNumber = transferRef.RefNumber;
            AIMSiRestClient.RestRequestModels.TransferDetails transferDetailsModel = new AIMSiRestClient.RestRequestModels.TransferDetails { RefNumber = refNumber };

            // The REST client calls back from outside the UI thread, hence the marshal to the main
            // thread before collections change.
            Services.MobileRestClient.TransferDetails(transferDetailsModel, (RestQueueRequest queue, AIMSiRestClient.RestResponseModels.TransferDetails response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                   {
                       if (response != null && response.LineItems.Count > 0)
                       {
                           // Copies into the existing TransferDetails object rather than replacing
                           // it, so the instance bound to the view stays the same.
                           transferDetails.TransferInfo = response.TransferInfo;
                           transferDetails.LineItems = response.LineItems;

                           foreach (var item in response.LineItems)
                               LineItems.Add(item);

                           Services.ReceiveStoreTransfer.TransferDetails = transferDetails;
                           // Shares the same collection instance with the service, so later edits
                           // to LineItems are visible through it without copying again.
                           Services.ReceiveStoreTransfer.LineItems = LineItems;
                       }
                       else
                       {
                           await ContentPage.DisplayAlert("Invalid Transfer", "No transfers details.", "OK");
                           IsVisible = false;
                       }
                   });
            });
            IsVisible = false;
        }

        /// <summary>
        /// Looks up a scanned code and records it against the transfer, branching on the returned
        /// inventory type ("A" compared by Sku, "S" compared by Serial).
        /// </summary>
        public void GetScannedItem(string scannedItem = null)
        {
            InventoryLookupUtils.GetInventoryLookup(scannedItem, null, ContentPage, (InventoryLookupModel inventoryLookupModel) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsVisible = true;

                    // A null lookup result ends the scan with nothing changed.
                    if (inventoryLookupModel == null)
                    {
                        IsVisible = false;
                        return;
                    }

                    if (inventoryLookupModel != null)
                    {
                        if (inventoryLookupModel.InventoryType == "A")
                        {
                            // Matching ignores case by upper-casing both sides, so "ab12" and
                            // "AB12" count as the same line.
                            if (LineItems.Any(item => item.Sku.ToUpper() == inventoryLookupModel.Sku.ToUpper()))
                            {
                                var lineItem = LineItems.FirstOrDefault(item => item.Sku.ToUpper() == inventoryLookupModel.Sku.ToUpper());
                                // Example: QtyIn 2 and QtyOut 3 on a non-overshipment line becomes
                                // QtyIn 3; at QtyIn 3 the line is full and the user is asked about
                                // adding extra.
                                if (lineItem.QtyIn < lineItem.QtyOut && !lineItem.OverShipment)
                                {
                                    var qtyIn = (lineItem.QtyIn += 1);
                                    // Removing and re-adding raises collection-change events so
                                    // bound lists redraw the row; MoveItemOnTop then lifts it from
                                    // the end to index 0.
                                    LineItems.Remove(lineItem);
                                    LineItems.Add(lineItem);
                                    Color = "Green";
                                    LastScannedItem = lineItem;
                                    MoveItemOnTop(lineItem);
                                }
                                else
                                {
                                    var IsConfirmed = await ContentPage.DisplayAlert("Alert", "Item not on this store to store transfer. Do you wish to add it?", "Yes", "No");
                                    if (!IsConfirmed)
                                        return;
                                    // An earlier overshipment line for the same code is
                                    // incremented instead of adding a second one; otherwise a new
                                    // overshipment line is fetched.
                                    var lineItem2 = LineItems.FirstOrDefault(item => item.Sku.ToLower().Equals(scannedItem.ToLower()) && item.OverShipment);
                                    if (lineItem2 != null)
                                    {
                                        var qtyIn2 = (lineItem2.QtyIn += 1);
                                        LineItems.Remove(lineItem2);
                                        LineItems.Add(lineItem2);
                                        Color = "Red";
                                        LastScannedItem = lineItem2;
                                        MoveItemOnTop(lineItem2);
                                    }
                                    else
                                        AddOvershipmentItem(scannedItem);
                                }
                            }
                            else if (await ContentPage.DisplayAlert("Alert", "Item not on this store to store transfer. Do you wish to add it?", "Yes", "No"))
                                AddOvershipmentItem(scannedItem);
                        }
                        else if (inventoryLookupModel.InventoryType == "S")
                        {
                            if (LineItems.Any(item => item.Sku.ToUpper() == inventoryLookupModel.Serial.ToUpper()))
                            {
                                var lineItem = LineItems.FirstOrDefault(item => item.Sku.ToUpper() == inventoryLookupModel.Serial.ToUpper());
                                // A serial line counts at most up to QtyOut; a further scan of the
                                // same serial is rejected.
                                if (lineItem.QtyIn < lineItem.QtyOut)
                                {
                                    var qtyIn = (lineItem.QtyIn += 1);
                                    LineItems.Remove(lineItem);
                                    LineItems.Add(lineItem);
                                    Color = "Green";
                                    LastScannedItem = lineItem;
                                    MoveItemOnTop(lineItem);
                                }
                                else
                                {
                                    await ContentPage.DisplayAlert("Alert!", "Serial already scanned.", "Ok");
                                    return;
                                }
                            }
                            else
                                AddOvershipmentItem(scannedItem);
                        }
                        // Reached only when no branch returned early, so declined prompts and
                        // duplicate serials skip this sync and leave IsVisible unchanged.
                        Services.ReceiveStoreTransfer.LineItems = LineItems;
                        Services.ReceiveStoreTransfer.Inventory = Inventory;
                        IsVisible = false;
                    }
                });
            });
        }

        /// <summary>
        /// Callers invoke this only after the item is in LineItems, so IndexOf finds it; the item
        /// then shows first in the list.
        /// </summary>
        public void MoveItemOnTop(TransferLineItem item)
        {
            var selectedItemIndex = LineItems.IndexOf(item);
            LineItems.Move(selectedItemIndex, 0);
            IsVisible = false;
        }

        /// <summary>
        /// Looks the code up again on the server and appends one overshipment line per result, each
        /// with QtyIn 1 and QtyOut 0.
        /// </summary>
        public void AddOvershipmentItem(string newItem)
        {
            AIMSiRestClient.RestRequestModels.InventoryLookup inventoryLookupModel = new AIMSiRestClient.RestRequestModels.InventoryLookup
            {
                Item = newItem
            };

            Services.MobileRestClient.InventoryLookup(inventoryLookupModel,
             (RestQueueRequest queue, AIMSiRestClient.RestResponseModels.InventoryLookup response) =>
             {
                 Device.BeginInvokeOnMainThread(async () =>
                 {
                     // An empty or missing result list adds nothing and tells the user the item is
                     // not in inventory.
                     if (response != null && response.Results != null && response.Results.Count > 0)
                     {
                         foreach (InventoryLookupObj results in response.Results)
                         {
                             // A new TransferLineItem is created for each result returned by the
                             // lookup.
                             TransferLineItem transferLineItem = new TransferLineItem();
                             transferLineItem.QtyIn = 1;
                             transferLineItem.QtyOut = 0;
                             transferLineItem.SasPk = results.SasPk;
                             transferLineItem.SkuPk = results.SkuPk;
                             transferLineItem.OverShipment = true;
                             // New lines are marked as overshipment, which
                             // FetchInventoryRecordAsync forwards as OvershipItem and
                             // GetScannedItem uses to find them on the next scan of the same code.
                             transferLineItem.IsADBook = true;
                             transferLineItem.Notes = "";
                             transferLineItem.Sku = results.Sku;
                             transferLineItem.Desc = results.Description;
                             LineItems.Add(transferLineItem);
                             LastScannedItem = transferLineItem;
                            // Moved to the top per result, so with several results the last one
                            // ends first in the list.
                            MoveItemOnTop(transferLineItem);
                         }
                     }
                     else
                     {
                         await ContentPage.DisplayAlert("Not Found", "The scanned item is not in the inventory.", "OK");
                     }
                 });
             });
            // Set as soon as the lookup is queued, before the response is known, so it turns red
            // even when nothing is found.
            Color = "Red";
        }

        /// <summary>
        /// Takes the collection held by the shared service, so changes made there show here; a null
        /// shared list keeps the current one.
        /// </summary>
        public void RefreshList()
        {
            if (Services.ReceiveStoreTransfer.LineItems != null)
            {
                this.LineItems = Services.ReceiveStoreTransfer.LineItems;
            }
        }

        /// <summary>
        /// Builds one request line per LineItems entry and posts the whole receipt in a single
        /// call.
        /// </summary>
        public void FetchInventoryRecordAsync()
        {
            StoreToStoreTransferItems.Clear();
            foreach (TransferLineItem item in LineItems)
            {
                StoreToStoreTransferItem storeToStoreTransferItem = new StoreToStoreTransferItem();
                // A line with SasPk is sent with its code as Serial, any other with its code as
                // Sku; both keys are passed as they stand.
                if (!item.SasPk.HasValue)
                    storeToStoreTransferItem.Sku = item.Sku;
                if (item.SasPk.HasValue)
                    storeToStoreTransferItem.Serial = item.Sku;
                storeToStoreTransferItem.SasPk = item.SasPk;
                storeToStoreTransferItem.SkuPk = item.SkuPk;
                // QtyIn is the counted quantity; QtyOut is not sent.
                storeToStoreTransferItem.Quantity =  (int)(item.QtyIn);
                storeToStoreTransferItem.OvershipItem = item.OverShipment;
                StoreToStoreTransferItems.Add(storeToStoreTransferItem);
            }
            string refNumber = Services.ReceiveStoreTransfer.TransferReferenceNumber;
            AIMSiRestClient.RestRequestModels.ReceiveStoreToStoreTransfer receiveStoreToStoreTransferModel = new AIMSiRestClient.RestRequestModels.ReceiveStoreToStoreTransfer
            {
                RefNumber = refNumber,
                Items = StoreToStoreTransferItems
            };
            Services.MobileRestClient.ReceiveStoreToStoreTransfer(receiveStoreToStoreTransferModel, (RestQueueRequest queue, AIMSiRestClient.RestResponseModels.ReceiveStoreToStoreTransfer response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response != null && response?.Status != null)
                    {
                        // A status error message wins over everything else and leaves the list and
                        // screen as they are.
                        if (!Utils.IsEmpty(response.Status.ErrorMessage))
                        {
                            await ContentPage.DisplayAlert("Alert", response.Status.ErrorMessage, "OK");
                        }
                        else
                        {
                            // Per-item errors are copied into ErrorItems, shared through the
                            // service and shown on the error-items screen instead of finishing.
                            if (response.ErrorItems.Count > 0)
                            {
                                ErrorItems.Clear();
                                foreach (StoreToStoreTransferErrorItem storeToStoreTransferErrorItem in response.ErrorItems)
                                    ErrorItems.Add(storeToStoreTransferErrorItem);
                                Services.ReceiveStoreTransfer.ErrorItems = ErrorItems;
                                Services.Navigation.Push<ReceiveStoreTransferErrorItemsViewModel>(null);
                            }
                            else
                            {
                                // Only a clean response clears the scanned lines and leaves this
                                // screen.
                                await ContentPage.DisplayAlert("Successful", "Scanned item/s received successfully.", "OK");
                                LineItems.Clear();
                                Services.Navigation.Pop();
                            }
                        }
                    }
                    else
                    {
                        await ContentPage.DisplayAlert("Alert", "API response is null.", "OK");
                    }
                });
            });
        }

        /// <summary>
        /// Pairs each line with Inventory records of exactly the same Sku (case-sensitive) and
        /// returns one entry per match; lines without a matching record are left out.
        /// </summary>
        public List<StoreToStoreTransferItem> FetchStoreToStoreTransferItems()
        {
            List<StoreToStoreTransferItem> storeToStoreTransferItems = new List<StoreToStoreTransferItem>();
            foreach (TransferLineItem item in LineItems)
            {
                StoreToStoreTransferItem storeToStoreTransferItem = new StoreToStoreTransferItem();
                foreach (InventoryLookupObj inventoryLookupObj in Inventory)
                {
                    if (inventoryLookupObj.Sku.Equals(item.Sku))
                    {
                        storeToStoreTransferItem.Sku = item.Sku;
                        storeToStoreTransferItem.Serial = inventoryLookupObj.Serial;
                        storeToStoreTransferItem.SasPk = inventoryLookupObj.SasPk;
                        storeToStoreTransferItem.SkuPk = inventoryLookupObj.SkuPk;
                        storeToStoreTransferItem.Quantity = (int)(item.QtyIn);
                        storeToStoreTransferItem.OvershipItem = item.OverShipment;
                        // The same object is added once per matching record, with Serial and keys
                        // taken from that record.
                        storeToStoreTransferItems.Add(storeToStoreTransferItem);
                    }
                }
            }
            return storeToStoreTransferItems;
        }

        /// <summary>
        /// Receiving is the same as posting the current lines through FetchInventoryRecordAsync.
        /// </summary>
        public void ReceiveTransfer()
        {
            FetchInventoryRecordAsync();
        }

        public string GetBarcode(TransferLineItem item)
        {
            return "";
        }
        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }
    }
}
