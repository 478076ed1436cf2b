/*
 * Starts a password reset. The user name is filled from the cache when the model initialises, and
 * ActionCommand sends it, trimmed, to the password-management service. If the request succeeds,
 * the code-entry page opens with that same name; if it fails, the service's message becomes Error.
 * Cancel returns to the login page.
 */
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// First step of a password reset: asks the server to mail a code to the user, then opens the
    /// page where the code is entered.
    /// </summary>
    public class ForgotPasswordViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public ForgotPasswordViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ BaseViewModel ]
        public override void InitlizeModel()
        {
            base.InitlizeModel();
            Username = Services.Cache.Username;
        }
        #endregion

        #region [ Public Props ]
        string _Username;
        /// <summary>
        /// The user name or email address of the account.
        /// </summary>
        public string Username
        {
            get { return _Username; }
            set { OnPropertyChanged(_Username = value); }
        }
        #endregion

        #region [ Commands ]
        public ICommand OnActionClick => new Command(ActionCommand);

        public async void ActionCommand()
        {
            Error = Username.IsEmpty().Eval("", "Please enter your email address.");
            // A second tap while a request is pending returns here, because IsLoading stays true
            // until the answer is handled.
            if (ErrorVisable || IsLoading)
            {
                return;
            }

            IsLoading = true;
            var message = "";
            // The callback keeps the text the service reports, so a failed request can show it as
            // Error.
            var sent = await Services.PasswordManagement.Forgot(Username.Trim(), (code, text) => message = text);
            // Bound properties and navigation change here on the main thread, after the await.
            Device.BeginInvokeOnMainThread(() =>
            {
                IsLoading = false;
                if (!sent)
                {
                    Error = message;
                    return;
                }
                // The code page gets the trimmed name, the same one the code was requested for.
                Services.Navigation.Push<EnterPasswordTokenViewModel>(Username.Trim());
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
