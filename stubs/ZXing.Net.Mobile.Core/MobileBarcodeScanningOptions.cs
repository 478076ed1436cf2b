// Stands in for ZXing.Mobile.MobileBarcodeScanningOptions of ZXing.Net.Mobile.
using System.Collections.Generic;

namespace ZXing.Mobile
{
    /// <summary>
    /// What a scanner looks for and how: the barcode formats, effort and camera size.
    /// </summary>
    public class MobileBarcodeScanningOptions
    {
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();

        public bool? TryHarder { get; set; }

        public CameraResolutionSelectorDelegate CameraResolutionSelector { get; set; }
    }
}
