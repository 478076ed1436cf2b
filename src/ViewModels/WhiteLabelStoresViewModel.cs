using System.Collections.Generic;
using Xamarin.Forms;
using ZendaDex.Core.Extensions;
using ZendaDex.Core.Models;
using ZendaDex.Core.Services;
using ZendaDex.Core.Views;
using Branding = ZendaDex.Core.AIMSiRestClient.RestRequestModels.Branding;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The stores the user's email belongs to (kept in the cache from the email lookup). Choosing
    /// one loads its branding and web sites, links the app to its API key and opens its sign-in
    /// page.
    /// </summary>
    public class WhiteLabelStoresViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public WhiteLabelStoresViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        List<WhiteLabelProfile> _LookupResponses = new List<WhiteLabelProfile>();
        public List<WhiteLabelProfile> LookupResponses
        {
            get { return _LookupResponses; }
            set { OnPropertyChanged(_LookupResponses = value ?? new List<WhiteLabelProfile>()); }
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Asks for the store's branding by its API key; on an answer the branding and environment
        /// are applied, the key becomes the one the app sends, and the store's sign-in page opens.
        /// </summary>
        public void GetBranding(string apiKey)
        {
            if (apiKey.IsEmpty() || IsLoading)
            {
                return;
            }

            IsLoading = true;
            Services.MobileRestClient.Branding(new Branding { ApiKey = apiKey }, (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response?.Status == null || !response.Status.ErrorMessage.IsEmpty())
                    {
                        Error = response?.Status?.ErrorMessage ?? "The store could not be reached.";
                        await ContentPage.DisplayAlert("Alert", Error, "Ok");
                        return;
                    }
                    Error = "";
                    Services.Environment.LoadFromServer(response.Environment);
                    Services.Branding.LoadFromServer(response.Branding);
                    Services.MobileRestClient.ResetLogin(apiKey);
                    await ContentPage.Navigation.PushAsync(new WhiteLabelLoginView(Services));
                });
            });
        }
        #endregion
    }
}
