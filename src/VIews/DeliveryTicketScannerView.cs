/*
 * Hosts the ZXing barcode scanner for delivery tickets. Scanning turns on when the page shows, and
 * turns off with the scan count reset when the page leaves. A toolbar options button runs the view
 * model's OnOptionsClicked command. Another button toggles continuous mode and its icon, and the
 * keyboard button flags the shared DeliveryTicket service before popping back.
 */
namespace ZendaDex.Core.Views
{
    using ZendaDex.Core.ViewModels;
    using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
    using ZendaDex.Core.Controls;
    using ZXing.Net.Mobile.Forms;
    using Xamarin.Forms;
    using System;
    using ZendaDex.Core.Services;

    public partial class DeliveryTicketScannerView : DeliveryTicketScannerViewBase
    {
        public DeliveryTicketScannerView(IAppServices service) : base(service)
        {
            this.InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both the control and the view model flags are set here, and OnDisappearing clears
            // all of them.
            this.zxingScanner.IsEnabled = true;
            this.ViewModel.IsScanning = true;
            this.ViewModel.IsAnalyzing = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            this.zxingScanner.IsEnabled = false;
            this.zxingScanner.IsScanning = false;
            this.ViewModel.IsScanning = false;
            this.ViewModel.IsAnalyzing = false;
            // Resetting here makes each visit count scans from zero.
            this.ViewModel.ScannedCount = 0;
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // The button is kept on the view model as well as added to the toolbar.
            this.ViewModel.OptionsButton = new ToolbarItem
            {
                Command = this.ViewModel.OnOptionsClicked,
                Text = "..."
            };

            this.ToolbarItems.Add(this.ViewModel.OptionsButton);
        }

        void ViewItemsButton_Clicked(object sender, EventArgs e)
        {
            this.ViewModel.GoBack();
        }

        private void continousBtn_Clicked(object sender, System.EventArgs e)
        {
            // The icon follows ContMode: green when it is on, black when it is off.
            if (this.ViewModel.ContMode)
            {
                this.ViewModel.ContMode = false;
                this.continousBtn.ImageSource = "infinityblack.png";
            }
            else
            {
                this.ViewModel.ContMode = true;
                this.continousBtn.ImageSource = "infinitygreen.png";
            }
        }

        private void KeyboardBtn_Clicked(object sender, System.EventArgs e)
        {
            // The flag is set before the pop so it is already true when the previous page
            // reappears.
            this.Services.DeliveryTicket.KeyboardClicked = true;
            this.Navigation.PopAsync();
        }
    }

    public class DeliveryTicketScannerViewBase : BaseContentPage<DeliveryTicketScannerViewModel>, IBaseContentPage
    {
        public DeliveryTicketScannerViewBase(IAppServices services) : base(services, null)
        {
        }
    }
}
