/*
 * Holds the stream of a PDF document for a view to bind to, and raises a property change whenever
 * a new stream is assigned. It has no other state or behaviour.
 */
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.IO;

namespace ZendaDex.Core.ViewModels
{
    public class PdfViewModel : BaseViewModel, IBaseViewModel
    {
        #region ----- Private Vars -----
        private Stream _PdfDocumentStream;
        #endregion

        #region ----- CTOR -----
        public PdfViewModel(Services.IAppServices services) : base(services)
        {
        }
        #endregion

        #region ----- BaseViewModel -----
        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }
        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
        #endregion

        #region ----- Public Properties -----
        /// <summary>
        /// The stream is only stored and handed back; it is never opened, read, rewound or disposed
        /// here, so whoever assigns it keeps that responsibility.
        /// </summary>
        public Stream PdfDocumentStream
        {
            get { return _PdfDocumentStream; }
            set
            {
                OnPropertyChanged(_PdfDocumentStream = value);
            }
        }
        #endregion
    }
}
