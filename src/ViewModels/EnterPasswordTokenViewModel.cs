/*
 * Checks the reset code the user typed for the user name given at Init, and when the server
 * accepts it opens the new-password page with both; Cancel goes back to login.
 */
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Second step of a password reset: the code mailed to the user is checked with the server,
    /// then the page for the new password opens. The user name comes in as the page's parameter.
    /// </summary>
    public class EnterPasswordTokenViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public EnterPasswordTokenViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ BaseViewModel ]
        public override void Init(object parameter)
        {
            base.Init(parameter);
            // A parameter that is not a string leaves Username null.
            Username = parameter as string;
        }
        #endregion

        #region [ Public Props ]
        public string Username { get; set; }

        string _PasswordToken;
        public string PasswordToken
        {
            get { return _PasswordToken; }
            set { OnPropertyChanged(_PasswordToken = value); }
        }
        #endregion

        #region [ Commands ]
        public ICommand OnActionClick => new Command(ActionCommand);

        public async void ActionCommand()
        {
            Error = PasswordToken.IsEmpty().Eval("", "Please enter the code from the email.");
            // A showing error or a check already running stops here, so one tap sends at most one
            // request.
            if (ErrorVisable || IsLoading)
            {
                return;
            }

            IsLoading = true;
            var message = "";
            var token = PasswordToken.Trim();
            // The callback's text is kept in message so that a failure can show the server's
            // reason.
            var valid = await Services.PasswordManagement.VerifyCode(Username, token, (code, text) => message = text);
            Device.BeginInvokeOnMainThread(() =>
            {
                IsLoading = false;
                if (!valid)
                {
                    Error = message;
                    return;
                }
                // The trimmed token is passed on, the same one the server has just accepted.
                Services.Navigation.Push<ChangePasswordViewModel>(new { Username, PasswordToken = token });
            });
        }

        public ICommand OnCancelClick => new Command(CancelCommand);

        public void CancelCommand()
        {
            App.GotoLoginPage();
        }
        #endregion
    }
}
