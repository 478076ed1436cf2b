using System.Collections.ObjectModel;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Serials scanned for one serialized SKU; on Done the page turns each into a row of the
    /// import. The SKU's record comes as the navigation data, else from the import service.
    /// </summary>
    public class ScanForImportScanSerialsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ScanForImportScanSerialsViewModel(IAppServices services) : this(services, null)
        {
        }

        public ScanForImportScanSerialsViewModel(IAppServices services, object data) : base(services)
        {
            SkuRec = data as InventoryLookupModel ?? Services.ScanForImport.SelectedItem ?? new InventoryLookupModel();
            CurrentSku = SkuRec.Sku;
        }
        #endregion

        #region [ Public Props ]
        /// <summary>
        /// The SKU the serials belong to.
        /// </summary>
        public InventoryLookupModel SkuRec { get; }

        public string CurrentSku { get; }

        private ObservableCollection<string> serials = new ObservableCollection<string>();
        public ObservableCollection<string> Serials
        {
            get => serials;
            set => OnPropertyChanged(serials = value);
        }

        private bool isVisible;
        public bool IsVisible
        {
            get => isVisible;
            set => OnPropertyChanged(isVisible = value);
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Brings the serial to the top of the list, so the latest scan shows first.
        /// </summary>
        public void MoveItemOnTop(string serial)
        {
            var index = Serials.IndexOf(serial);
            if (index > 0)
            {
                Serials.Move(index, 0);
            }
            IsVisible = false;
        }
        #endregion
    }
}
