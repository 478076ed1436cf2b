using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZXing;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Full-screen camera for the physical inventory count. Each barcode is counted into the same
    /// records as the count page, through the lookup and rules it inherits.
    /// </summary>
    public class PhysicalInventoryScannerViewModel : PhysicalInventoryViewModel, IBaseViewModel
    {
        #region [ Public Props ]
        bool _IsScanning;
        public bool IsScanning
        {
            get => _IsScanning;
            set => OnPropertyChanged(_IsScanning = value);
        }

        bool _IsAnalyzing;
        public bool IsAnalyzing
        {
            get => _IsAnalyzing;
            set => OnPropertyChanged(_IsAnalyzing = value);
        }

        Result _Result;
        public Result Result
        {
            get => _Result;
            set => OnPropertyChanged(_Result = value);
        }

        bool _ContMode;
        /// <summary>
        /// Continuous mode keeps the camera open after each count; without it the page closes.
        /// </summary>
        public bool ContMode
        {
            get => _ContMode;
            set => OnPropertyChanged(_ContMode = value);
        }
        #endregion

        #region [ CTOR ]
        public PhysicalInventoryScannerViewModel(IAppServices services) : base(services)
        {
            ContMode = true;
        }
        #endregion

        #region [ Commands ]
        public ICommand HandleBarcodeScanned => new Command(ScanResult);

        /// <summary>
        /// The camera pauses while a code is handled and resumes half a second later, so one
        /// barcode is not read twice.
        /// </summary>
        void ScanResult()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (!IsScanning)
                {
                    return;
                }

                IsScanning = false;
                IsAnalyzing = false;
                string code = Result?.Text;
                if (code.IsNotEmpty())
                {
                    new SoundService().PlaySoundAsync("beep.wav");
                    GetScannedItem(code);
                }

                await Task.Delay(500);
                IsScanning = true;
                IsAnalyzing = true;
            });
        }
        #endregion

        protected override async void OnItemCounted()
        {
            if (!ContMode && ContentPage != null)
            {
                await ContentPage.Navigation.PopAsync();
            }
        }
    }
}
