/*
 * Declares the contract for a client with one asynchronous call per remote operation, each pairing
 * a request model with a response model. Every operation takes an optional request and an optional
 * callback, both defaulting to null. It returns a Task whose result type is also the callback's
 * second argument type, so a caller can await the result or receive it in the callback together
 * with a RestQueueRequest. The two ResetLogin overloads are the only members that do not return a
 * Task. The interface holds no state of its own, so any login or queue state lives in the
 * implementing class.
 */
using System;
using System.Threading.Tasks;
using ZendaDex.Core.AIMSiRestClient;
using RequestModels = ZendaDex.Core.AIMSiRestClient.RestRequestModels;
using ResponseModels = ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Every member is abstract, with no default bodies, so adding a member here obliges every
    /// implementing class and any test double to implement it before the project compiles again.
    /// </summary>
    public interface IMobileRestClientService
    {
        /// <summary>
        /// Takes nothing and returns nothing, so the caller gets no result to check; whatever it
        /// changes is held inside the implementing class.
        /// </summary>
        void ResetLogin();
        /// <summary>
        /// Overload that also passes a replacement key string; the interface puts no rule on its
        /// value, so handling null or empty strings is left entirely to the implementation.
        /// </summary>
        void ResetLogin(string newApiKey);
        /// <summary>
        /// As with every operation here, a bare call such as SignOn() passes null for both the
        /// request and the callback. The compiler copies optional-parameter defaults into each call
        /// site. Changing a default here therefore reaches callers only once they are recompiled.
        /// Calls made through this interface use these defaults even if the implementing class
        /// declares different ones.
        /// </summary>
        Task<ResponseModels.SignOn> SignOn(
            RequestModels.SignOn request = null,
            Action<RestQueueRequest, ResponseModels.SignOn> callBack = null);

        /// <summary>
        /// The interface does not enforce any order between SignOn and LogOut; any rule that one
        /// must come before the other belongs to the implementation.
        /// </summary>
        Task<ResponseModels.LogOut> LogOut(
            RequestModels.LogOut request = null,
            Action<RestQueueRequest, ResponseModels.LogOut> callBack = null);

        /// <summary>
        /// The callback is an Action with no return value, so it cannot hand anything back to the
        /// client; its only effects are the ones the handler itself performs.
        /// </summary>
        Task<ResponseModels.AccessList> AccessList(
            RequestModels.AccessList request = null,
            Action<RestQueueRequest, ResponseModels.AccessList> callBack = null);

        Task<ResponseModels.AddCustomer> AddCustomer(
            RequestModels.AddCustomer request = null,
            Action<RestQueueRequest, ResponseModels.AddCustomer> callBack = null);

        /// <summary>
        /// The response type carries a Response suffix while the request type does not. Branding,
        /// CategoryListing, MobileLayout, LocatorListing, Employees, Manufacturers and Info all
        /// follow this pattern, so their response type is not simply the method name.
        /// </summary>
        Task<ResponseModels.BrandingResponse> Branding(
            RequestModels.Branding request = null,
            Action<RestQueueRequest, ResponseModels.BrandingResponse> callBack = null);

        /// <summary>
        /// Each C2B-prefixed call from here through C2BSetContractSerial uses request and response
        /// types named exactly like the method. C2BAccessoryListing and C2BToggleContractLock
        /// further down follow the same naming.
        /// </summary>
        Task<ResponseModels.C2BGetDistrictInfo> C2BGetDistrictInfo(
            RequestModels.C2BGetDistrictInfo request = null,
            Action<RestQueueRequest, ResponseModels.C2BGetDistrictInfo> callBack = null);

        Task<ResponseModels.C2BGetInstrumentDetail> C2BGetInstrumentDetail(
            RequestModels.C2BGetInstrumentDetail request = null,
            Action<RestQueueRequest, ResponseModels.C2BGetInstrumentDetail> callBack = null);

        Task<ResponseModels.C2BGetInstrumentInfo> C2BGetInstrumentInfo(
            RequestModels.C2BGetInstrumentInfo request = null,
            Action<RestQueueRequest, ResponseModels.C2BGetInstrumentInfo> callBack = null);

        Task<ResponseModels.C2BGetPlanInfo> C2BGetPlanInfo(
            RequestModels.C2BGetPlanInfo request = null,
            Action<RestQueueRequest, ResponseModels.C2BGetPlanInfo> callBack = null);

        Task<ResponseModels.C2BGetSchoolInfo> C2BGetSchoolInfo(
            RequestModels.C2BGetSchoolInfo request = null,
            Action<RestQueueRequest, ResponseModels.C2BGetSchoolInfo> callBack = null);

        Task<ResponseModels.C2BGetTeacherInfo> C2BGetTeacherInfo(
            RequestModels.C2BGetTeacherInfo request = null,
            Action<RestQueueRequest, ResponseModels.C2BGetTeacherInfo> callBack = null);

        /// <summary>
        /// The return type sits on its own line, but the shape is unchanged: an optional request,
        /// an optional callback and a Task of the same response type.
        /// </summary>
        Task<ResponseModels.C2BGetUnfinishedContracts>
            C2BGetUnfinishedContracts(RequestModels.C2BGetUnfinishedContracts request = null,
                Action<RestQueueRequest, ResponseModels.C2BGetUnfinishedContracts> callBack = null);

        Task<ResponseModels.C2BPostContract> C2BPostContract(
            RequestModels.C2BPostContract request = null,
            Action<RestQueueRequest, ResponseModels.C2BPostContract> callBack = null);

        Task<ResponseModels.C2BPostRental> C2BPostRental(
            RequestModels.C2BPostRental request = null,
            Action<RestQueueRequest, ResponseModels.C2BPostRental> callBack = null);

        Task<ResponseModels.C2BSetContractSerial> C2BSetContractSerial(
            RequestModels.C2BSetContractSerial request = null,
            Action<RestQueueRequest, ResponseModels.C2BSetContractSerial> callBack = null);

        /// <summary>
        /// Like most operations, the request and response types share the method's name, so the
        /// RequestModels or ResponseModels prefix is the only thing that tells the two apart in a
        /// signature.
        /// </summary>
        Task<ResponseModels.DeviceNotification> DeviceNotification(
            RequestModels.DeviceNotification request = null,
            Action<RestQueueRequest, ResponseModels.DeviceNotification> callBack = null);

        Task<ResponseModels.EditInventory> EditInventory(
            RequestModels.EditInventory request = null,
            Action<RestQueueRequest, ResponseModels.EditInventory> callBack = null);

        Task<ResponseModels.GetCustomerHistory> GetCustomerHistory(
            RequestModels.GetCustomerHistory request = null,
            Action<RestQueueRequest, ResponseModels.GetCustomerHistory> callBack = null);

        Task<ResponseModels.GetCustomerTokens> GetCustomerTokens(
            RequestModels.GetCustomerTokens request = null,
            Action<RestQueueRequest, ResponseModels.GetCustomerTokens> callBack = null);

        Task<ResponseModels.GetImage> GetImage(
            RequestModels.GetImage request = null,
            Action<RestQueueRequest, ResponseModels.GetImage> callBack = null);


        Task<ResponseModels.GetInstructorSchedule> GetInstructorSchedule(
            RequestModels.GetInstructorSchedule request = null,
            Action<RestQueueRequest, ResponseModels.GetInstructorSchedule> callBack = null);

        /// <summary>
        /// From here on the parameter list opens on its own line; only the layout changes, not the
        /// signature shape.
        /// </summary>
        Task<ResponseModels.GetLocations> GetLocations
        (
            RequestModels.GetLocations request = null,
            Action<RestQueueRequest, ResponseModels.GetLocations> callBack = null);

        Task<ResponseModels.GetPayPage> GetPayPage
        (
            RequestModels.GetPayPage request = null,
            Action<RestQueueRequest, ResponseModels.GetPayPage> callBack = null);

        /// <summary>
        /// UpdateAch, like UpdateCC and UpdatePrice further down, has its own request and response
        /// types, so the interface shares no model among the update calls.
        /// </summary>
        Task<ResponseModels.UpdateAch> UpdateAch
        (
            RequestModels.UpdateAch request = null,
            Action<RestQueueRequest, ResponseModels.UpdateAch> callBack = null);

        Task<ResponseModels.GetResourceStrings> GetResourceStrings
        (
            RequestModels.GetResourceStrings request = null,
            Action<RestQueueRequest, ResponseModels.GetResourceStrings> callBack = null);

        /// <summary>
        /// The method and both model types use the same spelling, Calender; renaming any one of
        /// them alone would break this declaration or its callers.
        /// </summary>
        Task<ResponseModels.GetSchedulingCalender> GetSchedulingCalender
        (
            RequestModels.GetSchedulingCalender request = null,
            Action<RestQueueRequest, ResponseModels.GetSchedulingCalender> callBack = null);

        /// <summary>
        /// Each GetScheduling call takes its own request type, so nothing in the interface links
        /// the result of one call to the request of the next.
        /// </summary>
        Task<ResponseModels.GetSchedulingClassInfo> GetSchedulingClassInfo
        (
            RequestModels.GetSchedulingClassInfo request = null,
            Action<RestQueueRequest, ResponseModels.GetSchedulingClassInfo> callBack = null);

        Task<ResponseModels.GetSchedulingGroupings> GetSchedulingGroupings
        (
            RequestModels.GetSchedulingGroupings request = null,
            Action<RestQueueRequest, ResponseModels.GetSchedulingGroupings> callBack = null);

        Task<ResponseModels.GetSchedulingInstructors> GetSchedulingInstructors
        (
            RequestModels.GetSchedulingInstructors request = null,
            Action<RestQueueRequest, ResponseModels.GetSchedulingInstructors> callBack = null);

        Task<ResponseModels.GetSchedulingLocations> GetSchedulingLocations
        (
            RequestModels.GetSchedulingLocations request = null,
            Action<RestQueueRequest, ResponseModels.GetSchedulingLocations> callBack = null);

        Task<ResponseModels.GetSchedulingTypes> GetSchedulingTypes
        (
            RequestModels.GetSchedulingTypes request = null,
            Action<RestQueueRequest, ResponseModels.GetSchedulingTypes> callBack = null);

        /// <summary>
        /// GetServiceEstimates and PostServiceEstimates use separate request and response types, so
        /// a result from one cannot be passed straight into the other without mapping.
        /// </summary>
        Task<ResponseModels.GetServiceEstimates> GetServiceEstimates
        (
            RequestModels.GetServiceEstimates request = null,
            Action<RestQueueRequest, ResponseModels.GetServiceEstimates> callBack = null);

        Task<ResponseModels.GetTaxAuthorities> GetTaxAuthorities
        (
            RequestModels.GetTaxAuthorities request = null,
            Action<RestQueueRequest, ResponseModels.GetTaxAuthorities> callBack = null);


        Task<ResponseModels.InventoryDetail> InventoryDetail
        (
            RequestModels.InventoryDetail request = null,
            Action<RestQueueRequest, ResponseModels.InventoryDetail> callBack = null);

        Task<ResponseModels.InventoryHistory> InventoryHistory
        (
            RequestModels.InventoryHistory request = null,
            Action<RestQueueRequest, ResponseModels.InventoryHistory> callBack = null);

        Task<ResponseModels.MobileRegistration> MobileRegistration
        (
            RequestModels.MobileRegistration request = null,
            Action<RestQueueRequest, ResponseModels.MobileRegistration> callBack = null);

        /// <summary>
        /// Unlike its neighbours, both model types carry explicit suffixes, so the request is
        /// RequestModels.PasswordRequest rather than RequestModels.Password.
        /// </summary>
        Task<ResponseModels.PasswordResponse> Password
        (
            RequestModels.PasswordRequest request = null,
            Action<RestQueueRequest, ResponseModels.PasswordResponse> callBack = null);

        /// <summary>
        /// PostSchedulingGroup and PostSchedulingPrivate each take a distinct request type, so one
        /// cannot be substituted for the other.
        /// </summary>
        Task<ResponseModels.PostSchedulingGroup> PostSchedulingGroup
        (
            RequestModels.PostSchedulingGroup request = null,
            Action<RestQueueRequest, ResponseModels.PostSchedulingGroup> callBack = null);

        Task<ResponseModels.PostSchedulingPrivate> PostSchedulingPrivate
        (
            RequestModels.PostSchedulingPrivate request = null,
            Action<RestQueueRequest, ResponseModels.PostSchedulingPrivate> callBack = null);

        Task<ResponseModels.PostServiceEstimates> PostServiceEstimates
        (
            RequestModels.PostServiceEstimates request = null,
            Action<RestQueueRequest, ResponseModels.PostServiceEstimates> callBack = null);

        Task<ResponseModels.PostServiceTicket> PostServiceTicket
        (
            RequestModels.PostServiceTicket request = null,
            Action<RestQueueRequest, ResponseModels.PostServiceTicket> callBack = null);

        Task<ResponseModels.PrintCardReceipt> PrintCardReceipt
        (
            RequestModels.PrintCardReceipt request = null,
            Action<RestQueueRequest, ResponseModels.PrintCardReceipt> callBack = null);

        Task<ResponseModels.PrintReceipt> PrintReceipt
        (
            RequestModels.PrintReceipt request = null,
            Action<RestQueueRequest, ResponseModels.PrintReceipt> callBack = null);

        /// <summary>
        /// SearchCustomer further down has exactly the same parameter and result types as this
        /// method. The two differ only in name, and nothing in the interface says whether
        /// implementations treat them alike.
        /// </summary>
        Task<ResponseModels.SearchCustomers> SearchCustomers
        (
            RequestModels.SearchCustomers request = null,
            Action<RestQueueRequest, ResponseModels.SearchCustomers> callBack = null);

        Task<ResponseModels.SearchInventory> SearchInventory
        (
            RequestModels.SearchInventory request = null,
            Action<RestQueueRequest, ResponseModels.SearchInventory> callBack = null);

        /// <summary>
        /// Same request and response types as SearchCustomers above; a caller switching between the
        /// two needs no other change at the call site.
        /// </summary>
        Task<ResponseModels.SearchCustomers> SearchCustomer
        (
            RequestModels.SearchCustomers request = null,
            Action<RestQueueRequest, ResponseModels.SearchCustomers> callBack = null);

        Task<ResponseModels.InventoryLookup> InventoryLookup
        (
            RequestModels.InventoryLookup request = null,
            Action<RestQueueRequest, ResponseModels.InventoryLookup> callBack = null);

        Task<ResponseModels.PhysicalSpotCheck> PhysicalSpotCheck
        (
            RequestModels.PhysicalSpotCheck request = null,
            Action<RestQueueRequest, ResponseModels.PhysicalSpotCheck> callBack = null);

        /// <summary>
        /// The store-to-store calls from here through ReceiveStoreToStoreTransfer each declare
        /// their own request and response types, so none of them reuses another's models.
        /// </summary>
        Task<ResponseModels.StoreToStoreTransfer> StoreToStoreTransfer
        (
            RequestModels.StoreToStoreTransfer request = null,
            Action<RestQueueRequest, ResponseModels.StoreToStoreTransfer> callBack = null);

        Task<ResponseModels.OpenStoreToStoreTransfers> OpenStoreToStoreTransfers
        (
            RequestModels.OpenStoreToStoreTransfers request = null,
            Action<RestQueueRequest, ResponseModels.OpenStoreToStoreTransfers> callBack = null);

        Task<ResponseModels.TransferDetails> TransferDetails
        (
            RequestModels.TransferDetails request = null,
            Action<RestQueueRequest, ResponseModels.TransferDetails> callBack = null);

        Task<ResponseModels.ScanForImport> ScanForImport
        (
            RequestModels.ScanForImport request = null,
            Action<RestQueueRequest, ResponseModels.ScanForImport> callBack = null);

        Task<ResponseModels.ReceiveStoreToStoreTransfer> ReceiveStoreToStoreTransfer
        (
            RequestModels.ReceiveStoreToStoreTransfer request = null,
            Action<RestQueueRequest, ResponseModels.ReceiveStoreToStoreTransfer> callBack = null);

        /// <summary>
        /// GetPOSTotals and SubmitPOSTransaction use separate model types, so any value carried
        /// from one to the other must be copied across by the caller.
        /// </summary>
        Task<ResponseModels.GetPOSTotals> GetPOSTotals
        (
            RequestModels.GetPOSTotals request = null,
            Action<RestQueueRequest, ResponseModels.GetPOSTotals> callBack = null);

        Task<ResponseModels.SubmitPOSTransaction> SubmitPOSTransaction
        (
            RequestModels.SubmitPOSTransaction request = null,
            Action<RestQueueRequest, ResponseModels.SubmitPOSTransaction> callBack = null);

        Task<ResponseModels.SearchVendors> SearchVendors
        (
            RequestModels.SearchVendors request = null,
            Action<RestQueueRequest, ResponseModels.SearchVendors> callBack = null);

        Task<ResponseModels.TransferReasons> TransferReasons
        (
            RequestModels.TransferReasons request = null,
            Action<RestQueueRequest, ResponseModels.TransferReasons> callBack = null);

        Task<ResponseModels.TransferInventoryOut> TransferInventoryOut
        (
            RequestModels.TransferInventoryOut request = null,
            Action<RestQueueRequest, ResponseModels.TransferInventoryOut> callBack = null);

        Task<ResponseModels.UpdateCC> UpdateCC
        (
            RequestModels.UpdateCC request = null,
            Action<RestQueueRequest, ResponseModels.UpdateCC> callBack = null);

        Task<ResponseModels.UpdatePrice> UpdatePrice
        (
            RequestModels.UpdatePrice request = null,
            Action<RestQueueRequest, ResponseModels.UpdatePrice> callBack = null);

        /// <summary>
        /// Follows the same shape as every other call; a bare GetApiVersion() passes null for both
        /// parameters.
        /// </summary>
        Task<ResponseModels.GetApiVersion> GetApiVersion
        (
            RequestModels.GetApiVersion request = null,
            Action<RestQueueRequest, ResponseModels.GetApiVersion> callBack = null);

        /// <summary>
        /// GetInventoryImage and PostInventoryImage share RequestModels.InventoryImage and
        /// ResponseModels.InventoryImage, so the method chosen, not the model type, is what
        /// distinguishes the two calls.
        /// </summary>
        Task<ResponseModels.InventoryImage> GetInventoryImage
        (
            RequestModels.InventoryImage request = null,
            Action<RestQueueRequest, ResponseModels.InventoryImage> callBack = null);

        /// <summary>
        /// Because the request type matches GetInventoryImage's, the compiler cannot catch a call
        /// made to the wrong one of the pair.
        /// </summary>
        Task<ResponseModels.InventoryImage> PostInventoryImage
        (
            RequestModels.InventoryImage request = null, 
            Action<RestQueueRequest, ResponseModels.InventoryImage> callBack = null);

        Task<ResponseModels.SearchContactManagement> SearchContactManagement
        (
            RequestModels.SearchContactManagement request = null,
            Action<RestQueueRequest, ResponseModels.SearchContactManagement> callBack = null);

        Task<ResponseModels.DashboardReport> DashboardReport
        (
            RequestModels.DashboardReport request = null,
            Action<RestQueueRequest, ResponseModels.DashboardReport> callBack = null);

        Task<ResponseModels.DashboardReportTypes> DashboardReportTypes
        (
            RequestModels.DashboardReportTypes request = null,
            Action<RestQueueRequest, ResponseModels.DashboardReportTypes> callBack = null);

        Task<ResponseModels.ListCustomerPOs> ListCustomerPOs
        (
            RequestModels.ListCustomerPOs request = null,
            Action<RestQueueRequest, ResponseModels.ListCustomerPOs> callBack = null);

        Task<ResponseModels.CategoryListingResponse> CategoryListing
        (
            RequestModels.CategoryListing request = null,
            Action<RestQueueRequest, ResponseModels.CategoryListingResponse> callBack = null);

        Task<ResponseModels.ContractFullDetails> ContractFullDetails
        (
            RequestModels.ContractFullDetails request = null,
            Action<RestQueueRequest, ResponseModels.ContractFullDetails> callBack = null);

        /// <summary>
        /// Follows the C2B naming noted earlier: request and response types share the method name.
        /// </summary>
        Task<ResponseModels.C2BAccessoryListing> C2BAccessoryListing
        (
            RequestModels.C2BAccessoryListing request = null,
            Action<RestQueueRequest, ResponseModels.C2BAccessoryListing> callBack = null);

        Task<ResponseModels.Scanner> Scanner
        (
            RequestModels.Scanner request = null,
            Action<RestQueueRequest, ResponseModels.Scanner> callBack = null);

        Task<ResponseModels.GetLocalEndpoint> GetLocalEndpoint
        (
            RequestModels.GetLocalEndpoint request = null,
            Action<RestQueueRequest, ResponseModels.GetLocalEndpoint> callBack = null);

        Task<ResponseModels.MobileLayoutResponse> MobileLayout
        (
            RequestModels.MobileLayout request = null,
            Action<RestQueueRequest, ResponseModels.MobileLayoutResponse> callBack = null);

        Task<ResponseModels.LocatorListingResponse> LocatorListing
        (
            RequestModels.LocatorListing request = null,
            Action<RestQueueRequest, ResponseModels.LocatorListingResponse> callBack = null);

        Task<ResponseModels.DatabaseInfo> DatabaseInfo
        (
            RequestModels.DatabaseInfo request = null,
            Action<RestQueueRequest, ResponseModels.DatabaseInfo> callBack = null);

        /// <summary>
        /// DeliveryTickets and DeliveryTicketsPost take different request types but return the same
        /// ResponseModels.DeliveryTickets, so a single callback handler can serve both.
        /// </summary>
        Task<ResponseModels.DeliveryTickets> DeliveryTickets
        (
            RequestModels.DeliveryTickets request = null,
            Action<RestQueueRequest, ResponseModels.DeliveryTickets> callBack = null);

        Task<ResponseModels.DeliveryTickets> DeliveryTicketsPost
        (
            RequestModels.DeliveryTicketsPost request = null,
            Action<RestQueueRequest, ResponseModels.DeliveryTickets> callBack = null);

        Task<ResponseModels.EmployeesResponse> Employees
        (
            RequestModels.Employees request = null,
            Action<RestQueueRequest, ResponseModels.EmployeesResponse> callBack = null);

        Task<ResponseModels.ManufacturersResponse> Manufacturers
        (
            RequestModels.Manufacturers request = null,
            Action<RestQueueRequest, ResponseModels.ManufacturersResponse> callBack = null);

        Task<ResponseModels.InventoryAutoPrice> InventoryAutoPrice
        (
            RequestModels.InventoryAutoPrice request = null,
            Action<RestQueueRequest, ResponseModels.InventoryAutoPrice> callBack = null);

        /// <summary>
        /// The response type's name ends in Request even though it comes from the response
        /// namespace; only the alias prefix shows which model is which.
        /// </summary>
        Task<ResponseModels.CustomerInfoRequest> CustomerInfo
        (
            RequestModels.CustomerInfoRequest request = null,
            Action<RestQueueRequest, ResponseModels.CustomerInfoRequest> callBack = null);

        Task<ResponseModels.ContractPackingSlip> ContractPackingSlip
        (
            RequestModels.ContractPackingSlip request = null,
            Action<RestQueueRequest, ResponseModels.ContractPackingSlip> callBack = null);

        Task<ResponseModels.CancelTempContract> CancelTempContract
        (
            RequestModels.CancelTempContract request = null,
            Action<RestQueueRequest, ResponseModels.CancelTempContract> callBack = null);

        Task<ResponseModels.ContractStatusListing> ContractStatusListing
        (
            RequestModels.ContractStatusListing request = null,
            Action<RestQueueRequest, ResponseModels.ContractStatusListing> callBack = null);

        Task<ResponseModels.C2BToggleContractLock> C2BToggleContractLock
        (
            RequestModels.C2BToggleContractLock request = null,
            Action<RestQueueRequest, ResponseModels.C2BToggleContractLock> callBack = null);

        /// <summary>
        /// The method name differs from its model types; the request and response are both named
        /// LookupMobileEmail.
        /// </summary>
        Task<ResponseModels.LookupMobileEmail> LookupResponses
        (
            RequestModels.LookupMobileEmail request = null,
            Action<RestQueueRequest, ResponseModels.LookupMobileEmail> callBack = null);

        /// <summary>
        /// ServiceStatus and ServiceStatusGet take different request types but share
        /// ResponseModels.ServiceStatus as their result.
        /// </summary>
        Task<ResponseModels.ServiceStatus> ServiceStatus
        (
            RequestModels.ServiceStatus request = null,
            Action<RestQueueRequest, ResponseModels.ServiceStatus> callBack = null);

        Task<ResponseModels.ServiceStatus> ServiceStatusGet
        (
            RequestModels.ServiceStatusGet request = null,
            Action<RestQueueRequest, ResponseModels.ServiceStatus> callBack = null);

        Task<ResponseModels.ServiceTicketFullDetails> ServiceTicketFullDetails
        (
            RequestModels.ServiceTicketFullDetails request = null,
            Action<RestQueueRequest, ResponseModels.ServiceTicketFullDetails> callBack = null);

        Task<ResponseModels.ServiceTimer> ServiceTimer
        (
            RequestModels.ServiceTimer request = null,
            Action<RestQueueRequest, ResponseModels.ServiceTimer> callBack = null);

        /// <summary>
        /// Signature matches the others; the trailing space after the first parameter's comma has
        /// no effect on compilation.
        /// </summary>
        Task<ResponseModels.FileAttachment> FileAttachment
        (
            RequestModels.FileAttachment request = null, 
            Action<RestQueueRequest, ResponseModels.FileAttachment> callBack = null);

        Task<ResponseModels.GetWorkstations> GetWorkstations
        (
            RequestModels.GetWorkstations request = null,
            Action<RestQueueRequest, ResponseModels.GetWorkstations> callBack = null);

        Task<ResponseModels.GetSchoolList> GetSchoolList
        (
            RequestModels.GetSchoolList request = null,
            Action<RestQueueRequest, ResponseModels.GetSchoolList> callBack = null);

        Task<ResponseModels.AddSignature> AddSignature
        (
            RequestModels.AddSignature request = null,
            Action<RestQueueRequest, ResponseModels.AddSignature> callBack = null);

        Task<ResponseModels.Reporting> Reporting
        (
            RequestModels.Reporting request = null,
            Action<RestQueueRequest, ResponseModels.Reporting> callBack = null);

        Task<ResponseModels.ReportingOptions> ReportingOptions
        (
            RequestModels.ReportingOptions request = null,
            Action<RestQueueRequest, ResponseModels.ReportingOptions> callBack = null);

        Task<ResponseModels.GetSchoolDistrictList> GetSchoolDistrictList
        (
            RequestModels.GetSchoolDistrictList request = null,
            Action<RestQueueRequest, ResponseModels.GetSchoolDistrictList> callBack = null);

        /// <summary>
        /// The ContractScheduledReturnOptions call and the Get, Post and Put
        /// ContractScheduledReturns calls each have distinct request and response types, none
        /// shared among the four.
        /// </summary>
        Task<ResponseModels.ContractScheduledReturnOptions> ContractScheduledReturnOptions
        (
            RequestModels.ContractScheduledReturnOptions request = null,
            Action<RestQueueRequest, ResponseModels.ContractScheduledReturnOptions> callBack = null);

        Task<ResponseModels.GetContractScheduledReturns> GetContractScheduledReturns
        (
            RequestModels.GetContractScheduledReturns request = null,
            Action<RestQueueRequest, ResponseModels.GetContractScheduledReturns> callBack = null);

        Task<ResponseModels.PostContractScheduledReturns> PostContractScheduledReturns
        (
            RequestModels.PostContractScheduledReturns request = null,
            Action<RestQueueRequest, ResponseModels.PostContractScheduledReturns> callBack = null);

        Task<ResponseModels.PutContractScheduledReturns> PutContractScheduledReturns
        (
            RequestModels.PutContractScheduledReturns request = null,
            Action<RestQueueRequest, ResponseModels.PutContractScheduledReturns> callBack = null);

        Task<ResponseModels.InfoResponse> Info
        (
            RequestModels.Info request = null, 
            Action<RestQueueRequest, ResponseModels.InfoResponse> callBack = null);

        Task<ResponseModels.MatchCustomer> MatchCustomer
        (
            RequestModels.MatchCustomer request = null, 
            Action<RestQueueRequest, ResponseModels.MatchCustomer> callBack = null);

        /// <summary>
        /// Unlike the DeliveryTickets pair, ReturnLoaners and ReturnLoanersPost each declare their
        /// own response type as well as their own request type.
        /// </summary>
        Task<ResponseModels.ReturnLoaners> ReturnLoaners
        (
            RequestModels.ReturnLoaners request = null, 
            Action<RestQueueRequest, ResponseModels.ReturnLoaners> callBack = null);

        Task<ResponseModels.ReturnLoanersPost> ReturnLoanersPost
        (
            RequestModels.ReturnLoanersPost request = null, 
            Action<RestQueueRequest, ResponseModels.ReturnLoanersPost> callBack = null);

        /// <summary>
        /// GetCustomerOrderFulfillment and PostCustomerOrderFulfillment, like the other Get/Post
        /// pairs here apart from InventoryImage and DeliveryTickets, do not share a model type.
        /// </summary>
        Task<ResponseModels.GetCustomerOrderFulfillment> GetCustomerOrderFulfillment
        (
            RequestModels.GetCustomerOrderFulfillment request = null, 
            Action<RestQueueRequest, ResponseModels.GetCustomerOrderFulfillment> callBack = null);

        Task<ResponseModels.PostCustomerOrderFulfillment> PostCustomerOrderFulfillment
        (
            RequestModels.PostCustomerOrderFulfillment request = null,
            Action<RestQueueRequest, ResponseModels.PostCustomerOrderFulfillment> callBack = null);

        /// <summary>
        /// TimeClock and TimeClockGet return different response types, so a handler written for one
        /// does not compile against the other.
        /// </summary>
        Task<ResponseModels.TimeClock> TimeClock
        (
            RequestModels.TimeClock request = null,
            Action<RestQueueRequest, ResponseModels.TimeClock> callBack = null);

        Task<ResponseModels.TimeClockGet> TimeClockGet
        (
            RequestModels.TimeClockGet request = null,
            Action<RestQueueRequest, ResponseModels.TimeClockGet> callBack = null);

        /// <summary>
        /// The contact calls from here through EditContactRecord each have their own request and
        /// response types; AddContactRecord and EditContactRecord share none.
        /// </summary>
        Task<ResponseModels.ContactActionGroups> ContactActionGroups
        (
            RequestModels.ContactActionGroups request = null,
            Action<RestQueueRequest, ResponseModels.ContactActionGroups> callBack = null);

        Task<ResponseModels.ContactActions> ContactActions
        (
            RequestModels.ContactActions request = null,
            Action<RestQueueRequest, ResponseModels.ContactActions> callBack = null);

        Task<ResponseModels.ContactTopics> ContactTopics
        (
            RequestModels.ContactTopics request = null,
            Action<RestQueueRequest, ResponseModels.ContactTopics> callBack = null);

        Task<ResponseModels.AddContactRecord> AddContactRecord
        (
            RequestModels.AddContactRecord request = null,
            Action<RestQueueRequest, ResponseModels.AddContactRecord> callBack = null);

        Task<ResponseModels.EditContactRecord> EditContactRecord
        (
            RequestModels.EditContactRecord request = null,
            Action<RestQueueRequest, ResponseModels.EditContactRecord> callBack = null);

        Task<ResponseModels.BarcodeLabels> BarcodeLabels
        (
            RequestModels.BarcodeLabels request = null,
            Action<RestQueueRequest, ResponseModels.BarcodeLabels> callBack = null);

        Task<ResponseModels.OnlineContractPOS> OnlineContractPOS
        (
            RequestModels.OnlineContractPOS request = null,
            Action<RestQueueRequest, ResponseModels.OnlineContractPOS> callBack = null);

        /// <summary>
        /// Follows the common shape: an optional request and an optional callback whose second
        /// argument has the task's result type.
        /// </summary>
        Task<ResponseModels.CommentCatalog> CommentCatalog
        (
            RequestModels.CommentCatalog request = null,
            Action<RestQueueRequest, ResponseModels.CommentCatalog> callBack = null);

        Task<ResponseModels.UpdateCustomer> UpdateCustomer
        (
            RequestModels.UpdateCustomer request = null,
            Action<RestQueueRequest, ResponseModels.UpdateCustomer> callBack = null);

        /// <summary>
        /// Like every callback in this interface, this one receives the RestQueueRequest as well as
        /// the typed response, so a handler has the queued request to hand alongside the result.
        /// </summary>
        Task<ResponseModels.SubmitErrorLog> SubmitErrorLog
        (
            RequestModels.SubmitErrorLog request = null,
            Action<RestQueueRequest, ResponseModels.SubmitErrorLog> callBack = null);
    }
}
