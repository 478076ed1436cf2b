// Stands in for ZXing.Mobile.MobileBarcodeScanner of ZXing.Net.Mobile: the full-screen camera
// scanner and the texts of its overlay. This device has no camera, so there is nothing to focus.
namespace ZXing.Mobile
{
    /// <summary>
    /// The camera scanner's settings.
    /// </summary>
    public class MobileBarcodeScanner
    {
        public bool UseCustomOverlay { get; set; }

        public string TopText { get; set; }

        public string BottomText { get; set; }

        /// <summary>
        /// Asks the camera to focus; with no camera it does nothing.
        /// </summary>
        public void AutoFocus()
        {
        }
    }
}
