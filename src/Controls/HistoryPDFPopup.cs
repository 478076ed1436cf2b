/*
 * Shows a receipt PDF for a history record inside popup content. The constructor places an
 * SfPdfViewer and calls PrintPDF at once, which sends a PrintReceipt request for the record's Ref.
 * The callback decodes the base64 PdfStream into a MemoryStream and hands it to the viewer on the
 * main thread. ShowPopup only builds the popup and leaves showing it to the caller.
 */
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using Syncfusion.SfPdfViewer.XForms;
using System.IO;
using Xamarin.Forms;

namespace ZendaDex.Core.Controls
{
    public class HistoryPDFPopup : BaseViewCell
    {
        private HistroyRecordModel mInventory;

        private SfPdfViewer pdfViewer;

        private Stream _PdfDocumentStream;

        public Stream PdfDocumentStream
        {
            get
            {
                return _PdfDocumentStream;
            }
            set
            {
                OnPropertyChanged<Stream>(_PdfDocumentStream = value, "PdfDocumentStream");
            }
        }

        public HistoryPDFPopup(HistroyRecordModel historyInventory)
        {
            mInventory = historyInventory;
            pdfViewer = new SfPdfViewer
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            View = pdfViewer;
            PrintPDF();
        }

        public static HistoryPDFPopup Create(HistroyRecordModel inventory)
        {
            return new HistoryPDFPopup(inventory);
        }

        /// <summary>
        /// Returns the popup without showing it; SearchHistoryInventoryFooter calls
        /// ShowOnBackground on the result.
        /// </summary>
        public static CustomPopupLayout ShowPopup(HistroyRecordModel historyInventory)
        {
            return CustomPopupLayout.Create("PRINT PDF", new HistoryPDFPopup(historyInventory))
                             .FullScreen(true, 10);
        }

        public void PrintPDF()
        {
            var request = new AIMSiRestClient.RestRequestModels.PrintReceipt { Ref = mInventory.Ref };

            // The request starts during construction, so the fetch is already running before the
            // popup is shown.
            Services.MobileRestClient.PrintReceipt(request, (queue, response) =>
            {
                if (response?.PdfStream != null)
                {
                    var pdfBytes = StringExtensions.Base64DecodeRaw(response.PdfStream);

                    // If the decode returns null, loading is skipped and the viewer stays empty,
                    // with nothing logged.
                    if (pdfBytes != null)
                    {
                        PdfDocumentStream = new MemoryStream(pdfBytes);

                        if (PdfDocumentStream != null)
                            Device.BeginInvokeOnMainThread(() => pdfViewer.InputFileStream = PdfDocumentStream);
                    }
                }
                else
                {
                    // A missing response or PdfStream is logged as the response's JSON.
                    Services.LogCat.Print("SearchHistoryInventoryFooter", "PrintPDF", ObjectExtentions.ToJson(response));
                }
            });
        }
    }
}
