/*
 * Numbers the access rights a user can hold, each tagged with a StringValue text, running without
 * gaps from Unknown (0) to EditCMCase (49).
 */
namespace ZendaDex.Core.Enums
{
    /// <summary>
    /// Every member has an explicit number, so moving or inserting a member leaves existing values
    /// unchanged; a new member takes the next free number, 50, to keep the range gapless.
    /// </summary>
    public enum AccessControlListEnums
    {
        /// <summary>
        /// Unknown is 0, which is also what an unset field of this enum type holds, so a default
        /// value reads as Unknown rather than as a real right.
        /// </summary>
        [StringValue("Unknown")]
        Unknown = 0,

        [StringValue("AddCard")]
        AddCard = 1,

        [StringValue("DeleteCard")]
        DeleteCard = 2,

        [StringValue("UpdateCard")]
        UpdateCard = 3,

        [StringValue("CustomerHistory")]
        CustomerHistory = 4,

        [StringValue("ScanInventory")]
        ScanInventory = 5,

        /// <summary>
        /// MenuEnums has SearchHistoryInventory but no SearchHistory, so matching the two enums by
        /// name finds no menu entry for this one.
        /// </summary>
        [StringValue("SearchHistory")]
        SearchHistory = 6,

        [StringValue("UpdateBankInfo")]
        UpdateBankInfo = 7,

        [StringValue("SearchInventory")]
        SearchInventory = 8,

        [StringValue("EditInventory")]
        EditInventory = 9,

        /// <summary>
        /// Names shared with MenuEnums carry different numbers there: Settings is 10 here but 4
        /// there, and Info is 24 here but 12 there. Casting one enum to the other therefore does
        /// not map matching names.
        /// </summary>
        [StringValue("Settings")]
        Settings = 10,

        [StringValue("SearchCustomer")]
        SearchCustomer = 11,

        [StringValue("EditCustomer")]
        EditCustomer = 12,

        [StringValue("ChangePrice")]
        ChangePrice = 13,

        [StringValue("RentInstrument")]
        RentInstrument = 14,

        [StringValue("MobileContractFulfillment")]
        MobileContractFulfillment = 15,

        [StringValue("ViewInstructorSchedule")]
        ViewInstructorSchedule = 16,

        [StringValue("PhysicalInventory")]
        PhysicalInventory = 17,

        [StringValue("TransferStoreToStore")]
        TransferStoreToStore = 18,

        [StringValue("TransferInventoryOut")]
        TransferInventoryOut = 19,

        [StringValue("ScanForImport")]
        ScanForImport = 20,

        [StringValue("ReceiveStoreTransfers")]
        ReceiveStoreTransfers = 21,

        [StringValue("PointOfSale")]
        PointOfSale = 22,

        [StringValue("CustomerPointOfSale")]
        CustomerPointOfSale = 23,

        [StringValue("Info")]
        Info = 24,

        /// <summary>
        /// MobileCustomer and MobileEmployee are the only members whose StringValue text differs
        /// from the member name, so their attribute text and ToString() give different strings.
        /// </summary>
        [StringValue("Mobile (Customer)")]
        MobileCustomer = 25,

        [StringValue("Mobile (Employee)")]
        MobileEmployee = 26,

        [StringValue("Dashboard")]
        Dashboard = 27,

        [StringValue("AddCustomer")]
        AddCustomer = 28,

        [StringValue("DeliveryTickets")]
        DeliveryTickets = 29,

        [StringValue("ServiceCheckIn")]
        ServiceCheckIn = 30,

        [StringValue("TransferRequest")]
        TransferRequest = 31,

        [StringValue("ViewTransferRequest")]
        ViewTransferRequest = 32,

        /// <summary>
        /// Entries 33 to 38 have no same-named member in MenuEnums.
        /// </summary>
        [StringValue("RestrictInstrumentsByPlan")]
        RestrictInstrumentsByPlan = 33,

        [StringValue("RestrictSchoolsByPlan")]
        RestrictSchoolsByPlan = 34,

        [StringValue("HideSuspend")]
        HideSuspend = 35,

        [StringValue("AnonCustomerCreation")]
        AnonCustomerCreation = 36,

        [StringValue("PhysicalInventoryForceLocation")]
        PhysicalInventoryForceLocation = 37,

        [StringValue("EmailFromDevice")]
        EmailFromDevice = 38,

        [StringValue("Help")]
        Help = 39,

        [StringValue("ServiceStatus")]
        ServiceStatus = 40,

        [StringValue("ServiceTimer")]
        ServiceTimer = 41,

        [StringValue("Attachments")]
        Attachments = 42,

        [StringValue("ReportPrinting")]
        ReportPrinting = 43,

        [StringValue("ScheduleReturns")]
        ScheduleReturns = 44,

        [StringValue("TrainingVideos")]
        TrainingVideos = 45,

        [StringValue("ReturnLoaner")]
        ReturnLoaner = 46,

        [StringValue("PickOrders")]
        PickOrders = 47,

        [StringValue("ClockInOut")]
        ClockInOut = 48,

        [StringValue("EditCMCase")]
        EditCMCase = 49
    }
}
