using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The full-screen camera of a scan for import. It scans into the import service's list,
    /// which the list page shows again when the camera closes.
    /// </summary>
    public class ScanForImportScannerViewModel : ScanForImportViewModel
    {
        #region [ CTOR ]
        public ScanForImportScannerViewModel(IAppServices services) : base(services)
        {
        }
        #endregion
    }
}
