using System;
using System.Collections.Generic;
using ZendaDex.Core.Models;
using StoreToStoreTransferItem = ZendaDex.Core.Models.RestRequestModel.RestRequestModels.StoreToStoreTransferItem;

namespace ZendaDex.Core.AIMSiRestClient.RestRequestModels
{
    /// <summary>
    /// Base of every request body. A GET request's members go out as query parameters, so they
    /// must be scalars; POST and PUT requests go out as JSON and may carry lists.
    /// </summary>
    public class StandardRequest
    {
    }

    #region [ Session ]

    /// <summary>
    /// Sign-on, posted to Security. The client overwrites AppID with its configured app name.
    /// </summary>
    public class SignOn : StandardRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string DeviceID { get; set; }
        public string AppID { get; set; }
        public string DeviceName { get; set; }

        public SignOn()
        {
        }

        public SignOn(string username, string password, string deviceId, string appId, string deviceName)
        {
            Username = username;
            Password = password;
            DeviceID = deviceId;
            AppID = appId;
            DeviceName = deviceName;
        }
    }

    public class LogOut : StandardRequest
    {
    }

    public class AccessList : StandardRequest
    {
    }

    public class GetApiVersion : StandardRequest
    {
    }

    public class GetLocalEndpoint : StandardRequest
    {
        public string PassKey { get; set; }
    }

    public class GetLocations : StandardRequest
    {
    }

    public class GetResourceStrings : StandardRequest
    {
    }

    public class Branding : StandardRequest
    {
        public string ApiKey { get; set; }
    }

    public class DeviceNotification : StandardRequest
    {
        public string DeviceId { get; set; }
        public string AppId { get; set; }
        public string OSPlatform { get; set; }
        public bool Enabled { get; set; }
        public string Token { get; set; }
    }

    public class MobileRegistration : StandardRequest
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string Phone { get; set; }
        public string Company { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string PasswordToken { get; set; }
    }

    /// <summary>
    /// Password change or reset; Action says which.
    /// </summary>
    public class PasswordRequest : StandardRequest
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string PasswordToken { get; set; }
        public string Action { get; set; }
    }

    public class LookupMobileEmail : StandardRequest
    {
        public string Email { get; set; }
    }

    public class SubmitErrorLog : StandardRequest
    {
        public string ErrorLog { get; set; }
    }

    public class DatabaseInfo : StandardRequest
    {
    }

    /// <summary>
    /// Asks for one piece of server information by name.
    /// </summary>
    public class Info : StandardRequest
    {
        public string RequestedInfo { get; set; }
        public string RequestedSubInfo { get; set; }
    }

    public class Employees : StandardRequest
    {
    }

    public class Scanner : StandardRequest
    {
        public string Value { get; set; }
    }

    /// <summary>
    /// Asks for the server-built form of one layout type, for example "Service Ticket".
    /// </summary>
    public class MobileLayout : StandardRequest
    {
        public string LayoutType { get; set; }
    }

    public class TimeClockGet : StandardRequest
    {
    }

    public class TimeClock : StandardRequest
    {
        public bool ClockIn { get; set; }
        public bool ClockOut { get; set; }
        public bool Override { get; set; }
        public long LocationId { get; set; }
        public string Notes { get; set; }
    }

    #endregion

    #region [ Customers ]

    /// <summary>
    /// New customer from the layout's form inputs. DuplicateCheckMode "CHECK" asks the server for
    /// possible duplicates first; "SKIP" saves anyway.
    /// </summary>
    public class AddCustomer : StandardRequest
    {
        public string Token { get; set; }
        public List<FormInput> FormInputList { get; set; }
        public string DuplicateCheckMode { get; set; }

        public AddCustomer()
        {
        }

        /// <summary>
        /// The token of an online rental link; the store's own screens pass null.
        /// </summary>
        public AddCustomer(string token)
        {
            Token = token;
        }
    }

    public class UpdateCustomer : StandardRequest
    {
        public int Acct { get; set; }
        public List<FormInput> FormInputList { get; set; }
        public bool RefreshCustomerDefaults { get; set; }
    }

    public class SearchCustomers : StandardRequest
    {
        public string SearchString { get; set; }
        public long StartOffset { get; set; }
        public int RecordCount { get; set; }
        public bool IncludeAdditionalDetails { get; set; }
    }

    public class MatchCustomer : StandardRequest
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public string HomePhone { get; set; }
    }

    public class CustomerInfoRequest : StandardRequest
    {
        public int Acct { get; set; }
    }

    public class GetCustomerHistory : StandardRequest
    {
        public int? Acct { get; set; }
    }

    public class GetCustomerTokens : StandardRequest
    {
        public int? Acct { get; set; }
        public bool? GetInactiveCards { get; set; }
        public bool GetExpiredCards { get; set; }
    }

    public class ListCustomerPOs : StandardRequest
    {
        public int CustomerAcct { get; set; }
        public bool IncludeExpired { get; set; }
    }

    /// <summary>
    /// Adds or updates a card on file. TokenPk "-1" with AcctType "NEW" adds a card.
    /// </summary>
    public class UpdateCC : StandardRequest
    {
        public string TokenPk { get; set; }
        public string CardToken { get; set; }
        public string CardType { get; set; }
        public string LastFour { get; set; }
        public string ExpirationMonth { get; set; }
        public string ExpirationYear { get; set; }
        public string CardExpiration { get; set; }
        public string AcctType { get; set; }
        public string Gateway { get; set; }
        public string WebRef { get; set; }
        public bool IsTempToken { get; set; }
    }

    public class UpdateAch : StandardRequest
    {
        public string Routing { get; set; }
        public string BankNumber { get; set; }
        public string Type { get; set; }
    }

    public class GetPayPage : StandardRequest
    {
        public bool UseNewPage { get; set; }
        public bool AllowSaveCard { get; set; }
    }

    #endregion

    #region [ Contact Management ]

    public class AddChangeContactRecord : StandardRequest
    {
    }

    public class SearchContactManagement : StandardRequest
    {
        public int Acct { get; set; }
        public string Ref { get; set; }
        public string SearchString { get; set; }
        public bool IncludeClosed { get; set; }
    }

    public class ContactActionGroups : StandardRequest
    {
    }

    /// <summary>
    /// Actions of one group, or of every group when ActionGroupId is null.
    /// </summary>
    public class ContactActions : StandardRequest
    {
        public long? ActionGroupId { get; set; }
    }

    public class ContactTopics : StandardRequest
    {
    }

    public class AddContactRecord : StandardRequest
    {
        public string Contact { get; set; }
        public int CustomerAcct { get; set; }
        public long ActionId { get; set; }
        public DateTime ActionDate { get; set; }
        public long? TopicId { get; set; }
        public bool PopUp { get; set; }
        public bool Closed { get; set; }
        public int? ColorValue { get; set; }
        public string OverrideLanID { get; set; }
        public bool? FormattedNotes { get; set; }
        public string Note1 { get; set; }
        public string Note2 { get; set; }
        public string Note3 { get; set; }
        public List<FileAttachment> Attachments { get; set; }
        public List<AttributeValuePair> Attributes { get; set; }
    }

    public class EditContactRecord : StandardRequest
    {
        public string RefNumber { get; set; }
        public string Contact { get; set; }
        public int CustomerAcct { get; set; }
        public long ActionId { get; set; }
        public DateTime ActionDate { get; set; }
        public long? TopicId { get; set; }
        public bool PopUp { get; set; }
        public bool Closed { get; set; }
        public DateTime? ClosedDate { get; set; }
        public int? ColorValue { get; set; }
        public string LanID { get; set; }
        public bool FormattedNotes { get; set; }
        public bool AppendNotes { get; set; }
        public string Note1 { get; set; }
        public string Note2 { get; set; }
        public string Note3 { get; set; }
        public List<FileAttachment> Attachments { get; set; }
        public List<AttributeValuePair> Attributes { get; set; }
    }

    /// <summary>
    /// A file sent with a contact record, its contents in base 64.
    /// </summary>
    public class FileAttachment : StandardRequest
    {
        public string FileName { get; set; }
        public string Base64Contents { get; set; }
        public bool IsImage { get; set; }
    }

    #endregion

    #region [ Rentals (C2B) ]

    /// <summary>
    /// Districts offering rentals. The constructor takes the token of an online rental link;
    /// the store's own screens pass null.
    /// </summary>
    public class C2BGetDistrictInfo : StandardRequest
    {
        public string Token { get; set; }

        public C2BGetDistrictInfo()
        {
        }

        public C2BGetDistrictInfo(string token)
        {
            Token = token;
        }
    }

    public class C2BGetSchoolInfo : StandardRequest
    {
        public string Token { get; set; }
        public long DistrictId { get; set; }

        public C2BGetSchoolInfo()
        {
        }

        public C2BGetSchoolInfo(string token)
        {
            Token = token;
        }
    }

    public class C2BGetTeacherInfo : StandardRequest
    {
        public string Token { get; set; }
        public long SchoolId { get; set; }

        public C2BGetTeacherInfo()
        {
        }

        public C2BGetTeacherInfo(string token)
        {
            Token = token;
        }
    }

    /// <summary>
    /// Instruments a teacher at a school rents out.
    /// </summary>
    public class C2BGetInstrumentInfo : StandardRequest
    {
        public long? SchoolId { get; set; }
        public long? TeacherId { get; set; }
        public string PlanCode { get; set; }
    }

    public class C2BGetPlanInfo : StandardRequest
    {
    }

    /// <summary>
    /// The choices made on the rental screen; the answer is the instrument's detail and the form
    /// to fill in. C2BPostRental carries the same choices.
    /// </summary>
    public class C2BGetInstrumentDetail : StandardRequest
    {
        public string PlanCode { get; set; }
        public long? DistrictId { get; set; }
        public long? SchoolId { get; set; }
        public long? TeacherId { get; set; }
        public long? InstrumentId { get; set; }
        public long? GradeId { get; set; }
        public long? DeliveryId { get; set; }
        public long? LocationId { get; set; }
    }

    /// <summary>
    /// Posts a rental: the choices of its C2BGetInstrumentDetail and the filled-in form.
    /// </summary>
    public class C2BPostRental : StandardRequest
    {
        public string PlanCode { get; set; }
        public long? DistrictId { get; set; }
        public long? SchoolId { get; set; }
        public long? TeacherId { get; set; }
        public long? InstrumentId { get; set; }
        public long? GradeId { get; set; }
        public long? DeliveryId { get; set; }
        public long? LocationId { get; set; }
        public List<FormInput> FormInputList { get; set; }

        public C2BPostRental()
        {
        }

        public C2BPostRental(C2BGetInstrumentDetail detail, List<FormInput> formInputs)
        {
            if (detail != null)
            {
                PlanCode = detail.PlanCode;
                DistrictId = detail.DistrictId;
                SchoolId = detail.SchoolId;
                TeacherId = detail.TeacherId;
                InstrumentId = detail.InstrumentId;
                GradeId = detail.GradeId;
                DeliveryId = detail.DeliveryId;
                LocationId = detail.LocationId;
            }
            FormInputList = formInputs;
        }
    }

    public class C2BPostContract : StandardRequest
    {
    }

    /// <summary>
    /// Unfinished contracts, filtered by the choices of the filter screen; a null id means any.
    /// </summary>
    public class C2BGetUnfinishedContracts : StandardRequest
    {
        public long? DistrictId { get; set; }
        public long? SchoolId { get; set; }
        public long? TeacherId { get; set; }
        public long? DeliveryOptionId { get; set; }
        public long? StatusId { get; set; }
    }

    public class C2BAccessoryListing : StandardRequest
    {
        public bool IncludeAccessories { get; set; }
        public bool IncludeDeliveryOptions { get; set; }
        public bool IncludeMaintenanceOptions { get; set; }
    }

    /// <summary>
    /// Completes an online contract: its serial, price, delivery and accessory changes.
    /// </summary>
    public class C2BSetContractSerial : StandardRequest
    {
        public string Ref { get; set; }
        public long? SerialPk { get; set; }
        public decimal? CashPrice { get; set; }
        public string Notes { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int? CustomerAcct { get; set; }
        public List<DeliveredAccessory> DeliveredAccessories { get; set; }
        public List<long> DeletedAccessoryIds { get; set; }
        public List<Accessory> AddedAccessories { get; set; }

        /// <summary>
        /// One accessory of the contract and whether it was delivered.
        /// </summary>
        public class DeliveredAccessory
        {
            public long id { get; set; }
            public bool Delivered { get; set; }
        }
    }

    /// <summary>
    /// Locks or unlocks an online contract; Mode says which.
    /// </summary>
    public class C2BToggleContractLock : StandardRequest
    {
        public string WebRef { get; set; }
        public string Mode { get; set; }
    }

    public class CancelTempContract : StandardRequest
    {
        public string WebRef { get; set; }
    }

    public class ContractPackingSlip : StandardRequest
    {
        public string WebRef { get; set; }
    }

    public class ContractStatusListing : StandardRequest
    {
    }

    public class OnlineContractPOS : StandardRequest
    {
        public string WebRef { get; set; }
    }

    public class ContractFullDetails : StandardRequest
    {
        public int? Acct { get; set; }
        public int? Sub { get; set; }
        public string SerialNumber { get; set; }
        public DateTime CalculationsDate { get; set; }
    }

    public class AddSignature : StandardRequest
    {
    }

    public class GetSchoolDistrictList : StandardRequest
    {
    }

    /// <summary>
    /// Schools, of one district when DistrictId is set. The constructor takes the token of an
    /// online rental link; the store's own screens pass null.
    /// </summary>
    public class GetSchoolList : StandardRequest
    {
        public string Token { get; set; }
        public int? DistrictId { get; set; }

        public GetSchoolList()
        {
        }

        public GetSchoolList(string token)
        {
            Token = token;
        }
    }

    public class ContractScheduledReturnOptions : StandardRequest
    {
    }

    /// <summary>
    /// Scheduled returns matching the filter; a null member does not filter.
    /// </summary>
    public class GetContractScheduledReturns : StandardRequest
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public long? LocationId { get; set; }
        public long? DistrictId { get; set; }
        public long? SchoolId { get; set; }
        public long? OptionId { get; set; }
        public long? StatusId { get; set; }
        public string LanId { get; set; }
    }

    public class PostContractScheduledReturns : StandardRequest
    {
        public int Acct { get; set; }
        public int Sub { get; set; }
        public long OptionId { get; set; }
        public long StatusId { get; set; }
        public DateTime ReturnDate { get; set; }
        public string ReturnNotes { get; set; }
    }

    /// <summary>
    /// Marks the listed contracts as returned.
    /// </summary>
    public class PutContractScheduledReturns : StandardRequest
    {
        public List<ContractId> Contracts { get; set; }
    }

    public class ReturnLoaners : StandardRequest
    {
        public int CustomerAccount { get; set; }
    }

    public class ReturnLoanersPost : StandardRequest
    {
        public List<ReturnLoanerItem> ItemsToReturn { get; set; }
    }

    #endregion

    #region [ Inventory ]

    /// <summary>
    /// One inventory record by key; PkType says whether Pk is a SKU or a serial key.
    /// </summary>
    public class InventoryDetail : StandardRequest
    {
        public long Pk { get; set; }
        public string PkType { get; set; }
        public bool IncludeSerialInfo { get; set; }
    }

    public class InventoryLookup : StandardRequest
    {
        public string Item { get; set; }
        public string LocationCode { get; set; }
    }

    public class InventoryHistory : StandardRequest
    {
        public string Item { get; set; }
    }

    public class SearchInventory : StandardRequest
    {
        public string SearchStr { get; set; }
        public int StartOffset { get; set; }
        public int RecordCount { get; set; }
        public int LocFk { get; set; }
        public int MinimumAvailableQuantity { get; set; }
        public bool IncludeIconImage { get; set; }
        public int? Cat { get; set; }
        public int? Sub { get; set; }
        public string Mfg { get; set; }
    }

    /// <summary>
    /// Images of one inventory item, by its key.
    /// </summary>
    public class GetImage : StandardRequest
    {
        public long InventoryPk { get; set; }

        public GetImage()
        {
        }

        public GetImage(long inventoryPk)
        {
            InventoryPk = inventoryPk;
        }
    }

    public class InventoryImage : StandardRequest
    {
        /// <summary>
        /// The key of the model (PkType MODEL), SKU (SKU) or serial (SERIAL) whose images these are.
        /// </summary>
        public long Pk { get; set; }
        public string PkType { get; set; }
        /// <summary>
        /// On POST, the new images (ImageStream set, no UriPk) and the keys of the images to delete.
        /// </summary>
        public List<RestResponseModels.ImageInfo> Images { get; set; }
        public List<long> DeleteUriPks { get; set; }
    }

    public class EditInventory : StandardRequest
    {
        /// <summary>
        /// The item changed (PkType SAD, SKU or SAS); only the values sent (not null) change.
        /// </summary>
        public long Pk { get; set; }
        public string PkType { get; set; }
        public string Description { get; set; }
        public double? Quantity { get; set; }
        public string Locator { get; set; }
        public List<string> Barcodes { get; set; }
        public double? Retail { get; set; }
        public double? OurPrice { get; set; }
        public double? MinPrice { get; set; }
        public double? PriceA { get; set; }
        public double? PriceB { get; set; }
        public double? PriceC { get; set; }
        public bool UpdateAllLocations { get; set; }
    }

    public class UpdatePrice : StandardRequest
    {
    }

    public class InventoryAutoPrice : StandardRequest
    {
        public long Pk { get; set; }
        public string PkType { get; set; }
        /// <summary>
        /// The rule whose prices are asked for; without it the rules that apply are listed.
        /// </summary>
        public long? AutoPriceId { get; set; }
    }

    public class CategoryListing : StandardRequest
    {
        public int CategoryNumber { get; set; }
        public bool IncludeInactive { get; set; }
        public bool IncludeInventory { get; set; }
        public bool IncludeNonInventory { get; set; }
        public bool IncludePayment { get; set; }
        public bool IncludeReturn { get; set; }
    }

    public class Manufacturers : StandardRequest
    {
    }

    public class LocatorListing : StandardRequest
    {
        /// <summary>
        /// The location's short code; all locators when empty.
        /// </summary>
        public string StLoc { get; set; }
    }

    public class PhysicalSpotCheck : StandardRequest
    {
        public string LocationCode { get; set; }
        public string BatchName { get; set; }
        public string ExceptionChoice { get; set; }
        public List<ScanItem> Items { get; set; }
    }

    public class ScanForImport : StandardRequest
    {
        /// <summary>
        /// Names the batch; Receive Inventory Mode adds quantities only.
        /// </summary>
        public string Description { get; set; }
        public bool ReceiveInventoryMode { get; set; }
        public List<ScanItem> Items { get; set; }
    }

    public class SearchVendors : StandardRequest
    {
        public string SearchStr { get; set; }
        public int StartOffset { get; set; }
        public int RecordCount { get; set; }
    }

    public class TransferReasons : StandardRequest
    {
    }

    public class TransferInventoryOut : StandardRequest
    {
        /// <summary>
        /// Stock leaves LocationId for the reason's category, to the vendor or customer named.
        /// </summary>
        public long? LocationId { get; set; }
        public int ReasonCategory { get; set; }
        public int? VendorNumber { get; set; }
        public int? CustomerAcct { get; set; }
        public string RMA { get; set; }
        public List<ScanTransferOutItem> Items { get; set; }
    }

    public class StoreToStoreTransfer : StandardRequest
    {
        /// <summary>
        /// Moves the items from one store to another. IsRequest asks for them instead (a transfer
        /// request); RequestRefNumber names the request a transfer fulfils.
        /// </summary>
        public long FromLocationId { get; set; }
        public long ToLocationId { get; set; }
        public bool IsRequest { get; set; }
        public string RequestRefNumber { get; set; }
        public List<StoreToStoreTransferItem> Items { get; set; }
    }

    public class OpenStoreToStoreTransfers : StandardRequest
    {
        /// <summary>
        /// Open transfers (or, with IsRequest, open requests) from and to the stores given; a
        /// store left null is not filtered on.
        /// </summary>
        public long? FromLocationId { get; set; }
        public long? ToLocationId { get; set; }
        public bool IsRequest { get; set; }
    }

    public class TransferDetails : StandardRequest
    {
        public string RefNumber { get; set; }
    }

    /// <summary>
    /// Receives the counted items of one store-to-store transfer.
    /// </summary>
    public class ReceiveStoreToStoreTransfer : StandardRequest
    {
        public string RefNumber { get; set; }
        public List<StoreToStoreTransferItem> Items { get; set; }
    }

    #endregion

    #region [ Point Of Sale ]

    /// <summary>
    /// Totals of the scanned items at a location under a tax authority. DiscountDetail is the
    /// blanket discount when DiscountMode applies one.
    /// </summary>
    public class GetPOSTotals : StandardRequest
    {
        public int? Acct { get; set; }
        public long? LocId { get; set; }
        public long? TaxId { get; set; }
        public string DiscountMode { get; set; }
        public float? DiscountDetail { get; set; }
        public List<ScanItemWithDiscount> Items { get; set; }
    }

    /// <summary>
    /// Completes a sale. TransactionMode and TenderType say how it is paid; a card is given by
    /// CardToken or by the TokenPk of a card on file.
    /// </summary>
    public class SubmitPOSTransaction : StandardRequest
    {
        public string TransactionMode { get; set; }
        public string TenderType { get; set; }
        public int OtherTenderCategory { get; set; }
        public int? Acct { get; set; }
        public long LocId { get; set; }
        public long? TaxId { get; set; }
        public List<ScanItemWithDiscount> Items { get; set; }
        public string Notes { get; set; }
        public string PONumber { get; set; }
        public string OnlineContractRef { get; set; }
        public decimal Deposit { get; set; }
        public string CardToken { get; set; }
        public string CardExpiration { get; set; }
        public long? TokenPk { get; set; }
        public bool SaveCard { get; set; }
    }

    public class GetTaxAuthorities : StandardRequest
    {
    }

    /// <summary>
    /// Prints or emails a receipt: OutputType "PRINT" to a workstation, "EMAIL" to OutputTo.
    /// </summary>
    public class PrintReceipt : StandardRequest
    {
        public string Ref { get; set; }
        public string OutputType { get; set; }
        public string OutputTo { get; set; }
        public int? OutputWorkstation { get; set; }
        public int? CustomerAcct { get; set; }
        public DateTime? Date { get; set; }
    }

    public class PrintCardReceipt : StandardRequest
    {
    }

    public class BarcodeLabels : StandardRequest
    {
        public int OutputWorkstation { get; set; }
        public List<ScanItem> Items { get; set; }
    }

    public class GetWorkstations : StandardRequest
    {
        public int LocationId { get; set; }
        public bool OnlyListening { get; set; }
    }

    public class GetCustomerOrderFulfillment : StandardRequest
    {
        public bool ExcludeFullyPickedOrders { get; set; }
    }

    public class PostCustomerOrderFulfillment : StandardRequest
    {
        public string WebOrder { get; set; }
        public List<CustomerOrderFulfillmentItem> Items { get; set; }
    }

    #endregion

    #region [ Service ]

    public class PostServiceTicket : StandardRequest
    {
        public int CustomerAcct { get; set; }
        public string ItemDescription { get; set; }
        public string SerialNumber { get; set; }
        public string Notes { get; set; }
        public string VoiceRecording { get; set; }
        public List<FormInput> FormInputList { get; set; }
    }

    public class ServiceTicketFullDetails : StandardRequest
    {
        public string RefNumber { get; set; }
        public int? Acct { get; set; }
    }

    public class ServiceTimer : StandardRequest
    {
        public long ServiceId { get; set; }
        public bool StartTimer { get; set; }
        public bool StopTimer { get; set; }
        public bool SetCompleted { get; set; }
    }

    public class ServiceStatus : StandardRequest
    {
    }

    public class ServiceStatusGet : StandardRequest
    {
    }

    public class GetServiceEstimates : StandardRequest
    {
    }

    public class PostServiceEstimates : StandardRequest
    {
    }

    #endregion

    #region [ Scheduling ]

    public class GetInstructorSchedule : StandardRequest
    {
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }

    public class GetSchedulingCalender : StandardRequest
    {
    }

    public class GetSchedulingClassInfo : StandardRequest
    {
    }

    public class GetSchedulingGroupings : StandardRequest
    {
    }

    public class GetSchedulingInstructors : StandardRequest
    {
    }

    public class GetSchedulingLocations : StandardRequest
    {
    }

    public class GetSchedulingTypes : StandardRequest
    {
    }

    public class GetTeeSlots : StandardRequest
    {
    }

    public class PostSchedulingGroup : StandardRequest
    {
    }

    public class PostSchedulingPrivate : StandardRequest
    {
    }

    #endregion

    #region [ Reports ]

    public class DashboardReport : StandardRequest
    {
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string LocationCode { get; set; }
        public long ReportDataId { get; set; }
        public long ReportPrefId { get; set; }
    }

    public class DashboardReportTypes : StandardRequest
    {
    }

    public class ReportingOptions : StandardRequest
    {
    }

    /// <summary>
    /// Runs one report with one of its preferences, printed to a workstation or emailed.
    /// </summary>
    public class Reporting : StandardRequest
    {
        public long ReportId { get; set; }
        public long PrefId { get; set; }
        public string OutputType { get; set; }
        public string OutputTo { get; set; }
        public int OutputWorkstation { get; set; }
    }

    public class CommentCatalog : StandardRequest
    {
    }

    #endregion

    #region [ Delivery Tickets ]

    /// <summary>
    /// Delivery tickets matching the filter; a null member does not filter.
    /// </summary>
    public class DeliveryTickets : StandardRequest
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public long? LocationId { get; set; }
        public string EmployeeLanId { get; set; }
        public string DeliveryEmployeeLanId { get; set; }
        public string District { get; set; }
        public string School { get; set; }
        public string TicketType { get; set; }
    }

    public class DeliveryTicketsPost : StandardRequest
    {
        public List<DeliveryTicketItem> DeliveryTickets { get; set; }
    }

    #endregion
}
