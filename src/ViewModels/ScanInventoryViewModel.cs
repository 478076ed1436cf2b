/*
 * Drives a continuous barcode-scanning screen: each scanned code is sent to the mobile REST
 * client's Scanner call, and codes the server accepts are shown newest-first in a list capped at
 * ten. ScanResult clears the scanner flags, forwards the decoded text to ScanInventory, waits half
 * a second and turns scanning back on. All changes to UI-bound state are marshalled onto the main
 * thread.
 */
using System;
using System.Collections.ObjectModel;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using Xamarin.Forms;
using ZXing;
using ZXing.Mobile;

namespace ZendaDex.Core.ViewModels
{
    public class ScanInventoryViewModel : BaseViewModel
    {
		public string HelpLbl { get; set; }
		public string SearchString = "";
        public AIMSiRestClient.RestResponseModels.SearchInventoryRecord record;

		private bool _IsScanning;
        public bool IsScanning
        {
            get { return _IsScanning; }
            set { OnPropertyChanged(_IsScanning = value, nameof(IsScanning)); }
        }

        private bool _IsAnalyzing;
        public bool IsAnalyzing
        {
            get { return _IsAnalyzing; }
            set { OnPropertyChanged(_IsAnalyzing = value, nameof(IsAnalyzing)); }
        }

        private Result _Result;
        public Result Result
        {
            get { return _Result; }
            set { OnPropertyChanged(_Result = value, nameof(Result)); }
        }

        private bool _IsLoading;

		/// <summary>
		/// Backed by _IsLoading; setting it raises a change notification for IsVisible only.
		/// </summary>
		public bool IsVisible
        {
            get { return _IsLoading; }
            set { OnPropertyChanged(_IsLoading = value, nameof(IsVisible)); }
        }

        private ObservableCollection<string> scannedItems;
        public ObservableCollection<string> ScannedItems
        {
            get { return scannedItems; }
            set { OnPropertyChanged(scannedItems = value, nameof(ScannedItems)); }
        }

        public ScanInventoryViewModel(IAppServices services) : base(services)
        {
            // The cached username is built into this text once, here, and HelpLbl raises no change
            // notification.
            HelpLbl = "To use this feature, login to an AIM system with the user " + Services.Cache.Username + " and open the Mobile Barcode Scanner utility under Modules > Active - e > Other > Mobile Barcode Scanner.";
            ScannedItems = new ObservableCollection<string>();
		}

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        /// <summary>
        /// Each read of this property builds a new Command bound to ScanResult.
        /// </summary>
        public System.Windows.Input.ICommand HandleBarcodeScanned => new Command(ScanResult);

        private void ScanResult()
        {
            // Runs on the main thread because the scanner flags and ScannedItems are bound to the
            // UI; a scan that arrives while IsScanning is false does nothing.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (IsScanning)
                {
                    // Stop scanning
                    IsScanning = false;
                    IsAnalyzing = false;
                    IsVisible = false;

                    // Only a non-empty decoded text is sent to the server; the pause and restart
                    // below happen either way.
                    if(Result.ToString().IsNotEmpty())
                    {
                        ScanInventory(Result.ToString());
                    }
                    // ScanInventory returns without waiting for the server, so this half-second
                    // delay is the only gap between one handled scan and the next.
                    await System.Threading.Tasks.Task.Delay(500);

                    // Start backin up
                    IsScanning = true;
					IsVisible = true;
					IsAnalyzing = true;
                }
            });
        }
        /// <summary>
        /// Sends the value to the Scanner endpoint and, on success, records it in ScannedItems; the
        /// callback moves to the main thread before it touches the collection or shows an alert.
        /// </summary>
        public void ScanInventory(string searchString = null)
        {
            var request = new AIMSiRestClient.RestRequestModels.Scanner()
            {
                Value = searchString
            };

            Services.MobileRestClient.Scanner(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (response == null)
                        return;

                    // A non-null ErrorMessage is shown to the user and the value is not added to
                    // the list.
                    if(response.Status.ErrorMessage != null)
                    {
                        await ContentPage.DisplayAlert("Alert!", response.Status.ErrorMessage, "Ok");
                        return;
                    }

                    // Only keep the latest 10
                    if (ScannedItems.Count >= 10)
                        ScannedItems.RemoveAt(ScannedItems.Count - 1);
                    // The list holds at most ten entries: with ten present, the oldest (the last)
                    // is removed first and the new value goes to index 0, leaving ten again. The
                    // stored string is the value that was sent, not anything read from the
                    // response.
                    ScannedItems.Insert(0, searchString);                  
                });
            });
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
    }
}
