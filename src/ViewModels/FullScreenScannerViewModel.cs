using System;
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZXing;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Full-screen camera that links the app to a store: the store's QR code holds
    /// "(database)(API key)" encrypted; its key replaces the current one and the app signs out,
    /// so the next sign-in reaches that store.
    /// </summary>
    public class FullScreenScannerViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public FullScreenScannerViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        bool _IsScanning;
        public bool IsScanning
        {
            get { return _IsScanning; }
            set { OnPropertyChanged(_IsScanning = value); }
        }

        bool _IsAnalyzing;
        public bool IsAnalyzing
        {
            get { return _IsAnalyzing; }
            set { OnPropertyChanged(_IsAnalyzing = value); }
        }

        Result _Result;
        public Result Result
        {
            get { return _Result; }
            set { OnPropertyChanged(_Result = value); }
        }
        #endregion

        #region [ Commands ]
        public ICommand HandleBarcodeScanned => new Command(ScanResult);

        /// <summary>
        /// Reads the API key from the scanned code; a code that is not a store's QR code is
        /// refused and scanning goes on.
        /// </summary>
        void ScanResult()
        {
            var code = Result?.Text;
            if (!IsAnalyzing || code.IsEmpty())
            {
                return;
            }
            IsAnalyzing = false;

            var parts = RijndaelManagedEncryption.Decrypt(code, "YOUR_QR_DECRYPTION_KEY").Split(new[] { ")(" }, StringSplitOptions.None);
            var apiKey = parts.Length == 2 && parts[0].Replace("(", "").IsNotEmpty() ? parts[1].Replace(")", "") : "";
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (apiKey.IsEmpty())
                {
                    await ContentPage.DisplayAlert("Alert", "This is not a QR code of your AIM system.", "Ok");
                    IsAnalyzing = true;
                    return;
                }
                await ContentPage.DisplayAlert("Please Wait.", "Connecting to your database. " +
                    "When complete, the Login screen will appear where you login with your AIM credentials.", "ok");
                Services.Cache.AuthToken = "";
                Services.MobileRestClient.ResetLogin(apiKey);
                App.GotoLogoutPage();
            });
        }
        #endregion
    }
}
