/*
 * Runs a barcode scanner page for receiving a store-to-store transfer, where each scan either
 * raises the received quantity of a matching transfer line or adds an over-shipment line.
 * ScanResult pauses the scanner, gives vibration and beep feedback, and passes the decoded text to
 * GetScannedItem. GetScannedItem resolves the text through a local inventory lookup, and unmatched
 * codes go to AddOvershipmentItem, which queries the REST client. The line collection is shared
 * with Services.ReceiveStoreTransfer: it is read at construction and written back after each
 * handled scan. An options sheet toggles the flashlight.
 */
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using PCLStorage;
using Plugin.Fingerprint;
using Plugin.Settings;
using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using ZendaDex.Core.Interfaces;
using Xamarin.Forms.Xaml;
using ZXing;

namespace ZendaDex.Core.ViewModels
{
    public class ReceiveStoreTransferFullScannerViewModel : BaseViewModel, IBaseViewModel, INotifyPropertyChanged
    {
        public ToolbarItem OptionsButton;
        public SoundService sv;

        private bool _IsScanning;
        public bool IsScanning
        {
            get => _IsScanning;
            // The assignment is evaluated as the argument, so the field already holds the new
            // value when the change notification is raised; every property below follows this
            // pattern.
            set => OnPropertyChanged(_IsScanning = value, nameof(IsScanning));
        }

        private bool _IsAnalyzing;
        public bool IsAnalyzing
        {
            get => _IsAnalyzing;
            set => OnPropertyChanged(_IsAnalyzing = value, nameof(IsAnalyzing));
        }

        private Result _Result;
        public Result Result
        {
            get => _Result;
            set => OnPropertyChanged(_Result = value, nameof(Result));
        }

        private bool contMode;
        public bool ContMode
        {
            get => contMode;
            set => OnPropertyChanged(contMode = value, nameof(ContMode));
        }

        private TransferLineItem lastScannedItem;
        public TransferLineItem LastScannedItem
        {
            get => lastScannedItem;
            set => OnPropertyChanged(lastScannedItem = value, nameof(LastScannedItem));
        }

        /// <summary>
        /// Running total of received units, seeded from the sum of QtyIn and then raised by one per
        /// accepted scan or added over-shipment line.
        /// </summary>
        private int cartItemCount;
        public int CartItemCount
        {
            get => cartItemCount;
            set => OnPropertyChanged(cartItemCount = value, nameof(CartItemCount));
        }

        private ObservableCollection<TransferLineItem> lineItems;
        public ObservableCollection<TransferLineItem> LineItems
        {
            get => lineItems;
            set => OnPropertyChanged(lineItems = value, nameof(LineItems));
        }

        private string color;
        public string Color
        {
            get => color;
            set => OnPropertyChanged(color = value, nameof(Color));
        }

        private ObservableCollection<InventoryLookupObj> inventory;
        public ObservableCollection<InventoryLookupObj> Inventory
        {
            get => inventory;
            set => OnPropertyChanged(inventory = value, nameof(Inventory));
        }

        public string SearchString = "";

        /// <summary>
        /// Backs IsVisible, which the scan code sets true while a lookup is being handled and false
        /// when it is done.
        /// </summary>
        bool _IsLoading = false;

        /// <summary>
        /// Leaves LineItems null and sv unset, so the scan and list methods depend on the
        /// IAppServices constructor having run.
        /// </summary>
        public ReceiveStoreTransferFullScannerViewModel()
        {
        }

        public bool IsVisible
        {
            get => _IsLoading;
            set => OnPropertyChanged(_IsLoading = value, nameof(IsVisible));
        }

        private string flashOption = "Turn on Flash";
        public string FlashOption
        {
            get => flashOption;
            set => OnPropertyChanged(flashOption = value, nameof(FlashOption));
        }

        public ReceiveStoreTransferFullScannerViewModel(IAppServices services) : base(services)
        {
            IsVisible = false;
            LastScannedItem = new TransferLineItem();
            LineItems = new ObservableCollection<TransferLineItem>();
            
            // if existing line items, assign to LineItems observable collection
            if (Services.ReceiveStoreTransfer.LineItems != null)
            {
                // Takes the shared collection object itself rather than a copy, so later Add,
                // Remove and Move calls change the transfer held by Services directly. For
                // example, lines with QtyIn 2 and 1 give a CartItemCount of 3.
                LineItems =  Services.ReceiveStoreTransfer.LineItems;
                CartItemCount = (int)LineItems.Sum(o => o.QtyIn);
            }

            sv = new SoundService();
            // Continuous mode keeps the page open after each scan; when false, GetScannedItem pops
            // the page after one handled scan.
            ContMode = true;
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        /// <summary>
        /// Expression-bodied, so each read of the property builds a new Command.
        /// </summary>
        public ICommand OnOptionsClicked => new Command(OptionsClicked);
        
        async void OptionsClicked()
        {
            // The sheet offers only the current FlashOption text; Cancel or dismissing it returns
            // a value that matches neither case, so nothing changes.
            var action = await ContentPage.DisplayActionSheet(
                "More Options",
                "Cancel",
                null,
                new string[] { FlashOption });

            switch (action)
            {
                case "Turn on Flash":
                    // The label is flipped before the toggle runs, so it names the action the next
                    // tap will take.
                    FlashOption = "Turn off Flash";
                    await ToggleFlash();
                    break;
                case "Turn off Flash":
                    FlashOption = "Turn on Flash";
                    await ToggleFlash();
                    break;
            }
        }

        public ICommand HandleBarcodeScanned => new Command(ScanResult);
      
        private void ScanResult()
        {
            // Runs on the main thread because it changes bound properties and shows feedback.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Stop analysis until we navigate away so we don't keep reading barcodes
                if (IsScanning)
                {
                    IsScanning = false;
                    IsAnalyzing = false;

                    IsVisible = false;
                    // Empty decoded text skips the feedback and lookup, but scanning is still
                    // resumed below.
                    if (Result.ToString() != string.Empty)
                    {
                        try
                        {
                            Vibration.Vibrate(TimeSpan.FromSeconds(1));
                            await sv.PlaySoundAsync("beep.wav");
                            // GetScannedItem is void and not awaited, so scanning resumes once it
                            // returns, which need not be after its lookup callback has run.
                            GetScannedItem(Result.ToString());

                            // Cancels any vibration still running once the beep and the call above
                            // have finished.
                            Vibration.Cancel();
                        }
                        // Feature not supported on device
                        catch (FeatureNotSupportedException)
                        {
                        }
                        // Other error has occurred.
                        catch (Exception)
                        {
                        }
                    }

                    // Start analyzing again
                    IsScanning = true;
                    IsVisible = true;
                    IsAnalyzing = true;
                }
            });
        }

        async Task ToggleFlash()
        {
            try
            {
                // isTorchOn is flipped only after the flashlight call succeeds, so a failed call
                // leaves it unchanged.
                if (isTorchOn)
                    await Flashlight.TurnOffAsync();
                else
                    await Flashlight.TurnOnAsync();

                isTorchOn = !isTorchOn;
            }
            catch (Exception)
            {
                // Flashlight is not supported or there was another error
            }
        }

        private bool isTorchOn;
        public void GetScannedItem(string scannedItem = null)
        {
            // check first if exists in the local DB for items and serials
            InventoryLookupUtils.GetInventoryLookup(scannedItem, null, ContentPage, (inventoryLookupModel) =>
            {
                // The lookup result is handled on the main thread because it updates bound
                // collections and shows alerts.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsVisible = true;
                    if (inventoryLookupModel != null)
                    {
                        // Type "A" entries are matched by Sku, compared without regard to case
                        // through ToUpper.
                        if (inventoryLookupModel.InventoryType == "A") // scan item in ADBook
                        {
                            if (LineItems.Any(item => item.Sku.ToUpper() == inventoryLookupModel.Sku.ToUpper()))
                            {
                                var foundLineItem = LineItems.FirstOrDefault(item => item.Sku.ToUpper() == inventoryLookupModel.Sku.ToUpper());

                                // if items found in Line Item and QtyOut is not equal to Qty In
                                if (foundLineItem.QtyIn < foundLineItem.QtyOut && !foundLineItem.OverShipment)
                                {
                                    var scannedLineItem = foundLineItem;
                                    scannedLineItem.QtyIn += +1;

                                    // Removing and re-adding puts the line at the end of the list,
                                    // and MoveItemOnTop then moves it to index 0.
                                    LineItems.Remove(foundLineItem);
                                    LineItems.Add(scannedLineItem);
                                    Color = "Green";
                                    MoveItemOnTop(scannedLineItem);
                                    LastScannedItem = scannedLineItem;
                                    CartItemCount += 1;
                                }
                                else
                                {
                                    var answer = await ContentPage.DisplayAlert("Alert", "Item not on this store to store transfer. Do you wish to add it?", "Yes", "No");
                                    if (!answer)
                                    {
                                        // Declining returns before the write-back, the indicator
                                        // reset and the ContMode check below.
                                        return;
                                    }

                                    // check if over shipment item is already added to the Line items
                                    var scannedLineItem1 = LineItems.FirstOrDefault(item => item.Sku.ToLower().Equals(scannedItem.ToLower()) && item.OverShipment);

                                    if (scannedLineItem1 != null)
                                    {
                                        var updatedLineItem = scannedLineItem1;
                                        updatedLineItem.QtyIn += 1;

                                        LineItems.Remove(scannedLineItem1);
                                        LineItems.Add(updatedLineItem);
                                        Color = "Red";
                                        MoveItemOnTop(updatedLineItem);
                                        LastScannedItem = updatedLineItem;
                                        CartItemCount += 1;
                                    }
                                    else
                                        AddOvershipmentItem(scannedItem);
                                }

                            }
                            else if (await ContentPage.DisplayAlert("Alert", "Item not on this store to store transfer. Do you wish to add it?", "Yes", "No"))
                                AddOvershipmentItem(scannedItem);
                            
                        }
                        else if (inventoryLookupModel.InventoryType == "S") // If Serial
                        {
                            // if item already added, adjust qty
                            if (LineItems.Any(item => item.Sku.ToUpper() == inventoryLookupModel.Serial.ToUpper()))
                            {
                                var existingLineItem =
                                    LineItems.FirstOrDefault(item => item.Sku.ToUpper() == inventoryLookupModel.Serial.ToUpper());
                                // if items found in Line Item and QtyOut is not equal to Qty In
                                if (existingLineItem.QtyIn < existingLineItem.QtyOut)
                                {
                                    var scannedLineItem2 = existingLineItem;
                                    scannedLineItem2.QtyIn += 1;

                                    LineItems.Remove(existingLineItem);
                                    LineItems.Add(scannedLineItem2);
                                    Color = "Green";
                                    MoveItemOnTop(scannedLineItem2);
                                    LastScannedItem = scannedLineItem2;
                                    CartItemCount += 1;
                                }
                                else
                                {
                                    // A serial line whose QtyIn has reached QtyOut is refused, and
                                    // the method returns without the write-back below.
                                    await ContentPage.DisplayAlert("Alert!", "Serial already scanned.", "Ok");
                                    return;
                                }
                            }
                            else
                            {
                                // An unmatched serial is looked up remotely as an
                                // over-shipment, as an unmatched Sku is once confirmed.
                                AddOvershipmentItem(scannedItem);
                            }
                        }

                        // Writes the collection back to the shared transfer for lookup types
                        // handled above and for any other type, as long as the lookup returned a
                        // result.
                        Services.ReceiveStoreTransfer.LineItems = LineItems;
                        Services.ReceiveStoreTransfer.Inventory = Inventory;
                        
                        // Disable loading indicator.
                        IsVisible = false;

                        if (!ContMode)
                        {
                            await ContentPage.Navigation.PopAsync();
                        }
                    }
                });
            });
        }

        public void MoveItemOnTop(TransferLineItem item)
        {
            // The item must already be in LineItems; otherwise IndexOf gives -1 and Move throws.
            var index = LineItems.IndexOf(item);
            LineItems.Move(index, 0);
            // Also clears the loading indicator, since every successful add or increment passes
            // through here.
            IsVisible = false;
        }

        public void AddOvershipmentItem(string newItem)
        {
            var model = new ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup()
            {
                Item = newItem
            };

            // The request is sent and this method returns before the callback runs. Items added in
            // the callback reach the shared transfer only through the LineItems object itself,
            // since nothing here assigns it to Services.
            Services.MobileRestClient.InventoryLookup(model, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response != null && response.Results != null && response.Results.Count > 0)
                    {
                        // A new TransferLineItem is made for each result, and CartItemCount goes
                        // up once per result.
                        foreach (var item in response.Results)
                        {
                            var transferItem = new TransferLineItem();
                            transferItem.QtyIn = 1;
                            // QtyOut 0 marks the line as not sent, so a later scan of it fails the
                            // QtyIn < QtyOut test and the over-shipment path adds to it.
                            transferItem.QtyOut = 0;
                            transferItem.SasPk = item.SasPk;
                            transferItem.SkuPk = item.SkuPk;
                            transferItem.OverShipment = true;
                            transferItem.IsADBook = true;
                            transferItem.Notes = "";
                            transferItem.Sku = item.Sku;
                            transferItem.Desc = item.Description;
                            LineItems.Add(transferItem);
                            MoveItemOnTop(transferItem);
                            LastScannedItem = transferItem;
                            CartItemCount += 1;
                        }
                    }
                    else
                    {
                        await ContentPage.DisplayAlert("Not Found", "The scanned item is not in the inventory.", "OK");
                    }
                });
            });

            // Set as soon as the request is issued, whatever the lookup later returns.
            Color = "Red";
        }

        public void RefreshList()
        {
            // A null shared collection leaves the current list in place, and CartItemCount is not
            // recomputed here.
            if (Services.ReceiveStoreTransfer.LineItems != null)
            {
                LineItems = Services.ReceiveStoreTransfer.LineItems;
            }
        }
        
        public string GetBarcode(TransferLineItem item)
        {
            return "";
        }
    }
}
