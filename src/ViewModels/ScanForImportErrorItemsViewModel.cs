/*
 * Shows the items an import refused by holding the import service's error collection, which the
 * import clears and refills from each successful reply.
 */
using System.Collections.ObjectModel;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The items an import refused, as the import service holds them.
    /// </summary>
    public class ScanForImportErrorItemsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ScanForImportErrorItemsViewModel(IAppServices services) : base(services)
        {
            // Read when the page is built, and ImportScannedItems opens this page only after it
            // has refilled this collection with the reply's refused items.
            ErrorItems = Services.ScanForImport.ErrorItems;
        }
        #endregion

        #region [ Public Props ]
        private ObservableCollection<ScanForImportErrorItem> errorItems;
        public ObservableCollection<ScanForImportErrorItem> ErrorItems
        {
            get => errorItems;
            set => OnPropertyChanged(errorItems = value);
        }
        #endregion
    }
}
