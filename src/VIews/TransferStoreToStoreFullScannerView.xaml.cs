/*
 * A barcode scanner page that passes scan state to and from a shared transfer-store service each
 * time it appears and disappears. On appearing it enables the scanner, sets the view model's
 * scanning and analyzing flags, and restores the last scanned item from the service. On
 * disappearing it clears those flags and writes the inventory records and the last item back to
 * the service. The keyboard button leaves a flag on the service before popping the page, and a
 * toggle switches continuous mode and its icon.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using Xamarin.Forms;

namespace ZendaDex.Core.Views
{
    public partial class TransferStoreToStoreFullScannerView : TransferStoreToStoreFullScannerViewMain
    {
        
        public TransferStoreToStoreFullScannerView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The service argument is not stored; the code below uses the inherited Services property
        /// instead.
        /// </summary>
        public TransferStoreToStoreFullScannerView(IAppServices service)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            zxingScanner.IsEnabled = true;
            ViewModel.IsScanning = true;
            ViewModel.IsAnalyzing = true;

            // The view model's item is only overwritten when the service holds one, so a null
            // there never clears it.
            if (this.Services.TransferStoreToStore.LastScannedItem != null)
            {
                ViewModel.LastScannedItem = this.Services.TransferStoreToStore.LastScannedItem;
            }

            // Each appearance keeps ContMode and shows it on the icon: green for on, black for off.
            if (ViewModel.ContMode)
            {
                continousBtn.ImageSource = "infinitygreen.png";
            }
            else
            {
                continousBtn.ImageSource = "infinityblack.png";
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            zxingScanner.IsEnabled = false;
            zxingScanner.IsScanning = false;
            ViewModel.IsScanning = false;
            ViewModel.IsAnalyzing = false;
            // The records are handed back on every disappearance, even when nothing new was
            // scanned.
            this.Services.TransferStoreToStore.InventoryRecords = ViewModel.InventoryRecords;
            // This is the same null guard in reverse, so a null view-model item never erases the
            // service's item.
            if (ViewModel.LastScannedItem != null)
            {
                this.Services.TransferStoreToStore.LastScannedItem = ViewModel.LastScannedItem;
            }

        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public override void CreateControls()
        {
            base.CreateControls();
            ViewModel.OptionsButton = new ToolbarItem
            {
                Command = ViewModel.OnOptionsClicked,
                Text = "..."
            };
            ToolbarItems.Add(ViewModel.OptionsButton);
        }

        private void KeyboardBtn_Clicked(object sender, EventArgs e)
        {
            // The flag is set before popping, so it is already in place when OnDisappearing runs.
            this.Services.TransferStoreToStore.KeyboardClicked = true;
            Navigation.PopAsync();
        }

        private void ViewCartButton_Clicked(object sender, EventArgs e)
        {
            // Unlike the keyboard button, this pops through the service's navigation and sets no
            // flag.
            this.Services.Navigation.Pop();
        }

        public void continousBtn_Clicked(object sender, EventArgs e)
        {
            // This changes the icon as well as the mode, matching what OnAppearing shows on
            // return.
            if (ViewModel.ContMode)
            {
                ViewModel.ContMode = false;
                continousBtn.ImageSource = "infinityblack.png";
            }
            else
            {
                ViewModel.ContMode = true;
                continousBtn.ImageSource = "infinitygreen.png";
            }
        }
    }
}
