using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models;
using ZendaDex.Core.Models.RestResponseModel;
using ZendaDex.Core.Models.RestResponseModel.GenericModels;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Holds the sale in progress between the point-of-sale pages. The item lists start empty;
    /// the location, tax authority and discount mode indexes start at -1, which the pages read as
    /// "not chosen yet" and then default from the cached settings.
    /// </summary>
    public class PointOfSaleService : BaseService, IPointOfSaleService
    {
        private List<LocationInfo> _Locations;

        #region Sale

        public POSItem SelectedItem { get; set; }
        public ScanItemWithDiscount ItemWithDiscount { get; set; }
        public ItemWithPrice ItemWithPrice { get; set; }
        public int LocationID { get; set; }
        public float Total { get; set; }
        public float SubTotal { get; set; }
        public float TaxTotal { get; set; }
        public PosResponseItem SelectedItemPosResponse { get; set; }
        public string SearchInventoryItem { get; set; }
        public decimal Deposit { get; set; }
        public bool FromPOS { get; set; }
        public bool RecalcTotal { get; set; }
        public List<ScanItemWithDiscount> ItemsWithDiscount { get; set; } = new List<ScanItemWithDiscount>();
        public ObservableCollection<ItemWithPrice> ItemsWithPrice { get; set; } = new ObservableCollection<ItemWithPrice>();
        public ObservableCollection<POSItem> POSItems { get; set; } = new ObservableCollection<POSItem>();
        public string Notes { get; set; }
        public string HTMLcontent { get; set; }
        public string BaseUrl { get; set; }
        public string CreditCardToken { get; set; }
        public string PoNumber { get; set; }
        public ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; } = new ObservableCollection<InventoryLookupModel>();
        public CustomerSearchRecord Customer { get; set; }
        public string SelectedMode { get; set; }
        public bool ShowDepositBtn { get; set; }
        public bool ModeChanged { get; set; }
        public bool KeyboardClicked { get; set; }
        public bool ResetForm { get; set; }
        public POSItem NewPOSItem { get; set; }
        public string PreviousPage { get; set; }

        #endregion

        #region Location and tax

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
        public List<Models.RestResponseModel.GenericModels.TaxAuthorityInfo> TaxAuthorities { get; set; } = new List<Models.RestResponseModel.GenericModels.TaxAuthorityInfo>();
        public Models.RestResponseModel.GenericModels.TaxAuthorityInfo SelectedTaxAuthority { get; set; }
        public int SelectedTaxAuthorityIndex { get; set; } = -1;

        /// <summary>
        /// The location whose Desc is the given name; a blank LocationInfo when none matches.
        /// </summary>
        public LocationInfo GetSelectedLocation(string locationName)
        {
            return Locations?.FirstOrDefault(o => o.Desc == locationName) ?? new LocationInfo();
        }

        /// <summary>
        /// The tax authority whose Desc is the given name; a blank one when none matches.
        /// </summary>
        public Models.RestResponseModel.GenericModels.TaxAuthorityInfo GetTaxAuthorityInfo(string taxAuthName)
        {
            return TaxAuthorities?.FirstOrDefault(o => o.Desc == taxAuthName) ?? new Models.RestResponseModel.GenericModels.TaxAuthorityInfo();
        }

        #endregion

        #region Discounts

        public bool BlanketDiscountAvailable { get; set; }
        public int DiscountPercentage { get; set; }
        public ObservableCollection<DiscountModeModel> DiscountModes { get; set; } = new ObservableCollection<DiscountModeModel>();
        public DiscountModeModel SelectedDiscountMode { get; set; }
        public int SelectedDiscountModeIndex { get; set; } = -1;
        public float BlanketDiscount { get; set; }

        /// <summary>
        /// The discount mode whose Name is the given name; a blank mode when none matches.
        /// </summary>
        public DiscountModeModel GetDiscountMode(string discountName)
        {
            return DiscountModes?.FirstOrDefault(o => o.Name == discountName) ?? new DiscountModeModel();
        }

        #endregion
    }
}
