/*
 * Scans delivery-ticket barcodes and marks the matching tickets delivered. The
 * HandleBarcodeScanned command pauses scanning, vibrates, beeps and passes the text of Result to
 * GetScannedItem. GetScannedItem looks the code up in the Tickets collection shared with
 * Services.DeliveryTicket, sets Delivered, moves the ticket to the top and resumes scanning. In
 * non-continuous mode it then closes the page. IsScanning, IsAnalyzing and IsVisible are paused
 * and restored together. The options sheet switches the torch and flips the button label.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZXing;

namespace ZendaDex.Core.ViewModels
{
    public class DeliveryTicketScannerViewModel : BaseViewModel, IBaseViewModel, System.ComponentModel.INotifyPropertyChanged
    {
        public ToolbarItem OptionsButton;
        /// <summary>
        /// Created in the constructor; ScanResult uses it to play the beep for each accepted code.
        /// </summary>
        public SoundService sv;
        /// <summary>
        /// Tracks the torch state locally; ToggleFlash uses it to choose between on and off.
        /// </summary>
        private bool isTorchOn;

        DeliveryTicket _ScannedTicket;
        public DeliveryTicket ScannedTicket
        {
            get { return _ScannedTicket; }
            set { OnPropertyChanged(_ScannedTicket = value, "ScannedTicket"); }
        }

        bool _IsScanning;
        public bool IsScanning
        {
            get { return _IsScanning; }
            set { OnPropertyChanged(_IsScanning = value, "IsScanning"); }
        }

        bool _IsAnalyzing;
        public bool IsAnalyzing
        {
            get { return _IsAnalyzing; }
            set { OnPropertyChanged(_IsAnalyzing = value, "IsAnalyzing"); }
        }

        Result _Result;
        public Result Result
        {
            get { return _Result; }
            set { OnPropertyChanged(_Result = value, "Result"); }
        }

        int _ScannedCount;
        public int ScannedCount
        {
            get { return _ScannedCount; }
            set { OnPropertyChanged(_ScannedCount = value, "ScannedCount"); }
        }

        /// <summary>
        /// Set to true in the constructor; when false, a found ticket closes the page after a
        /// single scan.
        /// </summary>
        bool contMode;
        public bool ContMode
        {
            get { return contMode; }
            set { OnPropertyChanged(contMode = value, "ContMode"); }
        }

        int scannedTicketsCount;
        public int ScannedTicketsCount
        {
            get { return scannedTicketsCount; }
            set { OnPropertyChanged(scannedTicketsCount = value, "ScannedTicketsCount"); }
        }

        /// <summary>
        /// This text is both the sheet's only button and the switch key, so it must match one of
        /// the case labels exactly.
        /// </summary>
        string flashOption = "Turn on Flash";
        public string FlashOption
        {
            get { return flashOption; }
            set { OnPropertyChanged(flashOption = value, "FlashOption"); }
        }

        /// <summary>
        /// Each read of this property builds a new Command instance.
        /// </summary>
        public ICommand OnOptionsClicked => new Command(OptionsClicked);

        async void OptionsClicked()
        {
            var selectedOption = await ContentPage.DisplayActionSheet("More Options",
                                                  "Cancel", null, FlashOption);
            // Cancel or dismissing the sheet returns a value that matches no case, so nothing
            // changes.
            switch (selectedOption)
            {
                case "Turn on Flash":
                    FlashOption = "Turn off Flash";
                    await ToggleFlash();
                    break;
                case "Turn off Flash":
                    FlashOption = "Turn on Flash";
                    await ToggleFlash();
                    break;
            }
        }

        /// <summary>
        /// Backing field for IsVisible.
        /// </summary>
        bool _IsLoading;

        public bool IsVisible
        {
            get { return _IsLoading; }
            set { OnPropertyChanged(_IsLoading = value, "IsVisible"); }
        }


        public ICommand HandleBarcodeScanned => new Command(ScanResult);

        void ScanResult()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Setting the flags to false first makes further detections no-ops until
                // GetScannedItem sets them back to true.
                if (IsScanning)
                {
                    IsScanning = false;
                    IsAnalyzing = false;
                    IsVisible = false;
                    // If the text is empty, the lookup is skipped and the flags stay false.
                    if (Result.ToString() != string.Empty)
                    {

                        try
                        {
                            // A FeatureNotSupportedException from Vibration, or any other
                            // exception, lands in the catch blocks, which resume scanning.
                            Vibration.Vibrate(TimeSpan.FromSeconds(1));
                            await sv.PlaySoundAsync("beep.wav");
                            GetScannedItem(Result.ToString());
                            Vibration.Cancel();
                        }
                        catch (FeatureNotSupportedException)
                        {
                            IsScanning = true;
                            IsVisible = true;
                            IsAnalyzing = true;
                        }
                        catch (Exception)
                        {
                            IsScanning = true;
                            IsVisible = true;
                            IsAnalyzing = true;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Holds the last code passed to GetScannedItem.
        /// </summary>
        public string SearchString = "";

        public RangeObservableCollection<DeliveryTicket> Tickets { get; set; } = new RangeObservableCollection<DeliveryTicket>();

        public DeliveryTicketScannerViewModel(IAppServices services) : base(services)
        {
            IsVisible = false;
            sv = new SoundService();
            ContMode = true;
            ScannedCount = 0;
            // Replaces the initializer's empty collection with the service's instance, so
            // reordering and Delivered changes here show in the shared list.
            Tickets = Services.DeliveryTicket.Tickets;
        }

        public void GoBack()
        {
            this.Services.Navigation.Pop();
        }

        public async void GetScannedItem(string code)
        {
            IsVisible = true;
            SearchString = code;

            // Exact, case-sensitive match on RefNumber; with duplicates, the first one wins.
            var ticket = Tickets.FirstOrDefault(o => o.RefNumber == code);

            if (ticket == null)
            {
                // When no ticket matches, the page closes whatever ContMode is, and the scan flags
                // stay paused.
                await ContentPage.DisplayAlert("Warning!", "No ticket found matching ref# " + code + ".", "Ok");
                IsVisible = false;
                Services.Navigation.Pop();
                return;
            }

            ScannedTicket = ticket;
            // Counts every found ticket, including tickets that were already delivered.
            ScannedCount += 1;

            if (!ticket.Delivered)
            {
                ticket.Delivered = true;

            }

            // Remove and Add put the ticket last, and MoveItemOnTop then puts it first; scanning B
            // in [A,B,C] gives [A,C,B] and then [B,A,C].
            Tickets.Remove(ticket);
            Tickets.Add(ticket);
            MoveItemOnTop(ticket);

            IsScanning = true;
            IsVisible = true;
            IsAnalyzing = true;

            if (!ContMode)
            {
                this.Services.Navigation.Pop();
            }
        }

        public void MoveItemOnTop(DeliveryTicket item)
        {

            // After the re-add, the index is Count - 1.
            int oldIndex = Tickets.IndexOf(item);
            Tickets.Move(oldIndex, 0);

        }


        async Task ToggleFlash()
        {
            try
            {
                if (isTorchOn)
                    await Flashlight.TurnOffAsync();
                else
                    await Flashlight.TurnOnAsync();
                // The flag flips only after the torch call succeeds; on an exception, both the
                // flag and the torch keep their state.
                isTorchOn = !isTorchOn;
            }
            catch (Exception)
            {
                // Torch not supported or enabled
            }
        }
    }
}
