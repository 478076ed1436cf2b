/*
 * Runs a page that reads inventory barcodes with an embedded ZXing scanner and hands each code to
 * the view model's ScanInventory. The camera scanner is switched on when the page appears and off
 * when it disappears. Typed entry and the expanded scanner are two other ways to reach the same
 * ScanInventory call. ScanInventoryViewMain ties the page to ScanInventoryViewModel through
 * BaseContentPage and passes no navigation data.
 */
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZXing;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZendaDex.Core.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
	public partial class ScanInventoryView : ScanInventoryViewMain
    {
        public ScanInventoryView(IAppServices service) : base(service)
		{
			InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The scanner view is enabled before scanning is turned on, and the view model's flags
            // are set to match.
            zxingScanner.IsEnabled = true;
            zxingScanner.IsScanning = true;
            ViewModel.IsScanning = true;
            ViewModel.IsAnalyzing = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Stops the camera while the page is hidden, so it runs only while the page is on
            // screen.
            zxingScanner.IsEnabled = false;
            zxingScanner.IsScanning = false;
        }

        private void KeyboardBtn_Clicked(object sender, System.EventArgs e)
        {
            Services.BarCodeScanner.EnterBarcode(this, (code) =>
            {
                if (code.IsNotEmpty())
                {
                    ViewModel.ScanInventory(code);
                    // Reopens the entry prompt after each non-empty code so several codes can be
                    // keyed in a row; an empty entry ends the loop.
                    KeyboardBtn_Clicked(this, null);
                }
            }, () =>
            {

            });
        }
        private void LightbulbBtn_Clicked(object sender, System.EventArgs e)
        {
            zxingScanner.ToggleTorch();
        }

        private async void ExpandBtn_Clicked(object sender, System.EventArgs e)
        {
            await Services.BarCodeScanner.ScanBarcode(this, (code) =>
            {
                if (code.IsNotEmpty())
                {
                    ViewModel.ScanInventory(code);
                }
            }, () =>
            {

            }, "");
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
        }
    }
    public class ScanInventoryViewMain : BaseContentPage<Core.ViewModels.ScanInventoryViewModel>, IBaseContentPage
    {
        public ScanInventoryViewMain(IAppServices service) : base(service, null)
        {
        }
    }
}
