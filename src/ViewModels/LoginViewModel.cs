/*
 * Drives employee sign-on. LoginCommand checks the entered fields, sends a sign-on request and, on
 * the main thread, either shows an error or stores the returned token and user details in
 * Services.Cache. A successful sign-on then chains further requests: the API version, the location
 * list for admins only, and the access list. The MobileEmployee flag in that access list decides
 * between opening the home page and wiping the cached identity again. InitlizeModel must run first
 * to prefill the credentials. IsLoading and IsVisible are raised at the start and cleared by the
 * callbacks.
 */
using ZendaDex.Core.Extensions;
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using SignOn = ZendaDex.Core.AIMSiRestClient.RestRequestModels.SignOn;
using GetApiVersion = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetApiVersion;
using GetLocations = ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetLocations;
using AccessList = ZendaDex.Core.AIMSiRestClient.RestRequestModels.AccessList;
using Newtonsoft.Json;
using ZendaDex.Core.Enums;
using ZendaDex.Core.Services;
using Xamarin.Essentials;

namespace ZendaDex.Core.ViewModels
{
    public class LoginViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ Private Members ]
        /// <summary>
        /// Backs IsVisible, not the IsLoading property, despite its name; the two values are set in
        /// step throughout the login flow.
        /// </summary>
        bool _IsLoading;
        #endregion

        #region [ Public Props ]
        public bool IsVisible
        {
            get { return _IsLoading; }
            set
            {
                OnPropertyChanged(_IsLoading = value);
            }
        }
        #endregion

        #region [ CTOR ]
        public LoginViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ BaseViewModel ]
        /// <summary>
        /// In debug status both username and password come from the environment defaults, so
        /// sign-on can be submitted at once. Otherwise only the username is restored from the cache
        /// and the password is not filled in.
        /// </summary>
        public override void InitlizeModel()
        {
            base.InitlizeModel();


            if (Services.Status.IsDebug)
            {
                Username = Services.Environment.Environment.DefaultUser;
                Password = Services.Environment.Environment.DefaultPassword;
            }
            else
            {
                Username = Services.Cache.Username;
            }
        }

        public override void LocalizeModel()
        {
            base.LocalizeModel();
        }
        #endregion

        #region [ Public Props ]
        string _Username;
        public string Username
        {
            get
            {
                return _Username;
            }
            set
            {
                OnPropertyChanged(_Username = value);
            }
        }

        string _Password;
        public string Password
        {
            get
            {
                return _Password;
            }
            set
            {
                OnPropertyChanged(_Password = value);
            }
        }
        #endregion

        #region [ Commands ]
        /// <summary>
        /// Each read builds a new Command around ForgotPasswordCommand, so bindings get a fresh
        /// instance rather than a shared one.
        /// </summary>
        public ICommand OnForgotPasswordClick
        {
            get
            {
                return new Command(ForgotPasswordCommand);
            }
        }


        public void ForgotPasswordCommand()
        {
            Services.Navigation.PushToMaster<ForgotPasswordViewModel>();
        }

        public ICommand OnRegisterUserClick
        {
            get
            {
                return new Command(RegisterUserCommand);
            }
        }
        public void RegisterUserCommand()
        {
            Services.Navigation.PushToMaster<RegisterUserViewModel>();
        }

        public ICommand OnLoginClick
        {
            get
            {
                return new Command(LoginCommand);
            }
        }
        public void LoginCommand()
        {
            // Eval chooses between the empty text and the prompt depending on whether either field
            // is empty. ErrorVisable then decides whether to stop before any request is made.
            Error = (Username.IsEmpty() || Password.IsEmpty()).Eval("", "Please enter in all fields.");
            if (ErrorVisable)
            {
                return;
            }
            // A username containing '@', for example one written as an e-mail address, is rejected
            // before sign-on with a message asking for employee credentials.
            if (Username.Contains("@"))
            {
                Error = "Invalid login. Please log-in with Employee credentials";
            }
            if (ErrorVisable)
            {
                return;
            }

            // Both flags are raised before ResetLogin and the sign-on request; each ending branch
            // of the callbacks below clears them again.
            IsLoading = true;
            IsVisible = true;
            Services.Cache.ResetLogin();

            // The request carries the typed credentials, the device id, an empty string in the
            // fourth position and the device name.
            var Request = new SignOn(
                Username,
                Password,
                Services.DeviceInfo.Id,
                "",
                Services.DeviceInfo.Name);

            Services.MobileRestClient.SignOn(Request, (queue, response) =>
            {
                // Results are handled on the main thread because they set bound properties and
                // navigate.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // A response carrying a server error message shows that message as is. This
                    // check comes before the token check, so the server's wording wins over the
                    // generic failure text.
                    if (response != null && !response.Status.ErrorMessage.IsEmpty())
                    {
                        IsLoading = false;
                        IsVisible = false;
                        Error = response.Status.ErrorMessage;
                        return;
                    }

                    // A null response, or one without a token, ends with the generic 'Login
                    // failed' text.
                    if (response == null || response.Token.IsEmpty())
                    {
                        IsLoading = false;
                        IsVisible = false;
                        string errMSG = (response == null) ? "Response is Null" : JsonConvert.SerializeObject(response);
                        Error = "Login failed";
                        return;
                    }

                    // Role flags, username, credentials in secure storage, token and user details
                    // are stored only after a token arrives. The access-denied path below clears
                    // most of these again.
                    Services.Cache.IsAdmin = response.IsAdmin;
                    Services.Cache.IsSuperAdmin = response.IsSuperAdmin;
                    Services.Cache.Username = Username;
                    SecureStorage.SetAsync("username", Username);
                    SecureStorage.SetAsync("password", Password);
                    Services.Cache.AuthToken = response.Token;
                    Services.Cache.UserDetails = response.UserDetails;
                    Services.Cache.ClientLocation = response.UserDetails.LocationName;
                    Services.Cache.TaxAuthorityName = response.UserDetails.TaxAuthorityName;

                    IOC.Services.PushNotifications.Register(this);

                    Services.Resource.LoadResource();
                    Services.Resource.GetTrainingVideos();

                    var apiRequest = new GetApiVersion();
                    // The version callback stores the API version and clears the busy flags on its
                    // own. The location and access-list requests below do not depend on it.
                    Services.MobileRestClient.GetApiVersion(apiRequest, (queueApiVers, c) =>
                    {
                        IOC.Services.Environment.Environment.ApiVersion = c.Version;
                        IsLoading = false;
                        IsVisible = false;
                    });

                    // Admins load the location list first and request the access list from inside
                    // its callback; other users go straight to the access list.
                    if (Services.Cache.IsAdmin)
                    {
                        var locRequest = new GetLocations();
                        Services.MobileRestClient.GetLocations(locRequest, (queueLocations, e) =>
                        {
                            Services.Cache.Locations = e.Locations;
                            var aclRequest = new AccessList();
                            Services.MobileRestClient.AccessList(aclRequest, (queueAcl, a) =>
                            {
                                // The access list is cleared before the new entries are added, so
                                // entries from an earlier sign-on do not remain.
                                Services.AccessList.ClearAccessList();
                                Services.AccessList.AddAccess(a);
                                IsLoading = false;
                                IsVisible = false;
                                // Without MobileEmployee access the sign-on is undone in the
                                // cache: role flags off, username, token and location blanked,
                                // user details nulled. The denial message is shown instead of the
                                // home page.
                                if (!AccessControlListEnums.MobileEmployee.IsEnabled())
                                {
                                    IsLoading = false;
                                    IsVisible = false;
                                    Error = "Access Denied. Mobile app not enabled for your account. Please contact sales.";
                                    Services.Cache.IsAdmin = false;
                                    Services.Cache.IsSuperAdmin = false;
                                    Services.Cache.Username = "";
                                    Services.Cache.AuthToken = "";
                                    Services.Cache.UserDetails = null;
                                    Services.Cache.ClientLocation = "";
                                }
                                else
                                {
                                    IsLoading = false;
                                    IsVisible = false;
                                    App.GotoHomePage();
                                }
                            });
                        });
                    }
                    else
                    {
                        var aclRequest = new AccessList();
                        // The same access check as the admin path, minus the location request.
                        Services.MobileRestClient.AccessList(aclRequest, (queueAcl, a) =>
                        {
                            Services.AccessList.ClearAccessList();
                            Services.AccessList.AddAccess(a);
                            IsLoading = false;
                            IsVisible = false;
                            if (!AccessControlListEnums.MobileEmployee.IsEnabled())
                            {
                                IsLoading = false;
                                IsVisible = false;
                                Error = "Access Denied. Mobile app not enabled for your account. Please contact sales.";
                                Services.Cache.IsAdmin = false;
                                Services.Cache.IsSuperAdmin = false;
                                Services.Cache.Username = "";
                                Services.Cache.AuthToken = "";
                                Services.Cache.UserDetails = null;
                                Services.Cache.ClientLocation = "";
                            }
                            else
                            {
                                IsLoading = false;
                                IsVisible = false;
                                App.GotoHomePage();
                            }
                        });
                    }

                   

                });
            });
        }
        #endregion
    }
}
