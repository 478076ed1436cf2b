/*
 * A full-screen barcode scanner page that turns scanning on in the control and the view model when
 * shown and off when hidden. A keyboard button lets the user type a code instead. A non-empty code
 * clears cached login and inventory data, resets the REST client's login with that code and goes
 * to the logout page. On iOS the torch is driven through Flashlight and tracked in isTorchOn; on
 * other platforms the scanner control toggles it. The classes at the end give each scanner page a
 * non-generic base tied to its view model type.
 */
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials; 
using System.Threading.Tasks;

namespace ZendaDex.Core.Views
{
    public partial class FullScreenScannerView : FullScreenScannerViewMain
    {
        public FullScreenScannerViewModel FullScreenZxingScannerVM;
        /// <summary>
        /// Set only by ToggleTorchOniOS, so it stays false on other platforms; OnAppearing and
        /// OnDisappearing use it to relight or switch off the torch as the page is shown or hidden.
        /// </summary>
        bool isTorchOn = false;

        public FullScreenScannerView()
        {
        }

        public FullScreenScannerView(IAppServices service) : base(service)
        {
            InitializeComponent();          
        }

        public FullScreenScannerView(IAppServices service, object data) : base(service, data)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The control and the view model flags are set together, and OnDisappearing clears the
            // same four.
            zxingScanner.IsEnabled = true;
            zxingScanner.IsScanning = true;
            ViewModel.IsScanning = true;
            ViewModel.IsAnalyzing = true;            
            // The task is discarded so OnAppearing stays synchronous.
            if (isTorchOn)
                _ = Flashlight.TurnOnAsync();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            zxingScanner.IsEnabled = false;
            zxingScanner.IsScanning = false;
            ViewModel.IsScanning = false;
            ViewModel.IsAnalyzing = false;             
            if (isTorchOn)
                _ = Flashlight.TurnOffAsync();
        }

        public override void InitlizeView()
        {            
            base.InitlizeView();
        }

        private void KeyboardBtn_Clicked(object sender, EventArgs e)
        {
            // The second callback handles cancelling, which does nothing.
            this.Services.BarCodeScanner.EnterBarcode(this, (code) =>
            {
                // A code is treated as a new connection: the cached token and physical inventory
                // state are cleared before ResetLogin, so the next login starts empty.
                if (code.IsNotEmpty())
                {
                    DisplayAlert("Please Wait.", "Connecting to your database. When complete, the Login screen will appear where you login with your AIM credentials.", "ok");
                    this.Services.Cache.AuthToken = "";
                    this.Services.Cache.PhysicalInventoryLoc = "";
                    this.Services.Cache.PhysicalInvRecords = new ObservableCollection<Models.InventoryLookupModel>();
                    this.Services.Cache.AuthToken = "";
                    Services.MobileRestClient.ResetLogin(code);
                    // Queues the logout navigation on the UI thread; the alert above is not
                    // awaited.
                    Device.BeginInvokeOnMainThread(App.GotoLogoutPage);
                }
                else
                {
                    // An empty code reopens the prompt, so the user is asked again until a code is
                    // entered or entry is cancelled.
                    KeyboardBtn_Clicked(this, null);
                }
            }, () =>
            {
                return;
            });
        }

        private async void LightbulbButton_Clicked(object sender, EventArgs e)
        {

            if (Device.RuntimePlatform.Equals("iOS"))
            {
                await ToggleTorchOniOS();
            }
            else
            {
                this.zxingScanner.ToggleTorch();
            }
        }

        private async Task ToggleTorchOniOS()
        {
            try
            {
                if (isTorchOn)
                    await Flashlight.TurnOffAsync();
                else
                    await Flashlight.TurnOnAsync();

                // Flipped only after the Flashlight call succeeds; if it throws, the state is left
                // unchanged.
                isTorchOn = !isTorchOn;
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// A non-generic base lets the XAML partial class derive from BaseContentPage with a fixed view
    /// model type.
    /// </summary>
    public class FullScreenScannerViewMain : BaseContentPage<FullScreenScannerViewModel>, IBaseContentPage
    {
        public FullScreenScannerViewMain() : base() { }
        public FullScreenScannerViewMain(IAppServices service) : base(service) { }
        public FullScreenScannerViewMain(IAppServices service, object data) : base(service, data) { }
    }

    /// <summary>
    /// These scanner bases have no constructor that takes data.
    /// </summary>
    public class PointOfSaleScannerViewMain : BaseContentPage<PointOfSaleScannerViewModel>, IBaseContentPage
    {
        public PointOfSaleScannerViewMain() : base() { }
        public PointOfSaleScannerViewMain(IAppServices service) : base(service) { }
    }

    public class PhysicalInventoryScannerViewMain : BaseContentPage<PhysicalInventoryScannerViewModel>, IBaseContentPage
    {
        public PhysicalInventoryScannerViewMain() : base() { }
        public PhysicalInventoryScannerViewMain(IAppServices service) : base(service) { }
    }


}
