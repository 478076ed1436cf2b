using System.Windows.Input;
using Xamarin.Forms;
using ZendaDex.Core.Enums;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The fleet-management home tiles: orders, vehicle inventory and a vehicle's transaction log
    /// by its registration or licence plate. A tile shows when the user has the right of the
    /// screen it opens.
    /// </summary>
    public class FleetManagementHomeWFContentsViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ CTOR ]
        public FleetManagementHomeWFContentsViewModel(IAppServices services) : base(services)
        {
        }

        public FleetManagementHomeWFContentsViewModel(IAppServices services, object data) : base(services)
        {
        }
        #endregion

        #region [ Public Props ]
        bool _ShowManageOrdersBool;
        public bool ShowManageOrdersBool
        {
            get { return _ShowManageOrdersBool; }
            set { OnPropertyChanged(_ShowManageOrdersBool = value); }
        }

        bool _ShowManageVehicleInventoryBool;
        public bool ShowManageVehicleInventoryBool
        {
            get { return _ShowManageVehicleInventoryBool; }
            set { OnPropertyChanged(_ShowManageVehicleInventoryBool = value); }
        }

        bool _ShowScanVROrLPNBool;
        public bool ShowScanVROrLPNBool
        {
            get { return _ShowScanVROrLPNBool; }
            set { OnPropertyChanged(_ShowScanVROrLPNBool = value); }
        }
        #endregion

        #region [ Rights ]
        public bool IsManageOrdersBoolVisible()
        {
            return Services.AccessList.HasAccess(AccessControlListEnums.PickOrders);
        }

        public bool IsManageVehicleInventoryBoolBoolVisible()
        {
            return Services.AccessList.HasAccess(AccessControlListEnums.SearchInventory);
        }

        public bool IsScanVROrLPNBoolVisible()
        {
            return Services.AccessList.HasAccess(AccessControlListEnums.ScanInventory);
        }
        #endregion

        #region [ Commands ]
        /// <summary>
        /// Orders are the web orders to pick.
        /// </summary>
        public ICommand OnManageOrdersClick
        {
            get { return new Command(() => Services.Navigation.Push<PickOrdersViewModel>()); }
        }

        /// <summary>
        /// Vehicles are stock items, searched as inventory.
        /// </summary>
        public ICommand OnManageVehicleInventoryClick
        {
            get { return new Command(() => Services.Navigation.Push<SearchInventoryViewModel>()); }
        }

        public ICommand OnScanVROrLPNClick
        {
            get { return new Command(() => Services.Navigation.Push<FleetManagementTransactionLogViewModel>()); }
        }
        #endregion
    }
}
