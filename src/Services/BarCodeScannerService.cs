/*
 * Provides camera barcode scanning and manual barcode entry for Xamarin.Forms pages. Construction
 * starts a background request for camera and storage permission. ScanBarcode asks again, sets the
 * ZXing formats and camera resolution, pushes a scanner page, and after popping that page passes
 * the scanned text to a callback. EnterBarcode stores the page and callbacks in fields and shows
 * an entry popup; its close handler reads the Barcode property to choose between the success and
 * cancel callbacks.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZendaDex.Core.Controls;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace ZendaDex.Core.Services
{
    public class BarCodeScannerService : BaseService, IBarCodeScannerService
    {
        #region Properties

        public string Barcode { get; set; }
        private string data = "";
        
        private Page Page { get; set; }
        private System.Action<string> Callback { get; set; }
        private System.Action CallbackCancel { get; set; }

        #endregion


        public BarCodeScannerService(IAppServices services) : base(services)
        {
            // The task is not awaited, so the constructor returns before the permission prompt
            // finishes, and an exception inside the task does not reach the caller.
            Task.Run(async () =>
            {
                await RequestPermission();
            });
        }

        [System.Obsolete]
        public async Task RequestPermission()
        {
            // .Result blocks the calling thread until each status check completes, before the
            // await further down.
            var cameraStatus = CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera).Result;
            var storageStatus = CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage).Result;
            
            // Both permissions are requested together if either one is missing. The results are
            // not inspected, so scanning continues whatever the user chooses.
            if (cameraStatus != PermissionStatus.Granted || storageStatus != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Permission.Camera, Permission.Storage });
            }
        }

        
        [System.Obsolete]
        public async Task<string> ScanBarcode(Page page, System.Action<string> callback = null, System.Action callbackCancel = null, string scanType = "")
        {
            // This local hides the field of the same name. PushAsync completes once the page is
            // shown, not when a code is read, so the returned value is normally empty, and the
            // scanned text reaches the caller through callback.
            string data = "";
            await RequestPermission();

            var barcodeOptions = new MobileBarcodeScanningOptions();
            // Only the exact string "DL" narrows decoding to PDF_417; every other scanType,
            // including the empty default, allows the wider list.
            if (scanType == "DL")
            {
                barcodeOptions.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.PDF_417 };
            }
            else
            {
                barcodeOptions.PossibleFormats = new List<BarcodeFormat> {
                                              BarcodeFormat.PDF_417,
                                              BarcodeFormat.All_1D,
                                              BarcodeFormat.QR_CODE,
                                              BarcodeFormat.CODE_128,
                                              BarcodeFormat.EAN_13,
                                              BarcodeFormat.EAN_8,
                                              BarcodeFormat.CODE_39,
                                              BarcodeFormat.CODE_93 };
            }
            barcodeOptions.TryHarder = true;
            barcodeOptions.CameraResolutionSelector = HandleCameraResolutionSelectorDelegate;


            var scanner = new MobileBarcodeScanner { UseCustomOverlay = true, TopText = "Hold the camera up to the barcode\nAbout 6 inches away", BottomText = "Wait for the barcode to automatically scan!" };
            scanner.AutoFocus();
            
            var scanPage = new ZXingScannerPage(barcodeOptions) { IsScanning = true };
            scanPage.OnScanResult += (result) =>
            {
                // Scanning is turned off first so no further results are raised while the page is
                // being popped.
                scanPage.IsScanning = false;

                // Callbacks run after the scanner page has been popped
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await page.Navigation.PopAsync();

                    if (result == null)
                    {
                        if (callbackCancel != null) callbackCancel();
                    }
                    else
                    {
                        data = result?.Text;
                        if (callback != null) callback(data);
                    }
                });
            };

            await page.Navigation.PushAsync(scanPage);

            return data;
        }

        public string EnterBarcode(Page page, System.Action<string> callback = null, System.Action callbackCancel = null)
        {
            // Kept in fields because OnClosePopup takes no parameters. A second EnterBarcode call
            // before the first popup closes replaces the first call's callbacks.
            Page = page;
            Callback = callback;
            CallbackCancel = callbackCancel;

            CustomBarcodeEntryPopup.ShowPopup(page, true, "Enter Item").ShowOnBackground().OnClose(OnClosePopup);

            // The popup is still open at this point, so this returns the data field as the
            // previous close left it, not the new entry.
            return data;
        }

        void OnClosePopup()
        {
            data = "";
            // A null Barcode is treated as a cancel. An empty string still goes to Callback as
            // entered text.
            if (Barcode == null) {
                CallbackCancel?.Invoke();
                return;
            }
            
            data = Barcode?.ToString();
            
            Callback?.Invoke(data);
        }

        #region helper methods

        /// <summary>
        /// Returns the resolution holding the largest height or the largest width, whichever of the
        /// two maxima is bigger; when they are equal, the width winner is used. For example, with
        /// 1280x720, 1920x1080 and 640x480, the height max is 1080 at index 1 and the width max is
        /// 1920 at index 1; since 1080 &lt; 1920, index 1 (1920x1080) is returned. A null or empty
        /// list gives 800x600.
        /// </summary>
        public ZXing.Mobile.CameraResolution HandleCameraResolutionSelectorDelegate(List<ZXing.Mobile.CameraResolution> availableResolutions)
        {

            if (availableResolutions == null || availableResolutions.Count < 1) {
                return new ZXing.Mobile.CameraResolution() {
                    Width = 800,
                    Height = 600
                };
            }

            int maxValueOfHeight = 0;
            int indexWithMaxHeight = 0;
            int maxValueOfWidth = 0;
            int indexWithMaxWidth = 0;
            for (int i = 0; i < availableResolutions.Count; i++) {
                if (availableResolutions [i].Height > maxValueOfHeight) {
                    indexWithMaxHeight = i; maxValueOfHeight = availableResolutions [i].Height;
                }
                if (availableResolutions [i].Width > maxValueOfWidth) {
                    indexWithMaxWidth = i; maxValueOfWidth = availableResolutions [i].Width;
                }
            }

            var indexToUse = maxValueOfHeight > maxValueOfWidth ? indexWithMaxHeight : indexWithMaxWidth;

            return availableResolutions [indexToUse];

        }

        #endregion
    }
}
