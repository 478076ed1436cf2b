using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Services;
using OpenStoreToStoreTransfers = ZendaDex.Core.AIMSiRestClient.RestRequestModels.OpenStoreToStoreTransfers;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// Home tiles: the number of store-to-store transfers still open, and the asset and fleet
    /// management tiles, each shown only to users with that right.
    /// </summary>
    public class DashboardWFContentsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ Public Props ]
        int _PendingTransfersCount;
        public int PendingTransfersCount
        {
            get => _PendingTransfersCount;
            set => OnPropertyChanged(_PendingTransfersCount = value);
        }

        bool _ShowAssetManagementBool;
        public bool ShowAssetManagementBool
        {
            get => _ShowAssetManagementBool;
            set => OnPropertyChanged(_ShowAssetManagementBool = value);
        }

        bool _ShowFleetManagementBool;
        public bool ShowFleetManagementBool
        {
            get => _ShowFleetManagementBool;
            set => OnPropertyChanged(_ShowFleetManagementBool = value);
        }
        #endregion

        #region [ CTOR ]
        public DashboardWFContentsViewModel(IAppServices services) : base(services)
        {
        }
        #endregion

        #region [ Commands ]
        /// <summary>
        /// Neither area has a screen in this app yet, so the tiles only say so.
        /// </summary>
        public ICommand OnAssetManagementClick => new Command(async () =>
            await ContentPage.DisplayAlert("Asset Management", "Asset management is not available on this device.", "OK"));

        public ICommand OnFleetManagementClick => new Command(async () =>
            await ContentPage.DisplayAlert("Fleet Management", "Fleet management is not available on this device.", "OK"));
        #endregion

        #region [ Methods ]
        public bool IsAssetManagementVisible()
        {
            return Services.AccessList.HasAccess("AssetManagement");
        }

        public bool IsFleetManagementVisible()
        {
            return Services.AccessList.HasAccess("FleetManagement");
        }

        /// <summary>
        /// Asks the server for the open store-to-store transfers and shows how many there are.
        /// </summary>
        public void UpdatePendingTransfersCount()
        {
            Services.MobileRestClient.OpenStoreToStoreTransfers(new OpenStoreToStoreTransfers(), (queue, response) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    PendingTransfersCount = response?.Transfers?.Count ?? 0;
                });
            });
        }
        #endregion
    }
}
