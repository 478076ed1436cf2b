/*
 * Sends a new password for a user under a reset token and then returns to sign-in. Init reads
 * Username and PasswordToken from the page parameter. ActionCommand checks the two password fields
 * and calls the password-management service. Then, on the main thread, it either shows the failure
 * message in Error or confirms the change and opens the login page.
 */
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Last step of a password reset: the new password, typed twice, is sent with the checked
    /// code; then the user signs in with it. The user name and code come in as the page's
    /// parameter.
    /// </summary>
    public class ChangePasswordViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ChangePasswordViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ BaseViewModel ]
        public override void Init(object parameter)
        {
            base.Init(parameter);
            if (parameter == null)
            {
                return;
            }
            // The parameter is read dynamically, so it must expose Username and PasswordToken; a
            // missing member fails only at run time. A null parameter leaves both null.
            var data = parameter as dynamic;
            Username = data.Username;
            PasswordToken = data.PasswordToken;
        }
        #endregion

        #region [ Public Props ]
        public string Username { get; set; }

        public string PasswordToken { get; set; }

        string _Password1;
        public string Password1
        {
            get { return _Password1; }
            set { OnPropertyChanged(_Password1 = value); }
        }

        string _Password2;
        public string Password2
        {
            get { return _Password2; }
            set { OnPropertyChanged(_Password2 = value); }
        }
        #endregion

        #region [ Commands ]
        /// <summary>
        /// Each read of this property builds a new Command around ActionCommand.
        /// </summary>
        public ICommand OnActionClick => new Command(ActionCommand);

        public async void ActionCommand()
        {
            Error = (Password1.IsEmpty() || Password2.IsEmpty()).Eval("", "Please enter in all fields.");
            // The match check runs only when the empty check set no error, so one message shows at
            // a time.
            if (!ErrorVisable)
            {
                Error = (Password1 != Password2).Eval("", "Passwords do not match.");
            }
            // IsLoading is set before the request is awaited, so a press while a change is pending
            // returns here.
            if (ErrorVisable || IsLoading)
            {
                return;
            }

            IsLoading = true;
            var message = "";
            // The callback's text becomes the message shown in either outcome; if it is never
            // called, message stays empty.
            var changed = await Services.PasswordManagement.Change(Username, PasswordToken, Password1, (code, text) => message = text);
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsLoading = false;
                if (!changed)
                {
                    Error = message;
                    return;
                }
                // An empty message falls back to a fixed success text.
                await ContentPage.DisplayAlert("Alert!", message.IsEmpty() ? "Password has been updated." : message, "Ok");
                App.GotoLoginPage();
            });
        }

        public ICommand OnCancelClick => new Command(CancelCommand);

        public void CancelCommand()
        {
            // Cancel goes to the login page without sending anything.
            App.GotoLoginPage();
        }
        #endregion
    }
}
