/*
 * Signs a user in to the chosen store in two chained server calls: sign-on, then the access list,
 * each answered in a callback moved to the main thread. The email is shared through
 * Services.WhiteLabel.Username, which the register lookup and the forgot-password command both
 * write and InitlizeModel reads back. The forgot-password and register commands only lead to other
 * pages.
 */
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;
using AccessList = ZendaDex.Core.AIMSiRestClient.RestRequestModels.AccessList;
using SignOn = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SignOn;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Sign-in to the chosen store of a white-label app: the user's email and password. Forgot
    /// Password mails a code for a new password; Register Account creates an account at the store.
    /// </summary>
    public class WhiteLabelViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public WhiteLabelViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ BaseViewModel ]
        public override void InitlizeModel()
        {
            base.InitlizeModel();
            // Prefills the field with the email saved by the store lookup or an earlier sign-in.
            Username = Services.WhiteLabel.Username;
        }
        #endregion

        #region [ Public Props ]
        string _Username;
        public string Username
        {
            get { return _Username; }
            set { OnPropertyChanged(_Username = value); }
        }

        string _Password;
        public string Password
        {
            get { return _Password; }
            set { OnPropertyChanged(_Password = value); }
        }
        #endregion

        #region [ Commands ]
        public ICommand OnLoginClick => new Command(LoginCommand);

        /// <summary>
        /// Signs on, keeps the session and the user's rights, and opens home.
        /// </summary>
        public void LoginCommand()
        {
            Error = (Username.IsEmpty() || Password.IsEmpty()).Eval("", "Please enter in all fields.");
            // While a sign-on is running, IsLoading makes further taps return here without sending
            // another request.
            if (ErrorVisable || IsLoading)
            {
                return;
            }

            IsLoading = true;
            Services.Cache.ResetLogin();
            var request = new SignOn(Username.Trim(), Password, Services.DeviceInfo.Id, "", Services.DeviceInfo.Name);
            Services.MobileRestClient.SignOn(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var message = response?.Status?.ErrorMessage;
                    // Three cases fail: an error message, no response, or a response with an empty
                    // token. A reply with no message and no token shows "Login failed".
                    if (message.IsNotEmpty() || response == null || response.Token.IsEmpty())
                    {
                        // IsLoading is reset only on failure here; on success it stays set until
                        // the access list arrives, so the command stays blocked through both
                        // calls.
                        IsLoading = false;
                        Error = message.IsNotEmpty() ? message : "Login failed";
                        return;
                    }

                    Services.WhiteLabel.Username = Username.Trim();
                    Services.Cache.IsAdmin = response.IsAdmin;
                    Services.Cache.IsSuperAdmin = response.IsSuperAdmin;
                    Services.Cache.Username = Username.Trim();
                    SecureStorage.SetAsync("username", Username.Trim());
                    SecureStorage.SetAsync("password", Password);
                    // The token and user details are stored before the access list request below
                    // is made.
                    Services.Cache.AuthToken = response.Token;
                    Services.Cache.UserDetails = response.UserDetails;
                    Services.Cache.ClientLocation = response.UserDetails?.LocationName;
                    Services.Cache.TaxAuthorityName = response.UserDetails?.TaxAuthorityName;
                    Services.Resource.LoadResource();

                    Services.MobileRestClient.AccessList(new AccessList(), (queueAcl, access) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            IsLoading = false;
                            // The earlier list is cleared first, so only the entries of this
                            // response are added before home opens.
                            Services.AccessList.ClearAccessList();
                            Services.AccessList.AddAccess(access);
                            App.GotoHomePage();
                        });
                    });
                });
            });
        }

        public ICommand OnForgotPasswordClick => new Command(ForgotPasswordCommand);

        /// <summary>
        /// Mails a code to the email given, then opens the page where the code and the new
        /// password are entered.
        /// </summary>
        public async void ForgotPasswordCommand()
        {
            Error = Username.IsEmpty().Eval("", "Please enter your email address.");
            if (ErrorVisable || IsLoading)
            {
                return;
            }

            IsLoading = true;
            // The trimmed email is saved before the request so the next page can read it, even
            // when the request fails.
            Services.WhiteLabel.Username = Username.Trim();
            var message = "";
            // Only the callback's text is kept, for display on failure; if the callback never
            // runs, message stays "" and Error is set to "".
            var sent = await Services.PasswordManagement.Forgot(Services.WhiteLabel.Username, (code, text) => message = text);
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsLoading = false;
                if (!sent)
                {
                    Error = message;
                    return;
                }
                await ContentPage.Navigation.PushAsync(new WhiteLabelForgotPasswordView(Services));
            });
        }

        public ICommand OnRegisterUserClick => new Command(RegisterUserCommand);

        public void RegisterUserCommand()
        {
            // Opens the registration page through the navigation service by view model type, with
            // no check or loading state.
            Services.Navigation.Push<RegisterUserViewModel>();
        }
        #endregion
    }
}
