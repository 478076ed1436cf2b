/*
 * Collects sign-up details, checks that name, email and password are present and that the email is
 * valid, and sends a registration request. Each check sets Error, then reads ErrorVisable to
 * decide whether to go on, so the first failing message is the one kept. IsLoading is set while a
 * request is out, and the reply is handled on the main thread. On success, the confirmation page
 * is pushed with the name, the trimmed email and the password; cancelling returns to the login
 * page.
 */
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Services;
using MobileRegistration = ZendaDex.Core.AIMSiRestClient.RestRequestModels.MobileRegistration;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Sign-up for a free account: name, email and password are required; the server mails a
    /// code, which the confirmation page takes along with the same name, email and password.
    /// </summary>
    public class RegisterUserViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public RegisterUserViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        string _Name;
        public string Name
        {
            get { return _Name; }
            set { OnPropertyChanged(_Name = value); }
        }

        string _Email;
        public string Email
        {
            get { return _Email; }
            set { OnPropertyChanged(_Email = value); }
        }

        string _Password;
        public string Password
        {
            get { return _Password; }
            set { OnPropertyChanged(_Password = value); }
        }

        string _Phone;
        public string Phone
        {
            get { return _Phone; }
            set { OnPropertyChanged(_Phone = value); }
        }

        string _Company;
        public string Company
        {
            get { return _Company; }
            set { OnPropertyChanged(_Company = value); }
        }

        string _Address1;
        public string Address1
        {
            get { return _Address1; }
            set { OnPropertyChanged(_Address1 = value); }
        }

        string _Address2;
        public string Address2
        {
            get { return _Address2; }
            set { OnPropertyChanged(_Address2 = value); }
        }

        string _City;
        public string City
        {
            get { return _City; }
            set { OnPropertyChanged(_City = value); }
        }

        string _State;
        public string State
        {
            get { return _State; }
            set { OnPropertyChanged(_State = value); }
        }

        string _Zip;
        public string Zip
        {
            get { return _Zip; }
            set { OnPropertyChanged(_Zip = value); }
        }
        #endregion

        #region [ Commands ]
        /// <summary>
        /// A new Command is built each time the property is read, and none is given a can-execute
        /// check, so ActionCommand guards itself.
        /// </summary>
        public ICommand OnActionClick => new Command(ActionCommand);

        /// <summary>
        /// Checks the required fields and the email address, then asks the server to register the
        /// account and mail its confirmation code.
        /// </summary>
        public void ActionCommand()
        {
            // Only Name, Email and Password are required. Phone, Company and the address fields
            // may be left unset and are sent as they stand.
            Error = (Name.IsEmpty() || Email.IsEmpty() || Password.IsEmpty()).Eval("", "Please enter in all fields.");
            if (!ErrorVisable)
            {
                // The email check runs only when the required-field check left no error, so an
                // empty field is reported before a malformed address.
                Error = (!Validator.IsValidEmail(Email)).Eval("", "Please enter a valid email address.");
            }
            // Validation runs before the IsLoading check, so a second tap during a request updates
            // Error but sends nothing further.
            if (ErrorVisable || IsLoading)
            {
                return;
            }

            IsLoading = true;
            // Only the email is trimmed; the name and password are sent exactly as typed.
            var request = new MobileRegistration
            {
                Name = Name,
                Email = Email.Trim(),
                Password = Password,
                Phone = Phone,
                Company = Company,
                Address1 = Address1,
                Address2 = Address2,
                City = City,
                State = State,
                Zip = Zip
            };
            Services.MobileRestClient.MobileRegistration(request, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;
                    // A missing response, a missing Status or a non-empty error message all count
                    // as failure. The generic text is used only when the server supplied no
                    // message.
                    if (response?.Status == null || !response.Status.ErrorMessage.IsEmpty())
                    {
                        Error = response?.Status?.ErrorMessage ?? "The registration could not be sent.";
                        return;
                    }
                    // The trimmed request.Email is passed on, so the confirmation step uses the
                    // same address the registration was sent with, not the raw entry.
                    Services.Navigation.Push<ConfirmUserRegistrationViewModel>(new { Name, Email = request.Email, Password });
                });
            });
        }

        public ICommand OnCancelClick => new Command(CancelCommand);

        public void CancelCommand()
        {
            // The entered fields are not saved anywhere before leaving.
            App.GotoLoginPage();
        }
        #endregion
    }
}
