/*
 * Runs the login screen. When it appears on a physical device with biometrics enabled in the
 * cache, it checks the stored opt-in and asks the device to authenticate. On success it loads the
 * stored username and password into the view model and runs its login command. The login button
 * runs the same command directly. Disconnect resets cached connection and scanner settings to demo
 * defaults, then calls App.GetCorrectLogin.
 */
using System;
using System.Net.Http.Headers;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Linq;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

namespace ZendaDex.Core.Views {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : LoginViewBase {
        public LoginView(IAppServices service) : base(service) {
            InitializeComponent();
        }

        public LoginView(IAppServices service, object data) : base(service, data) {
            InitializeComponent();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Emulators skip biometric login entirely, so only the manual button works there.
            if(DeviceInfo.DeviceType == DeviceType.Virtual) { return; }
            try
            {

                // Biometric login is attempted only when the cached flag is already on; the stored
                // value below then decides whether it stays on.
                if (IOC.Services.Cache.EnableBiometrics)
                {
                    var storedBiometrics = await SecureStorage.GetAsync("EnableBiometrics");
                    if (storedBiometrics != null)
                    {
                        // The comparison lowercases first, so "True" and "TRUE" also count. A
                        // stored value other than true turns the cached flag off, while a missing
                        // value leaves it unchanged.
                        if (storedBiometrics.ToString().ToLower().Equals("true"))
                        {
                            IOC.Services.Cache.EnableBiometrics = true;
                            // Passing false means IsAvailableAsync reports availability without
                            // counting a device passcode fallback.
                            var isAvailable = await CrossFingerprint.Current.IsAvailableAsync(false);
                            if (!isAvailable)
                            {
                                await DisplayAlert("Alert", "Setup face id or fingerprint on mobile device.", "OK");
                                return;
                            }
                            var result = await CrossFingerprint.Current.AuthenticateAsync(new AuthenticationRequestConfiguration("Alert!", "I would like to use your biometrics to login."));
                            if (result.Authenticated)
                            {
                                try
                                {
                                    // If either stored value is missing, GetAsync returns null,
                                    // the ToString call throws, and the inner catch shows that
                                    // message instead of logging in.
                                    var pswd = await SecureStorage.GetAsync("password");
                                    ViewModel.Password = pswd.ToString();
                                    var user = await SecureStorage.GetAsync("username");
                                    ViewModel.Username = user.ToString();
                                    ViewModel.LoginCommand();
                                    if (Device.RuntimePlatform == "Android")
                                    {
                                        return;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    await DisplayAlert("Error", ex.Message, "OK");
                                }
                                return;
                            }
                            await DisplayAlert("Error", "Authentication failed.", "OK");
                            return;
                        }
                        IOC.Services.Cache.EnableBiometrics = false;
                    }
                }
            }
            catch(Exception e)
            {
                // Any failure reading secure storage or talking to the biometric plugin ends up
                // here as an alert, and the page stays usable for manual login.
                await DisplayAlert("Error", e.Message, "OK");
            }
        }

        void loginButton_Clicked(System.Object sender, System.EventArgs e)
        {
            ViewModel.LoginCommand();
        }

        async void disconnectButton_Clicked(System.Object sender, System.EventArgs e)
        {
            if (await DisplayAlert("Alert", "Are you sure you want to disconnect from your database? You will be set to the Mobile Demo system and need to re-scan your QR code.", "Yes", "No"))
            {
                // Cached physical inventory state, the auth token, scanner preferences and the
                // biometric flag are all reset before switching keys.
                IOC.Services.Cache.PhysicalInventoryLoc = "";
                IOC.Services.Cache.PhysicalInvRecords = new System.Collections.ObjectModel.ObservableCollection<Models.InventoryLookupModel>();
                IOC.Services.Cache.PhysicalPromptForQty = false;
                IOC.Services.Cache.AuthToken = "";
                IOC.Services.Cache.DefaultScannerMode = false;
                IOC.Services.Cache.EnableBiometrics = false;
                IOC.Services.Cache.ScannerPosition = "Bottom Right";
                // The chained assignment writes the same key to both the cache and the live
                // environment, so they cannot disagree afterwards.
                IOC.Services.Environment.Environment.ApiKey = IOC.Services.Cache.ApiKey = "YOUR_DEMO_API_KEY";
                App.GetCorrectLogin(true);
            }
        }
    }


    /// <summary>
    /// Fixes the login page's view model type to LoginViewModel and passes optional navigation data
    /// through to the base page.
    /// </summary>
    public class LoginViewBase : BaseContentPage<LoginViewModel> {
        public LoginViewBase(IAppServices service) : base(service) {
        }

        public LoginViewBase(IAppServices service, System.Object data) : base(service, data) {
        }
    }
}
