/*
 * Runs a ZXing scanner page for scanning inventory to import. Showing the page enables the scanner
 * and the view model's scan flags, and hiding it disables them. On the way out, the page copies
 * InventoryRecords and LastScannedItem to Services.ScanForImport. On the way back in, it restores
 * LastScannedItem from there. The keyboard button sets KeyboardClicked on that service and pops
 * the page, and ContMode toggles with its icon.
 */
using System;
using ZendaDex.Core.Helpers;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;

namespace ZendaDex.Core.Views
{
	[XamlCompilation (XamlCompilationOptions.Skip)]
    public partial class ScanForImportScannerView : ScanForImportScannerViewMain
    {
        public ScanForImportScannerView()
        {
            InitializeComponent();
        }

        public ScanForImportScannerView(IAppServices service)
        {
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Scanner and view-model flags start together so analysis runs while the page is
            // visible.
            zxingScanner.IsEnabled = true;
            ViewModel.IsScanning = true;
            ViewModel.IsAnalyzing = true;
            // A null stored item is skipped, keeping the view model's current value.
            if (Services.ScanForImport.LastScannedItem != null)
            {
                ViewModel.LastScannedItem = Services.ScanForImport.LastScannedItem;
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
            // This copy is unconditional, unlike LastScannedItem below, so a null or empty list
            // from the view model replaces the stored records.
            Services.ScanForImport.InventoryRecords = ViewModel.InventoryRecords;
            // A null item is not written back, so the previously stored item survives.
            if (ViewModel.LastScannedItem != null)
            {
                Services.ScanForImport.LastScannedItem = ViewModel.LastScannedItem;
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();

        }

        public override void CreateControls()
        {
            base.CreateControls();
            // The toolbar item is built after the base controls and stored on the view model,
            // which supplies its command.
            ViewModel.OptionsButton = new ToolbarItem { Command = ViewModel.OnOptionsClicked, Text = "..." };
            ToolbarItems.Add(ViewModel.OptionsButton);
        }



        private void KeyboardBtn_Clicked(object sender, EventArgs e)
        {
            // Set before popping, so the flag is on the service by the time the page is gone.
            Services.ScanForImport.KeyboardClicked = true;
            Navigation.PopAsync();
         
        }

        void  ViewCartButton_Clicked(object sender, EventArgs e)
        {
            // This pops through the navigation service without setting KeyboardClicked.
            Services.Navigation.Pop();
          
        }

        public void continousBtn_Clicked(object sender, EventArgs e)
        {
            // The toggle sets the mode and its icon together: off to on gives infinitygreen.png.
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
