using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// First run, while the app still holds the demo API key: sign in to the demo system as on
    /// the login page, or link the app to the store's system by its QR code or API key.
    /// </summary>
    public class MaidenLoginViewModel : LoginViewModel
    {
        #region [ CTOR ]
        public MaidenLoginViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ BaseViewModel ]
        /// <summary>
        /// Biometric sign-in uses what the view model holds, so the user name and password that
        /// the last sign-in stored are read in.
        /// </summary>
        public override async void InitlizeModel()
        {
            base.InitlizeModel();
            Username = await SecureStorage.GetAsync("username") ?? Username;
            Password = await SecureStorage.GetAsync("password") ?? Password;
        }
        #endregion

        #region [ Commands ]
        public ICommand OnScanQRClick => new Command(ScanQRCommand);

        /// <summary>
        /// Opens the scanner; a store's QR code, or its API key typed in, links the app to it.
        /// </summary>
        public void ScanQRCommand()
        {
            Services.Navigation.Push<FullScreenScannerViewModel>();
        }
        #endregion
    }
}
