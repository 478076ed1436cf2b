/*
 * Serves as the app's single point of access to its services, backed by the process-wide TinyIoC
 * container. The constructor maps each service interface to one concrete class, registered as a
 * singleton. Each property resolves its interface on first read and keeps the instance in a
 * private field, so later reads skip the container. The registrations must run before any property
 * is read, because an interface with no mapping cannot be resolved. Any exception during
 * registration is shown in a popup and passed to the crash reporter.
 */
using ZendaDex.Core.Interfaces;
using TinyIoC;
using ZendaDex.Core.Controls;

namespace ZendaDex.Core.Services
{
    public class AppServices : IAppServices
    {
        /// <summary>
        /// Current is shared by the whole process. Registrations made in the constructor are
        /// therefore seen by any code resolving from TinyIoCContainer.Current, and a second
        /// AppServices instance registers the same mappings again on that same container.
        /// </summary>
        public static TinyIoCContainer Container => TinyIoCContainer.Current;

        private IAccessListService _AccessList;
        /// <summary>
        /// The ?? assignment calls Resolve only while the field is null; later reads return the
        /// stored instance. Because every interface is registered AsSingleton, the stored field and
        /// the container hand out the same object, so code that resolves directly from the
        /// container still shares state with this property.
        /// </summary>
        public IAccessListService AccessList => _AccessList ?? (_AccessList = Container.Resolve<IAccessListService>());

        private IBarCodeScannerService _BarCodeScanner;
        /// <summary>
        /// The first read constructs BarCodeScannerService, whose constructor starts a camera and
        /// storage permission request on a background task. The prompt therefore appears at first
        /// use, not during registration.
        /// </summary>
        public IBarCodeScannerService BarCodeScanner => _BarCodeScanner ?? (_BarCodeScanner = Container.Resolve<IBarCodeScannerService>());

        private IBrandingService _Branding;
        public IBrandingService Branding => _Branding ?? (_Branding = Container.Resolve<IBrandingService>());

        private ICacheService _Cache;
        /// <summary>
        /// Cache holds state read by other services. AccessListService takes
        /// Cache.AccessControlList in its constructor, and PushNotificationService reads and writes
        /// the push and auth tokens here. Resolving either of those also resolves Cache.
        /// </summary>
        public ICacheService Cache => _Cache ?? (_Cache = Container.Resolve<ICacheService>());

        private ICameraService _Camera;
        public ICameraService Camera => _Camera ?? (_Camera = Container.Resolve<ICameraService>());

        private ICrashReportingService _Crash;
        /// <summary>
        /// Crash is also read from the constructor's catch block, so it can be the first service
        /// resolved if registration fails.
        /// </summary>
        public ICrashReportingService Crash => _Crash ?? (_Crash = Container.Resolve<ICrashReportingService>());

        private IDebugConsoleService _Debug;
        public IDebugConsoleService Debug => _Debug ?? (_Debug = Container.Resolve<IDebugConsoleService>());

        private IDeviceInfoService _DeviceInfo;
        public IDeviceInfoService DeviceInfo => _DeviceInfo ?? (_DeviceInfo = Container.Resolve<IDeviceInfoService>());

        private IDriversLicenseService _DriversLicense;
        public IDriversLicenseService DriversLicense => _DriversLicense ?? (_DriversLicense = Container.Resolve<IDriversLicenseService>());

        private IEnvironmentService _Environment;
        public IEnvironmentService Environment => _Environment ?? (_Environment = Container.Resolve<IEnvironmentService>());

        private IGlobalService _Global;
        public IGlobalService Global => _Global ?? (_Global = Container.Resolve<IGlobalService>());

        private IGpsService _Gps;
        public IGpsService Gps => _Gps ?? (_Gps = Container.Resolve<IGpsService>());

        private IImageCacheService _ImageCacheService;
        /// <summary>
        /// The property name ImageCache differs from its backing field _ImageCacheService; code
        /// that touches the field directly must use the field's name.
        /// </summary>
        public IImageCacheService ImageCache => _ImageCacheService ?? (_ImageCacheService = Container.Resolve<IImageCacheService>());

        private IImageService _Image;
        public IImageService Image => _Image ?? (_Image = Container.Resolve<IImageService>());
        
        private IPasswordManagementService _PasswordManagement;
        public IPasswordManagementService PasswordManagement => _PasswordManagement ?? (_PasswordManagement = Container.Resolve<IPasswordManagementService>());
        
        private ILogCatService _LogCat;
        public ILogCatService LogCat => _LogCat ?? (_LogCat = Container.Resolve<ILogCatService>());

        private IMobileRestClientService _MobileRestClient;
        /// <summary>
        /// PushNotificationService sends its register and unregister requests through this client.
        /// </summary>
        public IMobileRestClientService MobileRestClient => _MobileRestClient ?? (_MobileRestClient = Container.Resolve<IMobileRestClientService>());

        private INavigationService _Navigation;
        public INavigationService Navigation => _Navigation ?? (_Navigation = Container.Resolve<INavigationService>());

        private INetworkService _Network;
        public INetworkService Network => _Network ?? (_Network = Container.Resolve<INetworkService>());

        private IPushNotificationService _PushNotifications;
        public IPushNotificationService PushNotifications => _PushNotifications ?? (_PushNotifications = Container.Resolve<IPushNotificationService>());

        private IResourceService _Resource;
        public IResourceService Resource => _Resource ?? (_Resource = Container.Resolve<IResourceService>());

        private ISettingsService _Settings;
        public ISettingsService Settings => _Settings ?? (_Settings = Container.Resolve<ISettingsService>());

        private IStatusService _Status;
        public IStatusService Status => _Status ?? (_Status = Container.Resolve<IStatusService>());

        private IToastService _Toast;
        public IToastService Toast => _Toast ?? (_Toast = Container.Resolve<IToastService>());

        private IWebViewStackService _WebViewStack;
        /// <summary>
        /// Resolves to the class WebViewStack, which lacks the Service suffix the other
        /// implementations use (see its registration below).
        /// </summary>
        public IWebViewStackService WebViewStack => _WebViewStack ?? (_WebViewStack = Container.Resolve<IWebViewStackService>());

        private IPhysicalInventoryService _PhysicalInventory;
        public IPhysicalInventoryService PhysicalInventory => _PhysicalInventory ?? (_PhysicalInventory = Container.Resolve<IPhysicalInventoryService>());

        private ITransferStoreToStoreService _TransferStoreToStore;
        public ITransferStoreToStoreService TransferStoreToStore => _TransferStoreToStore ?? (_TransferStoreToStore = Container.Resolve<ITransferStoreToStoreService>());

        private IScanForImportService _ScanForImport;
        public IScanForImportService ScanForImport => _ScanForImport ?? (_ScanForImport = Container.Resolve<IScanForImportService>());

        private IReceiveStoreTransferService _ReceiveStoreTransfer;
        public IReceiveStoreTransferService ReceiveStoreTransfer => _ReceiveStoreTransfer ?? (_ReceiveStoreTransfer = Container.Resolve<IReceiveStoreTransferService>());

        private IPointOfSaleService _PointOfSale;
        public IPointOfSaleService PointOfSale => _PointOfSale ?? (_PointOfSale = Container.Resolve<IPointOfSaleService>());

        private ITransferInventoryOutService _TransferInventoryOut;
        public ITransferInventoryOutService TransferInventoryOut => _TransferInventoryOut ?? (_TransferInventoryOut = Container.Resolve<ITransferInventoryOutService>());

        private IDashboardService _Dashboard;
        public IDashboardService Dashboard => _Dashboard ?? (_Dashboard = Container.Resolve<IDashboardService>());

        private IContractFulfillmentService _ContractFulfillment;
        public IContractFulfillmentService ContractFulfillment => _ContractFulfillment ?? (_ContractFulfillment = Container.Resolve<IContractFulfillmentService>());

        private IEmailService _Email;
        public IEmailService Email => _Email ?? (_Email = Container.Resolve<IEmailService>());

        private IEditInventoryService _EditInventory;
        public IEditInventoryService EditInventory => _EditInventory ?? (_EditInventory = Container.Resolve<IEditInventoryService>());

        private IAddCustomerService _AddCustomer;
        public IAddCustomerService AddCustomer => _AddCustomer ?? (_AddCustomer = Container.Resolve<IAddCustomerService>());

        private ISearchInventoryService _SearchInventory;
        public ISearchInventoryService SearchInventory => _SearchInventory ?? (_SearchInventory = Container.Resolve<ISearchInventoryService>());

        private IServiceCheckInService _ServiceCheckIn;
        public IServiceCheckInService ServiceCheckIn => _ServiceCheckIn ?? (_ServiceCheckIn = Container.Resolve<IServiceCheckInService>());

        private ITransferRequestService _TransferRequest;
        public ITransferRequestService TransferRequest => _TransferRequest ?? (_TransferRequest = Container.Resolve<ITransferRequestService>());

        private IViewTransferRequestService _ViewTransferRequest;
        public IViewTransferRequestService ViewTransferRequest => _ViewTransferRequest ?? (_ViewTransferRequest = Container.Resolve<IViewTransferRequestService>());

        private IWhiteLabelService _WhiteLabel;
        public IWhiteLabelService WhiteLabel => _WhiteLabel ?? (_WhiteLabel = Container.Resolve<IWhiteLabelService>());

        private IRentInstrumentService _RentInstrument;
        public IRentInstrumentService RentInstrument => _RentInstrument ?? (_RentInstrument = Container.Resolve<IRentInstrumentService>());

        private IServiceTimerService _ServiceTimer;
        public IServiceTimerService ServiceTimer => _ServiceTimer ?? (_ServiceTimer = Container.Resolve<IServiceTimerService>());

        private IPrintService _Print;
        public IPrintService Print => _Print ?? (_Print = Container.Resolve<IPrintService>());

        private IDeliveryTicketService _DeliveryTicket;
        public IDeliveryTicketService DeliveryTicket => _DeliveryTicket ?? (_DeliveryTicket = Container.Resolve<IDeliveryTicketService>());

        private IContractReturnService _ContractReturn;
        public IContractReturnService ContractReturn => _ContractReturn ?? (_ContractReturn = Container.Resolve<IContractReturnService>());

        private ILoanerService _Loaner;
        public ILoanerService Loaner => _Loaner ?? (_Loaner = Container.Resolve<ILoanerService>());

        private IContactManagementService _ContactManagement;
        public IContactManagementService ContactManagement => _ContactManagement ?? (_ContactManagement = Container.Resolve<IContactManagementService>());

        private IPickOrderService _PickOrder;
        /// <summary>
        /// Every service follows the same three-part shape: a field, a lazy property, and a
        /// Register call in the constructor. A property added without its Register call cannot be
        /// resolved on first read.
        /// </summary>
        public IPickOrderService PickOrder => _PickOrder ?? (_PickOrder = Container.Resolve<IPickOrderService>());


        /// <summary>
        /// Register only records interface-to-class mappings. Each constructor runs later, when a
        /// property or another service first resolves the interface, so the order of these calls
        /// does not decide the order in which services are built.
        /// </summary>
        public AppServices()
        {
            // All registrations share one try block. An exception from any Register call skips
            // every registration listed after it, and the properties for those interfaces then
            // cannot be resolved.
            try
            {
                // AccessListService fills its list from Services.Cache in either of its
                // constructors, so ICacheService must be resolvable whenever AccessListService is
                // first built.
                Container.Register<IAccessListService, AccessListService>().AsSingleton();
                Container.Register<IBarCodeScannerService, BarCodeScannerService>().AsSingleton();
                Container.Register<IBrandingService, BrandingService>().AsSingleton();
                // Registering CacheService as a singleton is what lets the access-list and
                // push-notification services read and write one shared cache.
                Container.Register<ICacheService, CacheService>().AsSingleton();
                Container.Register<ICameraService, CameraService>().AsSingleton();
                Container.Register<ICrashReportingService, CrashReportingService>().AsSingleton();
                Container.Register<IDebugConsoleService, DebugConsoleService>().AsSingleton();
                Container.Register<IDeviceInfoService, DeviceInfoService>().AsSingleton();
                Container.Register<IDriversLicenseService, DriversLicenseService>().AsSingleton();
                Container.Register<IEnvironmentService, EnvironmentService>().AsSingleton();
                Container.Register<IGlobalService, GlobalService>().AsSingleton();
                Container.Register<IGpsService, GpsService>().AsSingleton();
                Container.Register<IImageCacheService, ImageCacheService>().AsSingleton();
                Container.Register<IImageService, ImageService>().AsSingleton();
                Container.Register<IPasswordManagementService, PasswordManagementService>().AsSingleton();
                Container.Register<ILogCatService, LogCatService>().AsSingleton();
                Container.Register<IMobileRestClientService, MobileRestClientService>().AsSingleton();
                Container.Register<INetworkService, NetworkService>().AsSingleton();
                Container.Register<INavigationService, NavigationService>().AsSingleton();
                Container.Register<IPushNotificationService, PushNotificationService>().AsSingleton();
                Container.Register<IResourceService, ResourceService>().AsSingleton();
                Container.Register<ISettingsService, SettingsService>().AsSingleton();
                Container.Register<IStatusService, StatusService>().AsSingleton();
                Container.Register<IToastService, ToastService>().AsSingleton();
                // The implementation class here is WebViewStack, not a WebViewStackService class.
                Container.Register<IWebViewStackService, WebViewStack>().AsSingleton();
                Container.Register<IPhysicalInventoryService, PhysicalInventoryService>().AsSingleton();
                Container.Register<ITransferStoreToStoreService, TransferStoreToStoreService>().AsSingleton();
                Container.Register<IScanForImportService, ScanForImportService>().AsSingleton();
                Container.Register<IReceiveStoreTransferService, ReceiveStoreTransferService>().AsSingleton();
                Container.Register<IPointOfSaleService, PointOfSaleService>().AsSingleton();
                Container.Register<ITransferInventoryOutService, TransferInventoryOutService>().AsSingleton();
                Container.Register<IDashboardService, DashboardService>().AsSingleton();
                Container.Register<IContractFulfillmentService, ContractFulfillmentService>().AsSingleton();
                Container.Register<IEmailService, EmailService>().AsSingleton();
                Container.Register<IEditInventoryService, EditInventoryService>().AsSingleton();
                Container.Register<IAddCustomerService, AddCustomerService>().AsSingleton();
                Container.Register<ISearchInventoryService, SearchInventoryService>().AsSingleton();
                Container.Register<IServiceCheckInService, ServiceCheckInService>().AsSingleton();
                Container.Register<ITransferRequestService, TransferRequestService>().AsSingleton();
                Container.Register<IViewTransferRequestService, ViewTransferRequestService>().AsSingleton();
                Container.Register<IWhiteLabelService, WhiteLabelService>().AsSingleton();
                Container.Register<IRentInstrumentService, RentInstrumentService>().AsSingleton();
                Container.Register<IServiceTimerService, ServiceTimerService>().AsSingleton();
                Container.Register<IPrintService, PrintService>().AsSingleton();
                Container.Register<IDeliveryTicketService, DeliveryTicketService>().AsSingleton();
                Container.Register<IContractReturnService, ContractReturnService>().AsSingleton();
                Container.Register<ILoanerService, LoanerService>().AsSingleton();
                Container.Register<IContactManagementService, ContactManagementService>().AsSingleton();
                Container.Register<IPickOrderService, PickOrderService>().AsSingleton();
            }
            catch (System.Exception ex)
            {
                // The popup receives ex.ToString(), so it shows the exception type, message and
                // stack trace, not only the message.
                ExceptionPopup.ShowPopup(ex.ToString());
                // Reading Crash here resolves ICrashReportingService on demand. The ?. skips the
                // push only when that property is null, and Push receives the namespace and class
                // name as its first two arguments.
                Crash?.Push("ZendaDex.Core.Services", "AppServices", ex);
            }
        }
    }
}
