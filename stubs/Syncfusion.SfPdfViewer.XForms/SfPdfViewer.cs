// Stand-in for Syncfusion's SfPdfViewer (Syncfusion.SfPdfViewer.XForms package): loads a PDF from a
// stream and keeps it, counting its pages; saving hands a copy to DocumentSaveInitiated.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : View
    {
        public static readonly BindableProperty InputFileStreamProperty =
            BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer), null,
                propertyChanged: (b, o, n) => ((SfPdfViewer)b).Load((Stream)n));

        /// <summary>
        /// Page objects of a PDF: "/Type /Page", not "/Type /Pages".
        /// </summary>
        private static readonly Regex PageObject = new Regex(@"/Type\s*/Page(?![a-zA-Z])");

        private byte[] document;

        /// <summary>
        /// The PDF to show; it is read to the end when set.
        /// </summary>
        public Stream InputFileStream
        {
            get => (Stream)GetValue(InputFileStreamProperty);
            set => SetValue(InputFileStreamProperty, value);
        }

        /// <summary>
        /// Pages of the loaded PDF; 0 when none is loaded.
        /// </summary>
        public int PageCount { get; private set; }

        public event EventHandler<DocumentSaveInitiatedEventArgs> DocumentSaveInitiated;

        /// <summary>
        /// Saves the loaded PDF: raises DocumentSaveInitiated with a copy of it and returns that
        /// copy.
        /// </summary>
        public Stream SaveDocument()
        {
            var copy = new MemoryStream(document ?? new byte[0]);
            DocumentSaveInitiated?.Invoke(this, new DocumentSaveInitiatedEventArgs(copy));
            copy.Position = 0;
            return copy;
        }

        private void Load(Stream stream)
        {
            document = null;
            PageCount = 0;
            if (stream == null)
            {
                return;
            }
            using (var buffer = new MemoryStream())
            {
                if (stream.CanSeek)
                {
                    stream.Position = 0;
                }
                stream.CopyTo(buffer);
                document = buffer.ToArray();
            }
            PageCount = PageObject.Matches(Encoding.GetEncoding("ISO-8859-1").GetString(document)).Count;
        }
    }

    public class DocumentSaveInitiatedEventArgs : EventArgs
    {
        public DocumentSaveInitiatedEventArgs(Stream saveStream)
        {
            SaveStream = saveStream;
        }

        /// <summary>
        /// The PDF being saved.
        /// </summary>
        public Stream SaveStream { get; }
    }
}
