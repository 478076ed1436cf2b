/*
 * Runs the full-screen camera scanner for transfer requests. Appearing enables the ZXing view and
 * sets the view model's scanning and analyzing flags, and disappearing turns all of them off. The
 * last scanned item is passed between this page and the shared TransferRequest service in both
 * directions. Inventory records are written back to the service on exit. Both navigation buttons
 * leave the page, and the toolbar options item is built in CreateControls.
 */
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing.Mobile;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferRequestFullScannerView : TransferRequestFullScannerViewMain
    {
        /// <summary>
        /// Continuous mode flips on each tap; on appearance the button icon shows its current
        /// state.
        /// </summary>
        public TransferRequestFullScannerView()
        {
            InitializeComponent();
        }

        public TransferRequestFullScannerView(IAppServices service)
        {
            InitializeComponent();
            
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            zxingScanner.IsEnabled = true;
            ViewModel.IsScanning = true;
            ViewModel.IsAnalyzing = true;

            // The service's item replaces the view model's only when it is non-null.
            if (Services.TransferRequest.LastScannedItem != null)
            {
                ViewModel.LastScannedItem = Services.TransferRequest.LastScannedItem;
            }

            if (ViewModel.ContMode)
            {
                continousBtn.ImageSource = "infinitygreen.png";
            }
            else
            {
                continousBtn.ImageSource = "infinityblack.png";
            }
        }

        /// <summary>
        /// Scanning stops on both the control and the view model before state is saved. Inventory
        /// records are copied even when null, unlike the last scanned item.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            zxingScanner.IsEnabled = false;
            zxingScanner.IsScanning = false;
            
            ViewModel.IsScanning = false;
            ViewModel.IsAnalyzing = false;
            Services.TransferRequest.InventoryRecords = ViewModel.InventoryRecords;
            if(ViewModel.LastScannedItem!=null)
            {
                Services.TransferRequest.LastScannedItem = ViewModel.LastScannedItem;
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public override void CreateControls()
        {
            base.CreateControls();

            // The item is stored on the view model as well as added to the toolbar, so the view
            // model holds a reference to it.
            ViewModel.OptionsButton = new ToolbarItem
            {
                Command = ViewModel.OnOptionsClicked,
                Text = "..."
            };

            ToolbarItems.Add(ViewModel.OptionsButton);

        }

        /// <summary>
        /// Both buttons return to the previous page. Only this one sets KeyboardClicked first, and
        /// it pops through Navigation.PopAsync rather than the navigation service.
        /// </summary>
        void KeyboardBtn_Clicked(System.Object sender, System.EventArgs e)
        {
            Services.TransferRequest.KeyboardClicked = true;
            Navigation.PopAsync();
        }

        void ViewCartButton_Clicked(System.Object sender, System.EventArgs e)
        {
            Services.Navigation.Pop();
        }

        public void continousBtn_Clicked(System.Object sender, System.EventArgs e)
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
