/*
 * Code-behind for the point-of-sale barcode scanner page. When the page appears it starts the
 * scanner and the view model's scanning and analyzing flags, restores the light if needed, and
 * sets the continuous-mode icon. When it leaves it stops them again and assigns the view model's
 * item lists to the shared PointOfSale service. The keyboard button and the appearing handler both
 * work on PointOfSale.KeyboardClicked: the button sets it and the next appearance clears it.
 */
using System;
using System.Threading.Tasks;
using ZendaDex.Core.ViewModels;
using SignaturePad.Forms;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using static Xamarin.Essentials.Permissions;
using Plugin.AudioRecorder;
using Plugin.SimpleAudioPlayer;
using ZXing;
using Xamarin.Essentials;

namespace ZendaDex.Core.Views
{
    public partial class PointOfSaleScannerView : PointOfSaleScannerViewMain
    {
        public PointOfSaleScannerView()
        {
            InitializeComponent();
        }

        public PointOfSaleScannerView(IAppServices service)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            zxingScanner.IsEnabled = true;
            this.ViewModel.IsScanning = true;
            this.ViewModel.IsAnalyzing = true;
            // isTorchOn is only set by ToggleTorchOniOS, so this restores the light only on the
            // iOS path.
            if (isTorchOn)
                _ = Xamarin.Essentials.Flashlight.TurnOnAsync();
            // This clears a flag left by an earlier keyboard tap, so an old value is not read
            // after the page is shown again.
            Services.PointOfSale.KeyboardClicked = false;
            // The icon is chosen from ContMode on every appearance, so it shows the mode the view
            // model currently holds.
            if (ViewModel.ContMode == true)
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
            // The scanner is disabled and stopped so that nothing is decoded while the page is
            // hidden.
            zxingScanner.IsEnabled = false;
            zxingScanner.IsScanning = false;
            this.ViewModel.IsScanning = false;
            this.ViewModel.IsAnalyzing = false;
            if (isTorchOn)
                _ = Xamarin.Essentials.Flashlight.TurnOffAsync();
            // This runs on every disappearance, including when another page is pushed on top. The
            // service then holds the view model's current POSItems and ItemsWithDiscount.
            Services.PointOfSale.POSItems = this.ViewModel.POSItems;
            Services.PointOfSale.ItemsWithDiscount = ViewModel.ItemsWithDiscount;

        }
        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // The toolbar item is kept on the view model too, and its command is the view model's
            // OnOptionsClicked.
            this.ViewModel.OptionsButton = new ToolbarItem { Command = ViewModel.OnOptionsClicked, Text = "..." };
            this.ToolbarItems.Add(this.ViewModel.OptionsButton);
        }

        void KeyboardBtn_Clicked(object sender, EventArgs e)
        {
            // The flag is set before the pop, so it is already in place when the previous page
            // reappears.
            this.Services.PointOfSale.KeyboardClicked = true;
            this.Navigation.PopAsync();
        }

        private bool isTorchOn = false;
        private async void LightbulbButton_Clicked(object sender, EventArgs e)
        {
            // iOS switches the light through Xamarin.Essentials and tracks it in isTorchOn. Other
            // platforms use the scanner's own torch toggle.
            if (Device.RuntimePlatform == Device.iOS)
            {
                await ToggleTorchOniOS();
            }
            else
            {
                zxingScanner.ToggleTorch();
            }
        }
        private async Task ToggleTorchOniOS()
        {
            try
            {
                if (isTorchOn)
                {
                    // Turn off the flashlight
                    await Xamarin.Essentials.Flashlight.TurnOffAsync();
                }
                else
                {
                    // Turn on the flashlight
                    await Xamarin.Essentials.Flashlight.TurnOnAsync();
                }

                // The flag flips only once the call has succeeded. If it throws, the empty catch
                // keeps the old state, so the next tap retries the same direction.
                isTorchOn = !isTorchOn;
            }
            catch (Exception)
            {
            }
        }
        void ViewCartButton_Clicked(object sender, EventArgs e)
        {
            // This leaves through the app's navigation service, not the page's own Navigation.
            this.Services.Navigation.Pop();
        }
        public void continousBtn_Clicked(Object sender, EventArgs e)
        {
            // Each tap flips ContMode and sets the matching icon: green for on, black for off.
            if (ViewModel.ContMode == true)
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
