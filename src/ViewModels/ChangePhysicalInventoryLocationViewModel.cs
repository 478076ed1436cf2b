/*
 * Hands the page the location list held by Services.PhysicalInventory when the view model is
 * built; setting Locations afterwards notifies bound views.
 */
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Services;

namespace ZendaDex.Core.ViewModels
{
    /// <summary>
    /// The locations a physical inventory can be counted at, as loaded by the count page.
    /// </summary>
    public class ChangePhysicalInventoryLocationViewModel : BaseViewModel, IBaseViewModel
    {
        #region [ Public Props ]
        List<LocationInfo> _Locations;
        public List<LocationInfo> Locations
        {
            get => _Locations;
            // The assigned value is a list, not a string, so only the Locations change is raised.
            set => OnPropertyChanged(_Locations = value);
        }
        #endregion

        #region [ CTOR ]
        public ChangePhysicalInventoryLocationViewModel(IAppServices services) : base(services)
        {
            // Reads the service's current list once, so a list the service assigns later is not
            // seen here.
            Locations = Services.PhysicalInventory.Locations;
        }

        public ChangePhysicalInventoryLocationViewModel() : this(IOC.Services)
        {
        }
        #endregion
    }
}
