using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZXing;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Common ground of the screens that scan items into a list of InventoryLookupModel records
    /// (transfers, requests, imports): the list, the lookup of a scanned or typed code, and the
    /// full-screen camera's state. Each screen shares its list with its flow's service, so the
    /// list, the camera and the item page all see one collection.
    /// </summary>
    public abstract class InventoryScanViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        protected InventoryScanViewModel(IAppServices services) : base(services)
        {
            HandleBarcodeScanned = new Command(ScanResult);
            OnOptionsClicked = new Command(OptionsClicked);
            ContMode = true;
        }
        #endregion

        #region [ Public Props ]
        private ObservableCollection<InventoryLookupModel> inventoryRecords = new ObservableCollection<InventoryLookupModel>();
        public ObservableCollection<InventoryLookupModel> InventoryRecords
        {
            get => inventoryRecords;
            set => OnPropertyChanged(inventoryRecords = value);
        }

        private InventoryLookupModel lastScannedItem;
        public InventoryLookupModel LastScannedItem
        {
            get => lastScannedItem;
            set => OnPropertyChanged(lastScannedItem = value);
        }

        private bool isVisible;
        /// <summary>
        /// Busy state the scanner pages bind their spinner to.
        /// </summary>
        public bool IsVisible
        {
            get => isVisible;
            set => OnPropertyChanged(isVisible = value);
        }

        private int totalQuantityCount;
        public int TotalQuantityCount
        {
            get => totalQuantityCount;
            set => OnPropertyChanged(totalQuantityCount = value);
        }

        /// <summary>
        /// The code last handed to the lookup.
        /// </summary>
        public string SearchString { get; set; } = "";
        #endregion

        #region [ Camera Props ]
        public ToolbarItem OptionsButton;

        private bool isScanning;
        public bool IsScanning
        {
            get => isScanning;
            set => OnPropertyChanged(isScanning = value);
        }

        private bool isAnalyzing;
        public bool IsAnalyzing
        {
            get => isAnalyzing;
            set => OnPropertyChanged(isAnalyzing = value);
        }

        private Result result;
        public Result Result
        {
            get => result;
            set => OnPropertyChanged(result = value);
        }

        private bool contMode;
        /// <summary>
        /// Continuous mode keeps the camera open after a scan; otherwise the camera page closes
        /// once the scanned item is added.
        /// </summary>
        public bool ContMode
        {
            get => contMode;
            set => OnPropertyChanged(contMode = value);
        }

        private string flashOption = "Turn on Flash";
        public string FlashOption
        {
            get => flashOption;
            set => OnPropertyChanged(flashOption = value);
        }

        private bool isTorchOn;
        #endregion

        #region [ Commands ]
        /// <summary>
        /// Run by the camera view with the decoded code in Result.
        /// </summary>
        public ICommand HandleBarcodeScanned { get; }

        public ICommand OnOptionsClicked { get; }
        #endregion

        #region [ Scanning ]
        /// <summary>
        /// Sums the scanned quantities into TotalQuantityCount and returns it.
        /// </summary>
        public int GetTotalItemQuantityCount()
        {
            TotalQuantityCount = InventoryRecords?.Sum(o => o.ScanQuantity) ?? 0;
            return TotalQuantityCount;
        }

        /// <summary>
        /// Looks a scanned or typed code up and adds the item found to the list.
        /// </summary>
        public void GetScannedItem(string scannedItem)
        {
            LookUp(scannedItem, false);
        }

        /// <summary>
        /// The lookup asks which item is meant when several match; the chosen one goes to
        /// OnItemFound. popAfter closes the camera page once the item is added.
        /// </summary>
        void LookUp(string scannedItem, bool popAfter)
        {
            if (Utils.IsEmpty(scannedItem))
            {
                return;
            }

            SearchString = scannedItem;
            _ = InventoryLookupUtils.GetInventoryLookup(scannedItem, null, ContentPage, (item) =>
            {
                if (item != null && OnItemFound(item) && popAfter)
                {
                    ContentPage.Navigation.PopAsync();
                }
            });
        }

        /// <summary>
        /// Adds the found item to the list; screens that treat some items otherwise override it.
        /// Returns whether the item went into the list.
        /// </summary>
        protected virtual bool OnItemFound(InventoryLookupModel item)
        {
            return AddScannedItem(item);
        }

        /// <summary>
        /// A serial is listed once: scanning it again is refused. An item without a serial adds its
        /// quantity to the row of the same SKU, or starts a row. The row touched moves to the top
        /// and becomes LastScannedItem.
        /// </summary>
        protected bool AddScannedItem(InventoryLookupModel item)
        {
            InventoryLookupModel record;
            if (!Utils.IsEmpty(item.Serial))
            {
                if (InventoryRecords.Any(o => string.Equals(o.Serial, item.Serial, StringComparison.OrdinalIgnoreCase)))
                {
                    _ = ContentPage.DisplayAlert("Alert!", "Serial already scanned.", "Ok");
                    return false;
                }
                record = item;
                InventoryRecords.Add(record);
            }
            else
            {
                record = InventoryRecords.FirstOrDefault(o => Utils.IsEmpty(o.Serial) && string.Equals(o.Sku, item.Sku, StringComparison.OrdinalIgnoreCase));
                if (record == null)
                {
                    record = item;
                    InventoryRecords.Add(record);
                }
                else
                {
                    // The record raises no change of its own: taking it out and putting it back
                    // redraws its row with the new quantity.
                    record.ScanQuantity += Math.Max(item.ScanQuantity, 1);
                    InventoryRecords.Remove(record);
                    InventoryRecords.Add(record);
                }
            }

            MoveItemOnTop(record);
            LastScannedItem = record;
            GetTotalItemQuantityCount();
            return true;
        }

        public void MoveItemOnTop(InventoryLookupModel item)
        {
            var index = InventoryRecords.IndexOf(item);
            if (index > 0)
            {
                InventoryRecords.Move(index, 0);
            }
        }

        /// <summary>
        /// Turns the list into the items a request sends: a serial goes by Serial, anything else by
        /// Sku, each with its scanned quantity.
        /// </summary>
        protected T ToScanItem<T>(InventoryLookupModel record) where T : AIMSiRestClient.RestRequestModels.ScanItem, new()
        {
            return new T
            {
                Sku = record.Sku,
                SkuPk = record.SkuPk,
                Serial = record.Serial,
                SasPk = record.SasPk,
                Quantity = record.ScanQuantity
            };
        }

        /// <summary>
        /// A location picked before the location list arrived holds only its name; the listed
        /// location of that name is used instead.
        /// </summary>
        protected LocationInfo ResolveLocation(LocationInfo location)
        {
            if (location == null || location.Id != 0)
            {
                return location;
            }
            return Services.Cache.Locations?.FirstOrDefault(o => o.Desc == location.Desc) ?? location;
        }
        #endregion

        #region [ Camera ]
        /// <summary>
        /// The camera pauses while a code is handled, so one barcode is read once.
        /// </summary>
        private void ScanResult()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!IsScanning)
                {
                    return;
                }

                IsScanning = false;
                IsAnalyzing = false;

                var code = Result?.Text;
                if (!Utils.IsEmpty(code))
                {
                    try
                    {
                        Vibration.Vibrate(TimeSpan.FromMilliseconds(200));
                        await new SoundService().PlaySoundAsync("beep.wav");
                    }
                    catch (FeatureNotSupportedException)
                    {
                    }
                    catch (Exception)
                    {
                    }

                    LookUp(code, !ContMode);
                }

                IsScanning = true;
                IsAnalyzing = true;
            });
        }

        async void OptionsClicked()
        {
            var action = await ContentPage.DisplayActionSheet("More Options", "Cancel", null, new string[] { FlashOption });
            if (action == FlashOption)
            {
                FlashOption = isTorchOn ? "Turn on Flash" : "Turn off Flash";
                await ToggleFlash();
            }
        }

        async Task ToggleFlash()
        {
            try
            {
                if (isTorchOn)
                {
                    await Flashlight.TurnOffAsync();
                }
                else
                {
                    await Flashlight.TurnOnAsync();
                }
                isTorchOn = !isTorchOn;
            }
            catch (Exception)
            {
                // No flashlight on this device.
            }
        }
        #endregion
    }
}
