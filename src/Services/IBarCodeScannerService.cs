/*
 * Declares barcode capture from a page, either scanned asynchronously or entered, with optional
 * result and cancel callbacks and a settable Barcode.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    public interface IBarCodeScannerService
    {
        string Barcode { get; set; }
        Task RequestPermission();
        /// <summary>
        /// Every argument after page is optional, so a caller may pass only the page.
        /// </summary>
        Task<string> ScanBarcode(Page page, Action<string> callback = null, Action callbackCancel = null, string scanType = "");
        string EnterBarcode(Page page, Action<string> callback = null, Action callbackCancel = null);
    }
}
