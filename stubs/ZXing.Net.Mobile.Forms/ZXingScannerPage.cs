// Stands in for ZXing.Net.Mobile.Forms.ZXingScannerPage: a page filled by a scanner view. The
// phone hands it barcodes through Scan(text), as for the view.
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// A full-screen scanner; OnScanResult is raised for each barcode its view decodes.
    /// </summary>
    public class ZXingScannerPage : ContentPage
    {
        readonly ZXingScannerView scanner;

        public event ScanResultDelegate OnScanResult;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null)
        {
            scanner = new ZXingScannerView
            {
                Options = options ?? new MobileBarcodeScanningOptions(),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            scanner.OnScanResult += result => OnScanResult?.Invoke(result);
            Content = scanner;
        }

        public bool IsScanning
        {
            get => scanner.IsScanning;
            set => scanner.IsScanning = value;
        }

        /// <summary>
        /// The camera sees a barcode with this text.
        /// </summary>
        public void Scan(string text) => scanner.Scan(text);
    }
}
