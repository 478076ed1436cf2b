/*
 * Lets the user pick a cached white-label profile and loads its branding. On appearing, no cached
 * profiles sends the user to the registration page, exactly one is chosen automatically, and with
 * more the user taps one in the list. Picking a profile sets Services.WhiteLabel.Username to its
 * email and calls GetBranding with its API key.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZendaDex.Core.Services;
using ZendaDex.Core.ViewModels;
using ZendaDex.Core.Models;
using ZendaDex.Core.CustomControls;

namespace ZendaDex.Core.Views
{
    public class WhiteLabelStoresViewBase : BaseContentPage<WhiteLabelStoresViewModel>
    {
        public WhiteLabelStoresViewBase(IAppServices service) : base(service, null)
        {
        }
    }


    public partial class WhiteLabelStoresView : WhiteLabelStoresViewBase
    {
        public WhiteLabelStoresView(IAppServices service) : base(service)
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.LookupResponses = Services.Cache.WhiteLabelProfiles;
            // Services.Cache.WhiteLabelProfiles must not be null, since Any is called on it
            // directly.
            if (!ViewModel.LookupResponses.Any())
            {
                Navigation.PushAsync(new WhiteLabelRegisterView(IOC.Services), true);
                return;
            }
            else if (ViewModel.LookupResponses.Count == 1)
            {
                // With exactly one profile, FirstOrDefault always returns it, so no null check is
                // needed.
                var store = ViewModel.LookupResponses.FirstOrDefault();
                Services.WhiteLabel.Username = store.Email;
                ViewModel.GetBranding(store.ApiKey);
            }
        }

        public override void InitlizeView()
        {
            base.InitlizeView();
            ViewModel.LookupResponses = Services.Cache.WhiteLabelProfiles;
        }

        private void listStores_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            var store = (WhiteLabelProfile)e.Item;
            Services.WhiteLabel.Username = store.Email;
            ViewModel.GetBranding(store.ApiKey);
        }
    }
}
