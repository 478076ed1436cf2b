/*
 * Lists the app's menu destinations, each tagged with a StringValue text equal to its member name.
 * No value is set explicitly, so each member's number is its position, from Unknown (0) to
 * ClockInOut (48).
 */
namespace ZendaDex.Core
{
    public enum MenuEnums
    {
        /// <summary>
        /// Being first, Unknown is 0, the value an unset field of this enum holds.
        /// </summary>
        [StringValue("Unknown")]
        Unknown,

        [StringValue("Home")]
        Home,

        [StringValue("Login")]
        Login,

        [StringValue("Logout")]
        Logout,

        [StringValue("Settings")]
        Settings,

        [StringValue("Faq")]
        Faq,

        [StringValue("Help")]
        Help,

        [StringValue("ScanApiQR")]
        ScanApiQR,

        [StringValue("ScanDriversLicense")]
        ScanDriversLicense,

        [StringValue("JsonTestForm")]
        JsonTestForm,

        [StringValue("DebugConsole")]
        DebugConsole,

        [StringValue("CrashReportingConsole")]
        CrashReportingConsole,

        [StringValue("Info")]
        Info,

        [StringValue("UpdateBankInfo")]
        UpdateBankInfo,

        [StringValue("CustomMenu")]
        CustomMenu,

        [StringValue("ViewSchedule")]
        ViewSchedule,

        [StringValue("Feedback")]
        Feedback,

        [StringValue("GetCustomerHistory")]
        GetCustomerHistory,

        [StringValue("UpdateCard")]
        UpdateCard,

        [StringValue("RentInstrument")]
        RentInstrument,

        [StringValue("C2BGetUnfinishedContracts")]
        C2BGetUnfinishedContracts,

        [StringValue("SearchCustomer")]
        SearchCustomer,

        /// <summary>
        /// AccessControlListEnums names this right SearchHistory, so matching the two enums by name
        /// misses this entry.
        /// </summary>
        [StringValue("SearchHistoryInventory")]
        SearchHistoryInventory,

        [StringValue("SearchInventory")]
        SearchInventory,

        [StringValue("ScanInventory")]
        ScanInventory,

        [StringValue("PhysicalInventory")]
        PhysicalInventory,

        [StringValue("TransferStoreToStore")]
        TransferStoreToStore,
        
        [StringValue("TransferInventoryOut")]
        TransferInventoryOut,

        [StringValue("ScanForImport")]
        ScanForImport,

        [StringValue("ReceiveStoreTransfers")]
        ReceiveStoreTransfers,

        [StringValue("PointOfSale")]
        PointOfSale,

        [StringValue("CustomerPointOfSale")]
        CustomerPointOfSale,

        [StringValue("Dashboard")]
        Dashboard,
        
        [StringValue("EditInventory")]
        EditInventory,

        [StringValue("AddCustomer")]
        AddCustomer,

        [StringValue("DeliveryTickets")]
        DeliveryTickets,

        [StringValue("ServiceCheckIn")]
        ServiceCheckIn,

        [StringValue("TransferRequest")]
        TransferRequest,

        [StringValue("ViewTransferRequest")]
        ViewTransferRequest,

        [StringValue("ServiceStatus")]
        ServiceStatus,

        /// <summary>
        /// ContactUs has no same-named member in AccessControlListEnums, and neither do Home,
        /// Login, Logout, Faq or the debug and scanning entries near the top.
        /// </summary>
        [StringValue("ContactUs")]
        ContactUs,

        [StringValue("ServiceTimer")]
        ServiceTimer,

        [StringValue("Attachments")]
        Attachments,

        [StringValue("ReportPrinting")]
        ReportPrinting,

        [StringValue("ScheduleReturns")]
        ScheduleReturns,

        [StringValue("TrainingVideos")]
        TrainingVideos,

        [StringValue("ReturnLoaner")]
        ReturnLoaner,

        [StringValue("PickOrders")]
        PickOrders,

        /// <summary>
        /// Numbers follow declaration order, so inserting a member anywhere but after ClockInOut
        /// shifts every later value; a new entry before PickOrders would move it from 47 to 48.
        /// </summary>
        [StringValue("ClockInOut")]
        ClockInOut
    }
}
