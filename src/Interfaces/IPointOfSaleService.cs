/*
 * Holds shared point-of-sale state: the cart as POS items and as priced or discounted scan items,
 * running totals and deposit, and the customer. It also covers payment details such as card token
 * and PO number, and flags that screens set to trigger recalculation, reset or navigation.
 * Locations, tax authorities and discount modes each follow one pattern: a list, a selected
 * object, a selected index and a lookup by name.
 */
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;
using System.Collections.Generic;
using ZendaDex.Core.AIMSiRestClient.RestRequestModels;

using Xamarin.Forms;
using ZendaDex.Core.Models.RestResponseModel.GenericModels;
using System.Collections.ObjectModel;
using ZendaDex.Core.Models;
using ZendaDex.Core.Models.RestResponseModel;
using System.Runtime.CompilerServices;

namespace ZendaDex.Core.Interfaces
{
    public interface IPointOfSaleService
    {
        POSItem SelectedItem { get; set; }
        ScanItemWithDiscount ItemWithDiscount { get; set; }
        ItemWithPrice ItemWithPrice { get; set; }
        int LocationID { get; set; }
        /// <summary>
        /// The three totals are float while Deposit is decimal; C# has no implicit conversion
        /// between the two, so any arithmetic combining them needs an explicit cast.
        /// </summary>
        float Total { get; set; }
        float SubTotal { get; set; }
        float TaxTotal { get; set; }
        PosResponseItem SelectedItemPosResponse { get; set; }
        string SearchInventoryItem { get; set; }
        decimal Deposit { get; set; }
        bool FromPOS { get; set; }
        bool RecalcTotal { get; set; }
        /// <summary>
        /// Discounted items sit in a plain List, which raises no change notifications, unlike the
        /// ObservableCollection used for priced items, so bound views see no updates from adding to
        /// it.
        /// </summary>
        List<ScanItemWithDiscount> ItemsWithDiscount { get; set; }
        ObservableCollection<ItemWithPrice> ItemsWithPrice { get; set; }
        ObservableCollection<POSItem> POSItems { get; set; }
        string Notes { get; set; }
        string HTMLcontent { get; set; }
        string BaseUrl { get; set; }
        string CreditCardToken { get; set; }
        string PoNumber { get; set; }
        ObservableCollection<InventoryLookupModel> InventoryRecords { get; set; }
        CustomerSearchRecord Customer { get; set; }
        List<LocationInfo> Locations { get; set; }
        LocationInfo GetSelectedLocation(string locationName);
        Models.RestResponseModel.GenericModels.TaxAuthorityInfo GetTaxAuthorityInfo(string taxAuthName);
        LocationInfo SelectedLocation { get; set; }
        int SelectedLocationIndex { get; set; }
        List<Models.RestResponseModel.GenericModels.TaxAuthorityInfo> TaxAuthorities { get; set; }
        Models.RestResponseModel.GenericModels.TaxAuthorityInfo SelectedTaxAuthority { get; set; }
        int SelectedTaxAuthorityIndex { get; set; }
        bool BlanketDiscountAvailable { get; set; }
        /// <summary>
        /// The percentage is a whole number while BlanketDiscount is a float, so a 15 percent
        /// discount is stored as 15 here.
        /// </summary>
        int DiscountPercentage { get; set; }
        ObservableCollection<DiscountModeModel> DiscountModes { get; set; }
        DiscountModeModel SelectedDiscountMode { get; set; }
        DiscountModeModel GetDiscountMode(string discountName);
        int SelectedDiscountModeIndex { get; set; }
        float BlanketDiscount { get; set; }
        string SelectedMode { get; set; }
        bool ShowDepositBtn { get; set; }
        bool ModeChanged { get; set; }
        bool KeyboardClicked { get; set; }
        bool ResetForm { get; set; }
        POSItem NewPOSItem { get; set; }
        string PreviousPage { get; set; }
    }
}
