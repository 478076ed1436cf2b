using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// First page of a store-to-store transfer: the stores to send from and to. The locations
    /// come from the server and are shared with the transfer service, which looks the picked
    /// names up in them.
    /// </summary>
    public class TransferStoreToStoreViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public TransferStoreToStoreViewModel(IAppServices services) : base(services)
        {
            // A new transfer starts with no items; one taken up from a transfer request gets the
            // request's lines on its scanner page.
            Services.TransferStoreToStore.InventoryRecords.Clear();
            Services.TransferStoreToStore.LastScannedItem = null;
        }
        #endregion

        #region [ Public Props ]
        private List<LocationInfo> locations;
        public List<LocationInfo> Locations
        {
            get => locations;
            set => OnPropertyChanged(locations = value);
        }

        private int selectedIndex = -1;
        /// <summary>
        /// Index of the To store; -1 until one is picked.
        /// </summary>
        public int SelectedIndex
        {
            get => selectedIndex;
            set => OnPropertyChanged(selectedIndex = value);
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Loads the stores. Until they arrive the cached list, if any, is shown; a From store
        /// taken before then (name only) is replaced by the listed one.
        /// </summary>
        public void GetLocations()
        {
            if (Locations == null && Services.Cache.Locations != null)
            {
                Locations = Services.Cache.Locations;
            }

            IsLoading = true;
            Services.MobileRestClient.GetLocations(new AIMSiRestClient.RestRequestModels.GetLocations(), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsLoading = false;
                    if (response?.Locations == null)
                    {
                        await ContentPage.DisplayAlert("Alert", "API response is null.", "OK");
                        return;
                    }

                    Services.Cache.Locations = response.Locations;
                    Services.TransferStoreToStore.Locations = response.Locations;
                    Locations = response.Locations;

                    if (Services.TransferStoreToStore.LocationFrom == null || Services.TransferStoreToStore.LocationFrom.Id == 0)
                    {
                        Services.TransferStoreToStore.LocationFrom = GetUserLocation();
                    }
                });
            });
        }

        /// <summary>
        /// The signed-on user's store, by its name; only the name when the stores are not loaded.
        /// </summary>
        public LocationInfo GetUserLocation()
        {
            var name = Utils.IsEmpty(Services.Cache.ClientLocation) ? Services.Cache.UserDetails?.LocationName : Services.Cache.ClientLocation;
            return Services.TransferStoreToStore.Locations?.FirstOrDefault(o => o.Desc == name) ?? new LocationInfo { Desc = name };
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
    }
}
