/*
 * Trims and sends the entered email to the lookup service. The reply arrives in a callback, which
 * is moved to the main thread before any bound property, service or page is touched. Only a reply
 * with a status, no error message and at least one store changes state: it saves the email and
 * stores, fills the profile cache, then pops the page.
 */
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using LookupMobileEmail = ZendaDex.Core.AIMSiRestClient.RestRequestModels.LookupMobileEmail;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Registers the app with the user's email: the server names the stores that know the email,
    /// and they are kept in the cache for the store list.
    /// </summary>
    public class WhiteLabelRegisterViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public WhiteLabelRegisterViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        string _Email;
        public string Email
        {
            get { return _Email; }
            set { OnPropertyChanged(_Email = value); }
        }
        #endregion

        #region [ Commands ]
        public ICommand OnLookupClick => new Command(LookupCommand);

        /// <summary>
        /// Looks the email up; the stores found replace the cached ones and the store list is
        /// shown again.
        /// </summary>
        public void LookupCommand()
        {
            Error = (!Validator.IsValidEmail(Email)).Eval("", "Please enter a valid email address.");
            // The IsLoading check drops a second tap while a lookup is still waiting, so only one
            // request is ever in flight from this page.
            if (ErrorVisable || IsLoading)
            {
                return;
            }

            IsLoading = true;
            // The trimmed copy is captured for the callback, so the error text and the saved
            // username use the value sent even if Email changes while the request runs.
            var email = Email.Trim();
            Services.MobileRestClient.LookupResponses(new LookupMobileEmail { Email = email }, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // IsLoading is cleared before any branch, so every outcome lets the user try
                    // again.
                    IsLoading = false;
                    // A null response or a missing status counts as a failure, like a non-empty
                    // error message; the server's message is shown when there is one, else the
                    // fallback text.
                    if (response?.Status == null || !response.Status.ErrorMessage.IsEmpty())
                    {
                        Error = response?.Status?.ErrorMessage ?? "The stores could not be looked up.";
                        return;
                    }
                    // An empty result is reported as an error and returns early, so the cached
                    // profiles and the saved username from an earlier lookup are left as they
                    // were.
                    if (response.LookupResponses == null || !response.LookupResponses.Any())
                    {
                        Error = "No store was found for " + email + ".";
                        return;
                    }

                    Services.WhiteLabel.Username = email;
                    Services.WhiteLabel.LookupResponses = response.LookupResponses;
                    // The cached profile list is replaced as a whole, one profile per store found,
                    // with the six fields copied one to one.
                    Services.Cache.WhiteLabelProfiles = response.LookupResponses.Select(store => new WhiteLabelProfile
                    {
                        Email = store.Email,
                        StoreName = store.StoreName,
                        StoreCode = store.StoreCode,
                        StoreLogo = store.StoreLogo,
                        StoreLogoType = store.StoreLogoType,
                        ApiKey = store.ApiKey
                    }).ToList();
                    await ContentPage.Navigation.PopAsync();
                });
            });
        }
        #endregion
    }
}
