// Stands in for ZXing.Net.Mobile.Forms' ScanResultDelegate.
namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// Handles a barcode the scanner decoded.
    /// </summary>
    public delegate void ScanResultDelegate(Result result);
}
