using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Classes;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// First page of a transfer request: the stores the stock is to come from and go to. The
    /// locations come from the server and are cached, where the request service looks the picked
    /// names up.
    /// </summary>
    public class TransferRequestViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public TransferRequestViewModel(IAppServices services) : base(services)
        {
            // A new request starts with no items.
            Services.TransferRequest.InventoryRecords?.Clear();
            Services.TransferRequest.LastScannedItem = null;
            LocationList = Services.Cache.Locations;
            GetLocations();
        }
        #endregion

        #region [ Public Props ]
        private List<LocationInfo> locationList;
        public List<LocationInfo> LocationList
        {
            get => locationList;
            set => OnPropertyChanged(locationList = value);
        }
        #endregion

        #region [ Methods ]
        /// <summary>
        /// Loads the stores; a From store taken before they arrived (name only) is replaced by the
        /// listed one.
        /// </summary>
        public void GetLocations()
        {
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
                    Services.TransferRequest.Locations = response.Locations;
                    LocationList = response.Locations;

                    if (Services.TransferRequest.SelectedLocationFrom == null || Services.TransferRequest.SelectedLocationFrom.Id == 0)
                    {
                        Services.TransferRequest.SelectedLocationFrom = GetUserLocation();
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
            return LocationList?.FirstOrDefault(o => o.Desc == name) ?? new LocationInfo { Desc = name };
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
