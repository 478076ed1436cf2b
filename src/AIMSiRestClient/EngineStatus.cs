namespace ZendaDex.Core.AIMSiRestClient
{
    /// <summary>
    /// Simple enum with the main poller statuses
    /// </summary>
    public enum EngineStatus
    {
        /// <summary>
        /// Engine just started
        /// </summary>
        Start,
        /// <summary>
        /// Call was handled - going back to sleep
        /// </summary>
        Sleeping,
        /// <summary>
        /// Polling was suspended; unlike Terminated, it can resume.
        /// </summary>
        Paused,
        /// <summary>
        /// The poller has stopped for good.
        /// </summary>
        Terminated,
        /// <summary>
        /// No network was found, so queued calls are not sent.
        /// </summary>
        NetworkOffline,
        /// <summary>
        /// The poller is testing whether the network has come back.
        /// </summary>
        CheckingNetwork,

        //The following are all the service calls that can be queued

        /// <summary>
        /// Get Version Request
        /// </summary>
        DeviceVersionInfo,
        /// <summary>
        /// Refresh Session Request
        /// </summary>
        RefreshSession,
        /// <summary>
        /// Check Session Request
        /// </summary>
        CheckSession,
        /// <summary>
        /// Sign On Data
        /// </summary>
        SignOn,
        /// <summary>
        /// Logout Request
        /// </summary>
        LogOut,
        /// <summary>
        /// Access List Request
        /// </summary>
        AccessList,
        /// <summary>
        /// Members below Start through CheckingNetwork are service calls the poller can queue; all
        /// values are implicit, so adding a member in the middle renumbers every later one.
        /// </summary>
        AddChangeContactRecord,
        /// <summary>
        /// Add Customer Request
        /// </summary>
        AddCustomer,
        /// <summary>
        /// Branding Request
        /// </summary>
        Branding,
        /// <summary>
        /// C2B calls fetch the lookup data needed to build a rental contract.
        /// </summary>
        C2BGetDistrictInfo,
        C2BGetInstrumentDetail,
        C2BGetInstrumentInfo,
        C2BGetPlanInfo,
        C2BGetSchoolInfo,
        /// <summary>
        /// Teacher lookup for the rental contract.
        /// </summary>
        C2BGetTeacherInfo,
        /// <summary>
        /// Get Unfinished Contracts Request
        /// </summary>
        C2BGetUnfinishedContracts,
        /// <summary>
        /// Post Contract Request
        /// </summary>
        C2BPostContract,
        /// <summary>
        /// Post Unfinished Contract Request
        /// </summary>
        C2BPostRental,
        /// <summary>
        /// Assigns a serial number to a rental contract.
        /// </summary>
        C2BSetContractSerial,
        /// <summary>
        /// Device notification call.
        /// </summary>
        DeviceNotification,
        /// <summary>
        /// Update Inventory Request
        /// </summary>
        EditInventory,
        /// <summary>
        /// Get Customer History Request
        /// </summary>
        GetCustomerHistory,
        /// <summary>
        /// Get Customer Tokens Request
        /// </summary>
        GetCustomerTokens,
        /// <summary>
        /// Get Image Request
        /// </summary>
        GetImage,
        /// <summary>
        /// Get Instructor Schedule Request
        /// </summary>
        GetInstructorSchedule,
        /// <summary>
        /// Get Location List Request
        /// </summary>
        GetLocations,
        /// <summary>
        /// Get Merchant Pay Link URL
        /// </summary>
        GetPayPage,
        /// <summary>
        /// Get Branding Resources Request
        /// </summary>
        GetResourceStrings,
        /// <summary>
        /// Get Scheduling Calender Request
        /// </summary>
        GetSchedulingCalender,
        /// <summary>
        /// Get Scheduling Class Info Request
        /// </summary>
        GetSchedulingClassInfo,
        /// <summary>
        /// Get Scheduling Groupings Request
        /// </summary>
        GetSchedulingGroupings,
        /// <summary>
        /// Get Scheduling Instructors Request
        /// </summary>
        GetSchedulingInstructors,
        /// <summary>
        /// Get Scheduling Locations Request
        /// </summary>
        GetSchedulingLocations,
        /// <summary>
        /// Get Scheduling Types Request
        /// </summary>
        GetSchedulingTypes,
        /// <summary>
        /// Get Service Estimations Request
        /// </summary>
        GetServiceEstimates,
        /// <summary>
        /// Get Tax Authorities Request
        /// </summary>
        GetTaxAuthorities,
        /// <summary>
        /// Get Tee Slots Request
        /// </summary>
        GetTeeSlots,
        /// <summary>
        /// Lookup Inventory Request
        /// </summary>
        InventoryDetail,
        /// <summary>
        /// Inventory History Request
        /// </summary>
        InventoryHistory,
        /// <summary>
        /// Registers the mobile device with the server.
        /// </summary>
        MobileRegistration,
        /// <summary>
        /// User Password Request
        /// </summary>
        Password,
        /// <summary>
        /// Post Lesson Groups Request
        /// </summary>
        PostSchedulingGroup,
        /// <summary>
        /// Post Lesson Private Request
        /// </summary>
        PostSchedulingPrivate,
        /// <summary>
        /// Pot Service Estimates Request
        /// </summary>
        PostServiceEstimates,
        /// <summary>
        /// Post Service Ticket Request
        /// </summary>
        PostServiceTicket,
        /// <summary>
        /// Prints a card payment receipt.
        /// </summary>
        PrintCardReceipt,
        /// <summary>
        /// Prints a general receipt.
        /// </summary>
        PrintReceipt,
        /// <summary>
        /// Search Customer Request
        /// </summary>
        SearchCustomers,
        /// <summary>
        /// Add Lookup Code (Item) Request
        /// </summary>
        SearchInventory,
        /// <summary>
        /// Submit Error Log Request
        /// </summary>
        SubmitErrorLog,
        /// <summary>
        /// Credit card update call.
        /// </summary>
        UpdateCC,
        /// <summary>
        /// Price change call.
        /// </summary>
        UpdatePrice,
        /// <summary>
        /// Add Lookup Code Request
        /// </summary>
        InventoryLookup,
        /// <summary>
        /// Add Spot Check Request
        /// </summary>
        PhysicalSpotCheck,
        /// <summary>
        /// Store to Store Transfer Request
        /// </summary>
        StoreToStoreTransfer,
        /// <summary>
        /// Scan for Import Request
        /// </summary>
        ScanForImport,
        /// <summary>
        /// Vendor search used by import scanning.
        /// </summary>
        SearchVendors,
        /// <summary>
        /// Store to Store Transfer Records Request
        /// </summary>
        OpenStoreToStoreTransfers,
        /// <summary>
        /// Details of a single transfer.
        /// </summary>
        TransferDetails,
        /// <summary>
        /// Transfer Reasons Request
        /// </summary>
        TransferReasons,
        /// <summary>
        /// Store to Store Transfer (Out) Request
        /// </summary>
        TransferInventoryOut,
        /// <summary>
        /// Receive Store to Store Transfer Request
        /// </summary>
        ReceiveStoreToStoreTransfer,
        /// <summary>
        /// Fetches totals for a point-of-sale basket before it is submitted.
        /// </summary>
        GetPOSTotals,
        /// <summary>
        /// Submit POS Transaction Request
        /// </summary>
        SubmitPOSTransaction,
        /// <summary>
        /// Bank account update call.
        /// </summary>
        UpdateAch,
        /// <summary>
        /// Asks the server for its API version.
        /// </summary>
        GetApiVersion,
        GetInventoryImage,
        PostInventoryImage,
        SearchContactManagement,
        SalesByCategory,
        DashboardReport,
        DashboardReportTypes,
        ListCustomerPOs,
        CategoryListing,
        ContractFullDetails,
        C2BAccessoryListing,
        /// <summary>
        /// Later members carry no summaries; their names match the server call they stand for.
        /// </summary>
        Scanner,
        GetLocalEndpoint,
        MobileLayout,
        LocatorListing,
        DatabaseInfo,
        DeliveryTickets,
        DeliveryTicketsPost,
        Employees,
        Manufacturers,
        InventoryAutoPrice,
        CustomerInfo,
        ContractPackingSlip,
        CancelTempContract,
        ContractStatusListing,
        C2BToggleContractLock,
        LookupResponses,
        ServiceStatus,
        ServiceStatusGet,
        ServiceTicketFullDetails,
        ServiceTimer,
        FileAttachment,
        /// <summary>
        /// Calls from here on are grouped by feature area, such as scheduling returns, loaners,
        /// time clock and contact management.
        /// </summary>
        GetWorkstations,

        GetSchoolList,

        AddSignature,

        Reporting,

        ReportingOptions,

        GetSchoolDistrictList,

        ContractScheduledReturnOptions,

        GetContractScheduledReturns,

        PostContractScheduledReturns,

        PutContractScheduledReturns,

        Info,

        MatchCustomer,

        ReturnLoaners,

        ReturnLoanersPost,

        GetCustomerOrderFulfillment,

        PostCustomerOrderFulfillment,

        TimeClock,

        GetTimeClock,

        ContactActionGroups,

        ContactActions,

        ContactTopics,

        AddContactRecord,

        EditContactRecord,

        CommentCatalog,

        BarcodeLabels,

        OnlineContractPOS,

        /// <summary>
        /// The last member; add new calls here so existing numbers stay the same.
        /// </summary>
        UpdateCustomer
    }
}
