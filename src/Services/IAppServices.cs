/*
 * Gathers the app's services behind one interface as 49 get-only properties, so a consumer can
 * reach any of them but cannot replace an instance through it. The properties cover device,
 * caching, logging and networking services and also per-flow state holders, such as the transfer,
 * scan-for-import and service timer interfaces, which the using directive brings in from
 * ZendaDex.Core.Interfaces.
 */
using ZendaDex.Core.Interfaces;
using System;

namespace ZendaDex.Core.Services
{
    public interface IAppServices
    {
        IAccessListService AccessList { get; }
        IBarCodeScannerService BarCodeScanner { get; }
        IBrandingService Branding { get; }
        ICacheService Cache { get; }
        ICameraService Camera { get; }
        /// <summary>
        /// Property names do not always follow their interface names, for example Crash for
        /// ICrashReportingService and Debug for IDebugConsoleService, so search by type when
        /// tracing usage.
        /// </summary>
        ICrashReportingService Crash { get; }
        IDebugConsoleService Debug { get; }
        IDeviceInfoService DeviceInfo { get; }
        IDriversLicenseService DriversLicense { get; }
        /// <summary>
        /// In an implementing class that declares this property, the bare name Environment binds to
        /// the property before System.Environment from the imported System namespace.
        /// </summary>
        IEnvironmentService Environment { get; }
        IGlobalService Global { get; }
        IGpsService Gps { get; }
        IImageService Image { get; }
        IImageCacheService ImageCache { get; }
        IPasswordManagementService PasswordManagement { get; }
        ILogCatService LogCat { get; }
        IMobileRestClientService MobileRestClient { get; }
        INavigationService Navigation { get; }
        INetworkService Network { get; }
        IPushNotificationService PushNotifications { get; }
        IResourceService Resource { get; }
        ISettingsService Settings { get; }
        IStatusService Status { get; }
        IToastService Toast { get; }
        IWebViewStackService WebViewStack { get; }
        IPhysicalInventoryService PhysicalInventory { get; }
        ITransferStoreToStoreService TransferStoreToStore { get; }
        IScanForImportService ScanForImport { get; }
        IReceiveStoreTransferService ReceiveStoreTransfer { get; }
        IPointOfSaleService PointOfSale { get; }
        ITransferInventoryOutService TransferInventoryOut { get; }
        IDashboardService Dashboard { get; }
        IContractFulfillmentService ContractFulfillment { get; }
        IEmailService Email { get; }
        IEditInventoryService EditInventory { get; }
        IAddCustomerService AddCustomer { get; }
        ISearchInventoryService SearchInventory { get; }
        IServiceCheckInService ServiceCheckIn { get; }
        ITransferRequestService TransferRequest { get; }
        IViewTransferRequestService ViewTransferRequest { get; }
        IWhiteLabelService WhiteLabel { get; }
        IRentInstrumentService RentInstrument { get; }
        IServiceTimerService ServiceTimer { get; }
        IPrintService Print { get; }
        IDeliveryTicketService DeliveryTicket { get; }
        IContractReturnService ContractReturn { get; }
        ILoanerService Loaner { get; }
        IContactManagementService ContactManagement { get; }
        IPickOrderService PickOrder { get; }
    }
}
