/*
 * Drives a screen for receiving a store-to-store transfer by scanning items. GetTransferDetails
 * loads a transfer's expected lines into LineItems by its reference number. GetScannedItem matches
 * each scan against those lines and either counts it in or adds an overshipment line through
 * AddOvershipmentItem, then moves the touched line to the top. ReceiveTransfer sends the counted
 * lines back under the same reference number and then either shows the returned error items or
 * clears the list and navigates back. Line items, error items and the reference number are shared
 * with other view models through Services.ReceiveStoreTransfer, and each service callback here
 * switches to the main thread before touching this state.
 */
using System;
using System.Collections.Generic;

using System.Threading.Tasks;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using Transfer = ZendaDex.Core.Models.Transfer;
using TransferDetails = ZendaDex.Core.AIMSiRestClient.RestResponseModels.TransferDetails;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using System.ComponentModel;
using System.Collections.ObjectModel;
using ZendaDex.Core.Models.RestRequestModel.RestRequestModels;
using System.Linq;
using Xamarin.Forms;

namespace ZendaDex.Core.ViewModels
{
	public class ReceiveStoreTransferScannerViewModel : BaseViewModel, IBaseViewModel
	{
        /// <summary>
        /// Set to true when a load or scan starts and reset to false when it finishes or is turned
        /// away.
        /// </summary>
        bool _IsVisible;
        /// <summary>
        /// The instance that GetTransferDetails fills from the response and hands to
        /// Services.ReceiveStoreTransfer.
        /// </summary>
        TransferDetails transferDetails;
        ObservableCollection<TransferLineItem> lineItems;
        ObservableCollection<TransferLineItemWithColor> updatedLineItems;
        ObservableCollection<InventoryLookupObj> inventory;
        ObservableCollection<StoreToStoreTransferErrorItem> errorItems;
        /// <summary>
        /// Rebuilt from scratch by each FetchInventoryRecordAsync call and sent as the request's
        /// item list.
        /// </summary>
        public List<StoreToStoreTransferItem> storeToStoreTransferItems;

        /// <summary>
        /// Holds a colour name: "Black" at start, "Green" after a scan counted against an expected
        /// line, and "Red" after an overshipment scan or add.
        /// </summary>
        string color;

        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                OnPropertyChanged(ref _IsVisible, value);
            }
        }
        public TransferDetails TransferDetails
        {
            get
            {
                return transferDetails;
            }
            set
            {
                OnPropertyChanged(ref transferDetails, value);
            }
        }
        public ObservableCollection<TransferLineItem> LineItems
		{
			get
			{
				return lineItems;
			}
			set
			{
				OnPropertyChanged(ref lineItems, value);
			}
		}

        public ObservableCollection<TransferLineItemWithColor> UpdatedLineItems
        {
            get
            {
                return updatedLineItems;
            }
            set
            {
                OnPropertyChanged(ref updatedLineItems, value);
            }
        }
        public ObservableCollection<InventoryLookupObj> Inventory
        {
            get
            {
                return inventory;
            }
            set
            {
                OnPropertyChanged(ref inventory, value);
            }
        }

        public ObservableCollection<StoreToStoreTransferErrorItem> ErrorItems
        {
            get
            {
                return errorItems;
            }
            set
            {
                OnPropertyChanged(ref errorItems, value);
            }
        }

        List<StoreToStoreTransferItem> StoreToStoreTransferItems
        {
            get
            {
                return storeToStoreTransferItems;
            }
            set
            {
                OnPropertyChanged(ref storeToStoreTransferItems, value);
            }
        }

        public string Color
        {
            get
            {
                return color;
            }
            set
            {
                OnPropertyChanged(ref color, value);
            }
        }
        /// <summary>
        /// Every collection starts empty rather than null, so Any, Add and IndexOf in the scan
        /// methods work before any transfer has loaded.
        /// </summary>
        public ReceiveStoreTransferScannerViewModel(IAppServices services) : base(services)
		{
            TransferDetails = new TransferDetails();
            LineItems = new ObservableCollection<TransferLineItem>();
            UpdatedLineItems = new ObservableCollection<TransferLineItemWithColor>();
            ErrorItems = new ObservableCollection<StoreToStoreTransferErrorItem>();
            Inventory = new ObservableCollection<InventoryLookupObj>();
            StoreToStoreTransferItems = new List<StoreToStoreTransferItem>();
            Color = "Black";
            IsVisible = false;
        }

        /// <summary>
        /// Loads the expected lines for a transfer. The shared service and this view model both end
        /// up holding the same LineItems collection.
        /// </summary>
        public void GetTransferDetails(Transfer transferRef)
        {
            IsVisible = true;
            var refNumber = transferRef.RefNumber;
            // FetchInventoryRecordAsync reads the reference number back from the shared service,
            // so it must be stored here before the transfer can be received.
            Services.ReceiveStoreTransfer.TransferReferenceNumber = transferRef.RefNumber;
            var transferDetails = new ZendaDex.Core.AIMSiRestClient.RestRequestModels.TransferDetails()
            {
                RefNumber = refNumber
            };
            Services.MobileRestClient.TransferDetails(transferDetails, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A response with zero line items is handled like a missing one: the user is
                    // told there are no details and nothing is loaded.
                    if (response != null && response.LineItems.Count > 0)
                    {
                        // The field is reached through this because a local request variable in
                        // this method has the same name.
                        this.transferDetails.TransferInfo = response.TransferInfo;
                        this.transferDetails.LineItems = response.LineItems;
                        // Lines are appended without clearing, so any lines already in LineItems
                        // stay in the list.
                        foreach (var item in response.LineItems)
                        {
                            LineItems.Add(item);
                        }
                        Services.ReceiveStoreTransfer.TransferDetails = this.transferDetails;
                        // Assigns this same collection instance, so later scans and additions to
                        // LineItems are also seen through the service.
                        Services.ReceiveStoreTransfer.LineItems = LineItems;
                    }
                    else
                    {
                        await ContentPage.DisplayAlert("Invalid Transfer", "No transfers details.", "OK");
                        IsVisible = false;
                    }
                });
            });

            // Runs as soon as the request call returns, independent of the callback.
            IsVisible = false;
        }

        /// <summary>
        /// Looks up the scanned text and applies the result to LineItems. Inventory type "A" is
        /// matched by SKU and "S" by serial. Both match case-insensitively.
        /// </summary>
        public void GetScannedItem(string scannedItem = null)
        {
            Task<InventoryLookupModel> inventoryLookupItem = InventoryLookupUtils.GetInventoryLookup(scannedItem, null, ContentPage,
                (InventoryLookupModel inventoryLookupModel) =>
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsVisible = true;
                        // A failed lookup gives a null model, and the scan is dropped without
                        // changes.
                        if (inventoryLookupModel == null)
                        {
                            IsVisible = false;
                            return;
                        }
                        if (inventoryLookupModel != null)
                        {
                            if(inventoryLookupModel.InventoryType == "A")
                            {
                                if (LineItems.Any(item => item.Sku.ToUpper() == inventoryLookupModel.Sku.ToUpper()))
                                {
                                    var updatedItemToCheck = LineItems.FirstOrDefault(item => item.Sku.ToUpper() == inventoryLookupModel.Sku.ToUpper());
                                    // Counts the scan only while the line is short and is not
                                    // itself an overshipment line. For example, with QtyOut 3 and
                                    // QtyIn 1, the scan makes QtyIn 2 and the colour turns green;
                                    // at QtyIn 3 it falls through to the prompt below.
                                    if (updatedItemToCheck.QtyIn < updatedItemToCheck.QtyOut && !updatedItemToCheck.OverShipment)
                                    {
                                        var updatedItem = updatedItemToCheck;
                                        updatedItem.QtyIn += 1;
                                        // Removing and re-adding puts the line at the end, and
                                        // MoveItemOnTop then moves it to index 0. For example, [A,
                                        // B, C] after a scan of B becomes [A, C, B] and then [B,
                                        // A, C].
                                        LineItems.Remove(updatedItemToCheck);
                                        LineItems.Add(updatedItem);
                                        Color = "Green";
                                        MoveItemOnTop(updatedItem);
                                    } 
                                    else
                                    {
                                        // Reached when the expected quantity is already met or the
                                        // first line with this SKU is an overshipment line. The
                                        // user must confirm before any extra unit is recorded.
                                        var overshipItem = await ContentPage.DisplayAlert("Alert",
                                                                        "Item not on this store to store transfer. Do you wish to add it?",
                                                                        "Yes",
                                                                        "No");
                                        if (!overshipItem)
                                        {
                                            // Declining leaves the list unchanged and returns
                                            // before the shared-state update at the end of this
                                            // callback.
                                            return;
                                        }
                                        // Matches the raw scanned text rather than the looked-up
                                        // SKU, lower-cased, and only among overshipment lines.
                                        // This way a repeat extra unit raises that line's QtyIn
                                        // instead of adding a second line.
                                        var newOverShip = LineItems.FirstOrDefault(item => item.Sku.ToLower().Equals(scannedItem.ToLower()) && item.OverShipment);
                                        if (newOverShip != null)
                                        {
                                            var overShipExisting = newOverShip;
                                            overShipExisting.QtyIn += 1;
                                            LineItems.Remove(newOverShip);
                                            LineItems.Add(overShipExisting);
                                            Color = "Red";
                                            MoveItemOnTop(overShipExisting);
                                        }
                                        else
                                        {
                                            AddOvershipmentItem(scannedItem);
                                        }
                                    }
                                }
                                else if (await ContentPage.DisplayAlert("Alert", "Item not on this store to store transfer. Do you wish to add it?", "Yes", "No"))
                                {
                                    AddOvershipmentItem(scannedItem);
                                }
                            }
                            else if (inventoryLookupModel.InventoryType == "S")
                            {
                                // A serial-tracked unit appears in LineItems with its serial held
                                // in the Sku property, so the looked-up serial is compared against
                                // Sku.
                                if (LineItems.Any(item => item.Sku.ToUpper() == inventoryLookupModel.Serial.ToUpper()))
                                {
                                    var updatedItemToCheck2 = LineItems.FirstOrDefault(item => item.Sku.ToUpper() == inventoryLookupModel.Serial.ToUpper());
                                    // Unlike SKU items, there is no overshipment check here. A
                                    // full serial line is rejected as a duplicate scan instead.
                                    if (updatedItemToCheck2.QtyIn < updatedItemToCheck2.QtyOut)
                                    {
                                        var updatedItem = updatedItemToCheck2;
                                        updatedItem.QtyIn += 1;
                                        LineItems.Remove(updatedItemToCheck2);
                                        LineItems.Add(updatedItem);
                                        Color = "Green";
                                        MoveItemOnTop(updatedItem);
                                    }
                                    else
                                    {
                                        await ContentPage.DisplayAlert("Alert!", "Serial already scanned.", "Ok");
                                        return;
                                    }
                                }
                                else
                                {
                                    // A serial that is not on the transfer is added as an
                                    // overshipment without asking the user.
                                    AddOvershipmentItem(scannedItem);
                                }
                            }
                            // Publishes the current collections to the shared service after every
                            // counted or added scan.
                            Services.ReceiveStoreTransfer.LineItems = LineItems;
                            Services.ReceiveStoreTransfer.Inventory = Inventory;
                            IsVisible = false;
                        }
                    });
                });
        }

        /// <summary>
        /// The item must already be in LineItems, since IndexOf returns -1 otherwise and Move would
        /// fail. Every caller adds the item just before calling this.
        /// </summary>
        public void MoveItemOnTop(TransferLineItem item)
        {

            var index = LineItems.IndexOf(item);
            LineItems.Move(index, 0);
            IsVisible = false;
        }

        /// <summary>
        /// Looks up the scanned text and adds one overshipment line per result, each starting at
        /// QtyIn 1 against QtyOut 0.
        /// </summary>
        public void AddOvershipmentItem(string newItem)
        {
            ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup inventoryLookUpEntity = new ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup()
            {
                Item = newItem
            };
            Services.MobileRestClient.InventoryLookup(inventoryLookUpEntity, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // A null response, null Results or an empty result list all lead to the same
                    // "Not Found" alert.
                    if (response != null && response.Results != null && response.Results.Count > 0)
                    {
                        // A new TransferLineItem is created for each result returned by the lookup.
                        foreach (var item in response.Results)
                        {
                            TransferLineItem newLineItem = new TransferLineItem();
                            newLineItem.QtyIn = 1;
                            newLineItem.QtyOut = 0;
                            newLineItem.SasPk = item.SasPk;
                            newLineItem.SkuPk = item.SkuPk;
                            newLineItem.OverShipment = true;
                            // Overshipment lines keep OverShipment true, and GetScannedItem uses
                            // that flag to find them again on later scans.
                            newLineItem.IsADBook = true;
                            newLineItem.Notes = "";
                            newLineItem.Sku = item.Sku;
                            newLineItem.Desc = item.Description;
                            LineItems.Add(newLineItem);
                            // Each result is moved to the top in turn. With two results R1 and R2,
                            // the list begins [R2, R1, ...].
                            MoveItemOnTop(newLineItem);
                        }
                    }
                    else
                    {
                        await ContentPage.DisplayAlert("Not Found", "The scanned item is not in the inventory.", "OK");
                    }
                });
            });

            // Set as soon as the request is issued rather than in the callback, so the colour
            // turns red even when the lookup finds nothing.
            Color = "Red";
        }

        /// <summary>
        /// Takes back the collection held by the shared service, which another view model may have
        /// replaced. A null there leaves the current list in place.
        /// </summary>
        public void RefreshList()
        {
            if (Services.ReceiveStoreTransfer.LineItems != null)
            {
                LineItems = Services.ReceiveStoreTransfer.LineItems; 
            }
        }

        /// <summary>
        /// Converts LineItems into request items and submits them. The outcome is handled in the
        /// callback; this method does not wait for it.
        /// </summary>
        public void FetchInventoryRecordAsync()
        {
            StoreToStoreTransferItems = new List<StoreToStoreTransferItem>();
            foreach (var item in LineItems)
            {
                var storeItem = new StoreToStoreTransferItem();

                // A line with a SasPk is treated as serial-tracked, so its Sku value goes into
                // Serial. For example, SasPk 42 and Sku "X" give Serial "X" with Sku left unset.
                if (!item.SasPk.HasValue)
                {
                    storeItem.Sku = item.Sku;
                }

                if (item.SasPk.HasValue)
                {
                    storeItem.Serial = item.Sku;
                }

                storeItem.SasPk = item.SasPk;
                storeItem.SkuPk = item.SkuPk;
                // The received count is sent as QtyIn cast to int; QtyOut is not sent.
                storeItem.Quantity = (int)item.QtyIn;
                storeItem.OvershipItem = item.OverShipment;
                // Items are added to a list kept on the instance, which is started afresh on each
                // call.
                StoreToStoreTransferItems.Add(storeItem);
            }
            // Set by GetTransferDetails, so that method must have run first for this transfer.
            var refNumber = Services.ReceiveStoreTransfer.TransferReferenceNumber;
            var request = new ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReceiveStoreToStoreTransfer()
            {
                RefNumber = refNumber,
                Items = StoreToStoreTransferItems
            };
            Services.MobileRestClient.ReceiveStoreToStoreTransfer(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response != null && response.Status != null)
                    {
                        // A server error message is shown as-is and leaves LineItems and
                        // navigation unchanged.
                        if (!Utils.IsEmpty(response.Status.ErrorMessage))
                        {
                            await ContentPage.DisplayAlert("Alert", response.Status.ErrorMessage, "OK");
                        }
                        else
                        {
                            // Any rejected items send the user to the error list view model
                            // instead of finishing the receipt.
                            if (response.ErrorItems.Count > 0)
                            {
                                foreach (var item in response.ErrorItems)
                                {
                                    // Error items are appended without clearing, so earlier failed
                                    // attempts stay in the list shared with the error view model.
                                    ErrorItems.Add(item);
                                }
                                Services.ReceiveStoreTransfer.ErrorItems = ErrorItems;
                                Services.Navigation.Push<ReceiveStoreTransferErrorItemsViewModel>();
                            }
                            else
                            {
                                await ContentPage.DisplayAlert("Successful", "Scanned item/s received successfully.", "OK");
                                // Cleared only after a fully successful receipt. Because the
                                // shared service holds this same collection, its line list is
                                // emptied too.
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
        /// Builds request items only for lines whose SKU matches an entry in Inventory, taking
        /// serial and key values from that entry. Lines with no match are left out.
        /// </summary>
        public List<StoreToStoreTransferItem> FetchStoreToStoreTransferItems()
        {
            var items = new List<StoreToStoreTransferItem>();
            foreach (var item in LineItems)
            {
                var storeItem = new StoreToStoreTransferItem();
                foreach (var hqItem in Inventory)
                {
                    // An exact, case-sensitive comparison, unlike the upper-cased matching used
                    // when scanning.
                    if (hqItem.Sku.Equals(item.Sku))
                    {
                        storeItem.Sku = item.Sku;
                        storeItem.Serial = hqItem.Serial;
                        storeItem.SasPk = hqItem.SasPk;
                        storeItem.SkuPk = hqItem.SkuPk;
                        storeItem.Quantity = (int)item.QtyIn;
                        storeItem.OvershipItem = item.OverShipment;
                        items.Add(storeItem);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Public entry point for receiving; it runs FetchInventoryRecordAsync and does not use
        /// FetchStoreToStoreTransferItems.
        /// </summary>
        public void ReceiveTransfer()
        {
            FetchInventoryRecordAsync();
        }

        public string GetBarcode(TransferLineItem item)
        {
            return "";
        }

    }
}
