/*
 * Backs the mobile settings screen: bindable setting flags, database name and server labels,
 * scanner position choices and links to update notes. Connecting to a different database happens
 * through ScanQRCode, which on a virtual device accepts a typed API key and otherwise reads a QR
 * code. ProcessScanCode decrypts and splits that code into a database name and key. Either path
 * clears the cached auth token, resets the REST client's login with the new key and sends the app
 * to the logout page so the user signs in again. GetDatabaseInfo fills the server and database
 * labels from the REST client.
 */
#region snippet_Namespaces
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
#endregion snippet_Namespaces

namespace ZendaDex.Core.ViewModels 
{
    /// <summary>
    /// Pairs an image source with a long key.
    /// </summary>
    public class ImagesSrc
    {
        #region Properties
        public ImageSource Source { get; set; }
        public long Uri_pk { get; set; }
        #endregion

        #region Constructor
        public ImagesSrc()
        {

        }
        #endregion
    }
    public class MobileSettingsViewModel : BaseViewModel
    {
        #region Snippet_Creadentials
        private bool _defaultScannerMode = false;
        #endregion
        #region Snippet_Props
        private bool _promptForQty = false;
        private bool _planCodeRestrict = false;
        private bool _enableBiometrics = false;

        private string _versionNum;

        private string _dbName;
        private string _serverName;

        /// <summary>
        /// Each setter assigns the field inside the argument expression, then raises change
        /// notification for its property.
        /// </summary>
        public bool DefaultScannerMode { get { return _defaultScannerMode; } set { OnPropertyChanged(_defaultScannerMode = value, nameof(DefaultScannerMode)); } }

        public bool PromptForQty { get { return _promptForQty; } set { OnPropertyChanged(_promptForQty = value, nameof(PromptForQty)); } }
        public bool PlanCodeRestrict { get { return _planCodeRestrict; } set { OnPropertyChanged(_planCodeRestrict = value, nameof(PlanCodeRestrict)); } }
        public bool EnableBiometrics { get { return _enableBiometrics; } set { OnPropertyChanged(_enableBiometrics = value, nameof(EnableBiometrics)); } }

        public string VersionNumber { get { return _versionNum; } set { OnPropertyChanged(_versionNum = value, nameof(VersionNumber)); } }

        public string DbName { get { return _dbName; } set { OnPropertyChanged(_dbName = value, nameof(DbName)); } }
        public string ServerName { get { return _serverName; } set { OnPropertyChanged(_serverName = value, nameof(ServerName)); } }

        private List<string> _scannerPositions;
        #endregion
        
        #region Methods
        public ICommand OnQRScan
        {
            get
            {
                return new Command(ScanQRCode);
            }
        }
        public ICommand TapCommand
        {
            get
            {
                return new Command(OpenNotesUrl);
            }
        }

        /// <summary>
        /// iOS opens the notes through Launcher; other platforms open them through Browser.
        /// </summary>
        public async void OpenNotesUrl()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                await Launcher.OpenAsync(new Uri("https://www.vendor.example/topic/zendadexupdatenotes"));
            }
            else
            {
                await Browser.OpenAsync(new Uri("https://www.vendor.example/topic/zendadexupdatenotes"));
            }
           
        }

        public async void ScanQRCode()
        {
            // On an emulator or simulator the API key is typed instead; an empty entry or a cancel
            // falls through to the scanner call below.
            if (DeviceInfo.DeviceType == DeviceType.Virtual)
            {
                string apiKey = await ((ContentPage)ContentPage).DisplayPromptAsync("API Key", "Please Enter an API Key", "Ok", "Cancel");

                if (!string.IsNullOrEmpty(apiKey))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ((ContentPage)ContentPage).DisplayAlert("Please Wait.", "Connecting to your database. " +
                            "When complete, the Login screen will appear where you login with your AIM credentials.", "ok");
                        // The cached token is dropped before ResetLogin so the session from the
                        // previous database is not carried over to the new key.
                        Services.Cache.AuthToken = "";
                        Services.MobileRestClient.ResetLogin(apiKey);
                        // Navigation is queued as a separate main-thread action, after the current
                        // one finishes.
                        Device.BeginInvokeOnMainThread(App.GotoLogoutPage);
                    });
                    return;
                }
            }

            // A successful scan passes its code to ProcessScanCode; the failure callback passes an
            // empty string, which ProcessScanCode ignores.
            await Services.BarCodeScanner.ScanBarcode(
               ContentPage, (code) =>
               {
                   ProcessScanCode(code);
               }, () =>
               {
                   ProcessScanCode("");
               });
        }

        private void ProcessScanCode(string code)
        {
            if (code.IsNotEmpty())
            {
                string key = "YOUR_QR_DECRYPTION_KEY";
                // A null or empty result from decryption means the code could not be read, and the
                // method returns without changes.
                string DecryptedString = RijndaelManagedEncryption.Decrypt(code, key);

                if (String.IsNullOrEmpty(DecryptedString))
                {
                    return;
                }
                // The plaintext is expected as "(name)(key)": "(Shop)(abc123)" splits on ")(" into
                // "(Shop" and "abc123)". Any other number of parts is ignored.
                string[] DecryptedArray = DecryptedString.Split(new string[] { ")(" }, StringSplitOptions.None);
                if (DecryptedArray == null || DecryptedArray.Length != 2)
                {
                    return;
                }

                // Replace removes every parenthesis in each part, not only the outer ones, so
                // "Shop" and "abc123" result from the example above.
                string dbName = DecryptedArray[0].Replace("(", "");
                string newApiKey = DecryptedArray[1].Replace(")", "");

                // Both parts must be non-empty before the login is reset.
                if (dbName.IsEmpty() || newApiKey.IsEmpty())
                {
                    return;
                }

                Device.BeginInvokeOnMainThread(async () =>
                 {
                     // The alert is awaited here, so the reset and navigation wait until the user
                     // dismisses it.
                     await ((ContentPage)ContentPage).DisplayAlert("Please Wait.", "Connecting to your database. " +
                       "When complete, the Login screen will appear where you login with your AIM credentials.", "ok");
                     Services.Cache.AuthToken = "";
                     Services.MobileRestClient.ResetLogin(newApiKey);
                     Device.BeginInvokeOnMainThread(App.GotoLogoutPage);
                 });
                   
            }
        }
        public MobileSettingsViewModel(IAppServices services) : base(services)
        {
            // The scanner position choices are filled as soon as the model is constructed.
            GetScannerPositions();
        }

        /// <summary>
        /// Six fixed labels, in the order they are listed.
        /// </summary>
        private void GetScannerPositions()
        {
            ScannerPositions = new List<string>();
            ScannerPositions.Add("Top Right");
            ScannerPositions.Add("Top Left");
            ScannerPositions.Add("Middle Right");
            ScannerPositions.Add("Middle Left");
            ScannerPositions.Add("Bottom Right");
            ScannerPositions.Add("Bottom Left");
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }

        public List<string> ScannerPositions
        {
            get { return _scannerPositions; }
            set
            {
                OnPropertyChanged(_scannerPositions = value, nameof(ScannerPositions));
            }
        }

        /// <summary>
        /// A null response leaves the labels unchanged; otherwise each value is shown with its
        /// caption prefix.
        /// </summary>
        public async void GetDatabaseInfo()
        {
            var dbRequest = new AIMSiRestClient.RestRequestModels.DatabaseInfo();
            await Services.MobileRestClient.DatabaseInfo(dbRequest, (queue, response) =>
            {
                if (response != null)
                {
                    ServerName = "Server Name: " + response.ServerName;
                    DbName = "Database Name: " + response.Name;
                }
            } );
        }
        #endregion
    }
}
