using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Holds a physical inventory count between its pages. The lists start empty, no location is
    /// chosen (index -1) and PromptForQty is null until the user picks.
    /// </summary>
    public class PhysicalInventoryService : BaseService, IPhysicalInventoryService
    {
        private List<LocationInfo> _Locations;

        public Models.InventoryLookupModel SelectedItem { get; set; }
        public ObservableCollection<PhysicalSpotCheckErrorItem> ErrorItems { get; set; } = new ObservableCollection<PhysicalSpotCheckErrorItem>();
        public ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; } = new ObservableCollection<InventoryLookupModel>();

        /// <summary>
        /// Until a list is set, the locations cached at sign-on are used.
        /// </summary>
        public List<LocationInfo> Locations
        {
            get => _Locations ?? Services.Cache.Locations;
            set => _Locations = value;
        }

        public LocationInfo SelectedLocation { get; set; }
        public int SelectedLocationIndex { get; set; } = -1;
        public bool? PromptForQty { get; set; }
        public bool PromptForQtyChanged { get; set; }
        public string SearchInventoryItem { get; set; }
        public string ExceptionChoice { get; set; }
        public bool KeyboardClicked { get; set; }

        /// <summary>
        /// The location whose Desc is the given name; a blank LocationInfo when none matches.
        /// </summary>
        public LocationInfo GetSelectedLocation(string locationName)
        {
            return Locations?.FirstOrDefault(o => o.Desc == locationName) ?? new LocationInfo();
        }
    }
}
