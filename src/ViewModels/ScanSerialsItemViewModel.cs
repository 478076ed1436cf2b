using System.Collections.ObjectModel;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// One scanned serial, changed or removed on the serial list the serials page handed over
    /// through the import service.
    /// </summary>
    public class ScanSerialsItemViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ScanSerialsItemViewModel(IAppServices services) : base(services)
        {
            Serials = Services.ScanForImport.Serials;
            originalSerial = Services.ScanForImport.SelectedSerial;
            serial = originalSerial;
        }
        #endregion

        #region [ Public Props ]
        private readonly string originalSerial;

        public ObservableCollection<string> Serials { get; }

        private string serial;
        public string Serial
        {
            get => serial;
            set => OnPropertyChanged(serial = value);
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Puts the edited serial in the place of the one chosen.
        /// </summary>
        public void Update()
        {
            var index = Serials.IndexOf(originalSerial);
            if (index >= 0)
            {
                Serials[index] = Serial.Trim();
            }
        }

        public void Delete()
        {
            Serials.Remove(originalSerial);
        }
        #endregion
    }
}
