/*
 * Backs the screen that confirms a mobile account registration. It takes a name, email and
 * password from the navigation parameter and lets the view bind those values plus a password
 * token. ActionCommand validates the fields and sends them through the mobile REST client. On the
 * main thread it then either shows the server's error or announces success and returns to the
 * login page, which is also where cancel leads.
 */
using System.Windows.Input;
using Xamarin.Forms;

using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using MobileRegistration = ZendaDex.Core.AIMSiRestClient.RestRequestModels.MobileRegistration;

namespace ZendaDex.Core.ViewModels
{
    #region Class
    public class ConfirmUserRegistrationViewModel : BaseViewModel, IBaseViewModel
    {
        #region Private Variables
        private string _Email;
        private string _Name;
        private string _Password;
        private string _PasswordToken;
        #endregion
        #region Properties
        public string Email
        {
            get { return _Email; }
            set { this.OnPropertyChanged(_Email = value, "Email"); }
        }

        public string Name
        {
            get { return _Name; }
            set { this.OnPropertyChanged(_Name = value, "Name"); }
        }

        public string Password
        {
            get { return _Password; }
            set { this.OnPropertyChanged(_Password = value, "Password"); }
        }

        public string PasswordToken
        {
            get { return _PasswordToken; }
            set { this.OnPropertyChanged(_PasswordToken = value, "PasswordToken"); }
        }
        #endregion

        #region Constructors
        public ConfirmUserRegistrationViewModel(IAppServices services) : base(services)
        {
        }

        /// <summary>
        /// The parameter is read dynamically, so any object with Name, Email and Password members
        /// works. The token is not taken from it and must be entered by the user.
        /// </summary>
        public ConfirmUserRegistrationViewModel(IAppServices services, object parameter) : base(services)
        {
            var data = parameter as dynamic;
            Name = data.Name;
            Email = data.Email;
            Password = data.Password;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Repeats the constructor's copy for a view model created without a parameter, so the same
        /// three members must exist on the object passed.
        /// </summary>
        public override void Init(object parameter)
        {
            var data = parameter as dynamic;
            Name = data.Name;
            Email = data.Email;
            Password = data.Password;
        }

        public override void InitlizeModel()
        {
            base.InitlizeModel();
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
        #endregion

        #region Commands
        /// <summary>
        /// The property is expression-bodied, so each read of it creates a fresh Command.
        /// </summary>
        public ICommand OnCancelClick => new Command(CancelCommand);
        public void CancelCommand()
        {
            App.GotoLoginPage();
        }

        public ICommand OnActionClick => new Command(ActionCommand);

        public void ActionCommand()
        {
            // Checks run in order: first that all four fields have text, then the email format,
            // but only if the first check produced no error. The user therefore sees one message
            // at a time.
            Error = ObjectExtentions.Eval(StringExtensions.IsEmpty(Name) || StringExtensions.IsEmpty(Email) || StringExtensions.IsEmpty(Password) || StringExtensions.IsEmpty(_PasswordToken), "", "Please enter in all fields.");
			if (string.IsNullOrEmpty(Error))
				Error = ObjectExtentions.Eval(!Validator.IsValidEmail(Email), "", "Please enter a valid email address.");
			if (ErrorVisable) { return; }

			IsLoading = true;
			// Only the token is trimmed before sending; the other fields go as entered.
			var request = new MobileRegistration { Name = Name, Email = Email, Password = Password, PasswordToken = PasswordToken.Trim() };
			Services.MobileRestClient.MobileRegistration(request, (queue, response) =>
			{
				// The REST callback is posted to the main thread because it changes bound
				// properties and shows an alert.
				Device.BeginInvokeOnMainThread(async () =>
				{
					IsLoading = false;
					// A missing status counts as failure, with a fallback message when the server
					// supplied none. Only an empty error message means the account was created.
					if (response?.Status == null || !response.Status.ErrorMessage.IsEmpty())
					{
						Error = response?.Status?.ErrorMessage ?? "The registration could not be confirmed.";
						return;
					}
					await ContentPage.DisplayAlert("Alert!", "Your account has been created. Please log in.", "Ok");
					App.GotoLoginPage();
				});
			});
		}
        #endregion
    }
    #endregion
}
