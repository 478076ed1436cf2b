using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The scan-for-import list page: the import's items, typed or brought back by the camera
    /// page, and their import.
    /// </summary>
    public class ScanForImportListViewModel : ScanForImportViewModel
    {
        #region [ CTOR ]
        public ScanForImportListViewModel(IAppServices services) : base(services)
        {
        }
        #endregion
    }
}
