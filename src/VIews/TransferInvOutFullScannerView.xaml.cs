/*
 * Runs a full-screen camera scanner page for transfer-out inventory and passes its state to and
 * from the shared TransferInventoryOut service each time it appears and disappears. OnAppearing
 * turns scanning on and pulls the last scanned item back from the service. OnDisappearing turns
 * scanning off and writes the inventory records and the last scanned item back, so whatever page
 * is shown after popping can read what was scanned here. The continuous-mode button flips ContMode
 * on the view model and swaps the icon to match.
 */
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TransferInvOutFullScannerView : TransferInvOutFullScannerViewMain
	{
		public TransferInvOutFullScannerView()
		{
			InitializeComponent();
		}

		public TransferInvOutFullScannerView(IAppServices service)
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

            zxingScanner.IsEnabled = true;
            ViewModel.IsScanning = true;
            ViewModel.IsAnalyzing = true;

            // Only a non-null service value overwrites the view model's item, so a first visit
            // with no prior scan keeps whatever the view model already holds.
            if (this.Services.TransferInventoryOut.LastScannedItem != null)
            {
                ViewModel.LastScannedItem = this.Services.TransferInventoryOut.LastScannedItem;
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

            // Records are written back even when null or empty, unlike LastScannedItem below, so
            // the service always holds this page's list after it closes.
            this.Services.TransferInventoryOut.InventoryRecords = ViewModel.InventoryRecords;

            if (ViewModel.LastScannedItem != null)
            {
                this.Services.TransferInventoryOut.LastScannedItem = ViewModel.LastScannedItem;
            }
        }

		public override void InitlizeView()
		{
			base.InitlizeView();
		}

		public override void CreateControls()
		{
			base.CreateControls();

            // The options item is kept on the view model as well as added to the toolbar, and its
            // command is the view model's OnOptionsClicked.
            ViewModel.OptionsButton = new ToolbarItem { Command = ViewModel.OnOptionsClicked, Text = "..." };
            ToolbarItems.Add(ViewModel.OptionsButton);
        }

        private void KeyboardBtn_Clicked(object sender, EventArgs e)
        {
            // The flag is recorded on the shared service before popping, so it outlives this page.
            this.Services.TransferInventoryOut.KeyboardClicked = true;

            Navigation.PopAsync();
        }

        private void ViewCartButton_Clicked(object sender, EventArgs e)
        {
            this.Services.Navigation.Pop();
        }

        public void continousBtn_Clicked(object sender, EventArgs e)
        {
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
