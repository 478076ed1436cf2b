/*
 * Code-behind for a barcode scanner page used during physical inventory. When the page appears it
 * turns on the ZXing scanner and the view model's scanning and analyzing flags, and when it leaves
 * it turns them off. The isTorchOn field is shared between the lightbulb handler and these two
 * lifecycle handlers, so a light switched on here is switched on again when the page returns. The
 * other buttons either leave the page or switch the view model's continuous mode.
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
    public partial class PhysicalInventoryScannerView : PhysicalInventoryScannerViewMain
    {
        public PhysicalInventoryScannerView()
        {
            InitializeComponent();
        }

        public PhysicalInventoryScannerView(IAppServices service)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            zxingScanner.IsEnabled = true;
            this.ViewModel.IsScanning = true;
            this.ViewModel.IsAnalyzing = true;
            // isTorchOn only changes inside ToggleTorchOniOS, so this restore only applies after
            // the iOS path has turned the light on.
            if (isTorchOn)
                _ = Xamarin.Essentials.Flashlight.TurnOnAsync();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The scanner is both disabled and stopped, so the camera does no decoding while the
            // page is hidden.
            zxingScanner.IsEnabled = false;
            zxingScanner.IsScanning = false;
            this.ViewModel.IsScanning = false;
            this.ViewModel.IsAnalyzing = false;
            if (isTorchOn)
                _ = Xamarin.Essentials.Flashlight.TurnOffAsync();

        }
        public override void InitlizeView()
        {
            base.InitlizeView();
        }

        public override void CreateControls()
        {
            base.CreateControls();
            // The item is stored on the view model as well as added to the toolbar, and its
            // command is the view model's OnOptionsClicked.
            this.ViewModel.OptionsButton = new ToolbarItem { Command = ViewModel.OnOptionsClicked, Text = "..." };
            this.ToolbarItems.Add(this.ViewModel.OptionsButton);
        }

        void KeyboardBtn_Clicked(object sender, EventArgs e)
        {
            // The flag is set on the shared physical inventory service before the pop starts, so
            // it is already set when the previous page comes back.
            this.Services.PhysicalInventory.KeyboardClicked = true;
            this.Navigation.PopAsync();
        }

        private bool isTorchOn = false;
        private async void LightbulbButton_Clicked(object sender, EventArgs e)
        {
            // On iOS the light goes through Xamarin.Essentials and this page tracks its state
            // itself. Other platforms let the scanner toggle its own torch.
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

                // The flag flips only after the await succeeds. If the call throws, the empty
                // catch leaves isTorchOn unchanged, so the next tap tries the same direction
                // again.
                isTorchOn = !isTorchOn;
            }
            catch (Exception)
            {
            }
        }
        void ViewCartButton_Clicked(object sender, EventArgs e)
        {
            // This pops through the app's navigation service, not through the page's own
            // Navigation.
            this.Services.Navigation.Pop();
        }
        public void continousBtn_Clicked(Object sender, EventArgs e)
        {
            // Each tap flips continuous mode and swaps the icon: green when on, black when off.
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
