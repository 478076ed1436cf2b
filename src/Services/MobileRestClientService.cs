using Plugin.Media.Abstractions;
using System;
using System.Threading.Tasks;
using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Services
{
    using ZendaDex.Core.Extensions;

    using static ZendaDex.Core.AIMSiRestClient.MobileRestClient;

    public class MobileRestClientService : BaseService, IMobileRestClientService
    {
        private ZendaDex.Core.AIMSiRestClient.RestConfig config;
        private ZendaDex.Core.AIMSiRestClient.MobileRestClient client;

        public MobileRestClientService()
        {
            config = new ZendaDex.Core.AIMSiRestClient.RestConfig(IOC.Services.DeviceInfo.Id,
                                                                IOC.Services.Cache.ApiEndpoint);
            client = new ZendaDex.Core.AIMSiRestClient.MobileRestClient(config, Services.Network);
            client.Client.StartEngine();

            
        }
        public void ResetLogin() {
            client.Client.ResetLogin();
        }
        public void ResetLogin(string newApiKey) {
            client.Client.ResetLogin(newApiKey);
        }
        public async Task<R> QueueStateMachine<T, R>(ZendaDex.Core.AIMSiRestClient.EngineStatus engineStatus, T request, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, R> callBack = null, bool cache = false, Action<R> doneCallback = null)
        {
            request = request.GetObjectIfNull();
            await this.client.GetClient().QueueStateMachine(engineStatus, (responseRest) =>
            {
                R response = responseRest.RestResponse == null ? default(R) : ((RestSharp.IRestResponse<R>)responseRest.RestResponse).Data;
                callBack?.Invoke(responseRest, response);

                doneCallback?.Invoke(response);
            }, null, request, cache);
            return default;
        }

        public async Task<AccessList> AccessList(ZendaDex.Core.AIMSiRestClient.RestRequestModels.AccessList request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, AccessList> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.AccessList, AccessList>(ZendaDex.Core.AIMSiRestClient.EngineStatus.AccessList, request, callBack);

        }

        public async Task<AddCustomer> AddCustomer(ZendaDex.Core.AIMSiRestClient.RestRequestModels.AddCustomer request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, AddCustomer> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.AddCustomer, AddCustomer>(ZendaDex.Core.AIMSiRestClient.EngineStatus.AddCustomer, request, callBack);

        }

        public async Task<BrandingResponse> Branding(ZendaDex.Core.AIMSiRestClient.RestRequestModels.Branding request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, BrandingResponse> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.Branding, BrandingResponse>(ZendaDex.Core.AIMSiRestClient.EngineStatus.Branding, request, callBack);

        }

        public async Task<C2BGetDistrictInfo> C2BGetDistrictInfo(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetDistrictInfo request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BGetDistrictInfo> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetDistrictInfo, C2BGetDistrictInfo>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BGetDistrictInfo, request, callBack);

        }

        public async Task<C2BGetInstrumentDetail> C2BGetInstrumentDetail(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetInstrumentDetail request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BGetInstrumentDetail> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetInstrumentDetail, C2BGetInstrumentDetail>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BGetInstrumentDetail, request, callBack);

        }

        public async Task<C2BGetInstrumentInfo> C2BGetInstrumentInfo(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetInstrumentInfo request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BGetInstrumentInfo> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetInstrumentInfo, C2BGetInstrumentInfo>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BGetInstrumentInfo, request, callBack);

        }

        public async Task<C2BGetPlanInfo> C2BGetPlanInfo(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetPlanInfo request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BGetPlanInfo> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetPlanInfo, C2BGetPlanInfo>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BGetPlanInfo, request, callBack);

        }

        public async Task<C2BGetSchoolInfo> C2BGetSchoolInfo(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetSchoolInfo request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BGetSchoolInfo> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetSchoolInfo, C2BGetSchoolInfo>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BGetSchoolInfo, request, callBack);

        }

        public async Task<C2BGetTeacherInfo> C2BGetTeacherInfo(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetTeacherInfo request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BGetTeacherInfo> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetTeacherInfo, C2BGetTeacherInfo>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BGetTeacherInfo, request, callBack);

        }

        public async Task<C2BGetUnfinishedContracts> C2BGetUnfinishedContracts(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetUnfinishedContracts request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BGetUnfinishedContracts> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BGetUnfinishedContracts, C2BGetUnfinishedContracts>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BGetUnfinishedContracts, request, callBack);

        }

        public async Task<C2BPostContract> C2BPostContract(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BPostContract request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BPostContract> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BPostContract, C2BPostContract>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BPostContract, request, callBack);

        }

        public async Task<C2BPostRental> C2BPostRental(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BPostRental request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BPostRental> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BPostRental, C2BPostRental>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BPostRental, request, callBack);

        }

        public async Task<C2BSetContractSerial> C2BSetContractSerial(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BSetContractSerial request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BSetContractSerial> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BSetContractSerial, C2BSetContractSerial>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BSetContractSerial, request, callBack);

        }

        public async Task<DeviceNotification> DeviceNotification(ZendaDex.Core.AIMSiRestClient.RestRequestModels.DeviceNotification request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, DeviceNotification> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.DeviceNotification, DeviceNotification>(ZendaDex.Core.AIMSiRestClient.EngineStatus.DeviceNotification, request, callBack);

        }

        public async Task<EditInventory> EditInventory(ZendaDex.Core.AIMSiRestClient.RestRequestModels.EditInventory request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, EditInventory> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.EditInventory, EditInventory>(ZendaDex.Core.AIMSiRestClient.EngineStatus.EditInventory, request, callBack);

        }

        public async Task<GetCustomerHistory> GetCustomerHistory(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetCustomerHistory request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetCustomerHistory> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetCustomerHistory, GetCustomerHistory>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetCustomerHistory, request, callBack);

        }

        public async Task<GetCustomerTokens> GetCustomerTokens(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetCustomerTokens request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetCustomerTokens> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetCustomerTokens, GetCustomerTokens>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetCustomerTokens, request, callBack, false);

        }

        public async Task<GetImage> GetImage(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetImage request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetImage> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetImage, GetImage>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetImage, request, callBack, true);

        }

        public async Task<GetInstructorSchedule> GetInstructorSchedule(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetInstructorSchedule request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetInstructorSchedule> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetInstructorSchedule, GetInstructorSchedule>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetInstructorSchedule, request, callBack);

        }

        public async Task<GetLocations> GetLocations(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetLocations request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetLocations> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetLocations, GetLocations>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetLocations, request, callBack);

        }

        public async Task<GetApiVersion> GetApiVersion(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetApiVersion request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetApiVersion> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetApiVersion, GetApiVersion>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetApiVersion, request, callBack);

        }

        public async Task<GetLocalEndpoint> GetLocalEndpoint(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetLocalEndpoint request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetLocalEndpoint> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetLocalEndpoint, GetLocalEndpoint>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetLocalEndpoint, request, callBack);

        }

        public async Task<GetPayPage> GetPayPage(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetPayPage request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetPayPage> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetPayPage, GetPayPage>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetPayPage, request, callBack);

        }

        public async Task<UpdateAch> UpdateAch(ZendaDex.Core.AIMSiRestClient.RestRequestModels.UpdateAch request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, UpdateAch> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.UpdateAch, UpdateAch>(ZendaDex.Core.AIMSiRestClient.EngineStatus.UpdateAch, request, callBack);

        }

        public async Task<GetResourceStrings> GetResourceStrings(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetResourceStrings request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetResourceStrings> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetResourceStrings, GetResourceStrings>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetResourceStrings, request, callBack);

        }

        public async Task<GetSchedulingCalender> GetSchedulingCalender(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingCalender request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetSchedulingCalender> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingCalender, GetSchedulingCalender>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetSchedulingCalender, request, callBack);

        }

        public async Task<GetSchedulingClassInfo> GetSchedulingClassInfo(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingClassInfo request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetSchedulingClassInfo> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingClassInfo, GetSchedulingClassInfo>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetSchedulingClassInfo, request, callBack);

        }

        public async Task<GetSchedulingGroupings> GetSchedulingGroupings(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingGroupings request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetSchedulingGroupings> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingGroupings, GetSchedulingGroupings>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetSchedulingGroupings, request, callBack);

        }

        public async Task<GetSchedulingInstructors> GetSchedulingInstructors(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingInstructors request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetSchedulingInstructors> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingInstructors, GetSchedulingInstructors>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetSchedulingInstructors, request, callBack);

        }

        public async Task<GetSchedulingLocations> GetSchedulingLocations(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingLocations request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetSchedulingLocations> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingLocations, GetSchedulingLocations>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetSchedulingLocations, request, callBack);

        }

        public async Task<GetSchedulingTypes> GetSchedulingTypes(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingTypes request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetSchedulingTypes> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchedulingTypes, GetSchedulingTypes>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetSchedulingTypes, request, callBack);

        }

        public async Task<GetServiceEstimates> GetServiceEstimates(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetServiceEstimates request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetServiceEstimates> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetServiceEstimates, GetServiceEstimates>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetServiceEstimates, request, callBack);

        }

        public async Task<GetTeeSlots> GetTeeSlots(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetTeeSlots request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetTeeSlots> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetTeeSlots, GetTeeSlots>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetTeeSlots, request, callBack);

        }

        public async Task<InventoryDetail> InventoryDetail(ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryDetail request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, InventoryDetail> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryDetail, InventoryDetail>(ZendaDex.Core.AIMSiRestClient.EngineStatus.InventoryDetail, request, callBack, false);

        }

        public async Task<InventoryHistory> InventoryHistory(ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryHistory request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, InventoryHistory> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryHistory, InventoryHistory>(ZendaDex.Core.AIMSiRestClient.EngineStatus.InventoryHistory, request, callBack);

        }

        public async Task<MobileRegistration> MobileRegistration(ZendaDex.Core.AIMSiRestClient.RestRequestModels.MobileRegistration request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, MobileRegistration> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.MobileRegistration, MobileRegistration>(ZendaDex.Core.AIMSiRestClient.EngineStatus.MobileRegistration, request, callBack);

        }





        public async Task<PasswordResponse> Password(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PasswordRequest request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PasswordResponse> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PasswordRequest, PasswordResponse>(ZendaDex.Core.AIMSiRestClient.EngineStatus.Password, request, callBack);

        }




        public async Task<PostSchedulingGroup> PostSchedulingGroup(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostSchedulingGroup request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PostSchedulingGroup> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostSchedulingGroup, PostSchedulingGroup>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PostSchedulingGroup, request, callBack);

        }

        public async Task<PostSchedulingPrivate> PostSchedulingPrivate(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostSchedulingPrivate request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PostSchedulingPrivate> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostSchedulingPrivate, PostSchedulingPrivate>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PostSchedulingPrivate, request, callBack);

        }

        public async Task<PostServiceEstimates> PostServiceEstimates(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostServiceEstimates request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PostServiceEstimates> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostServiceEstimates, PostServiceEstimates>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PostServiceEstimates, request, callBack);

        }

        public async Task<PostServiceTicket> PostServiceTicket(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostServiceTicket request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PostServiceTicket> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostServiceTicket, PostServiceTicket>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PostServiceTicket, request, callBack);

        }

        public async Task<PrintCardReceipt> PrintCardReceipt(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PrintCardReceipt request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PrintCardReceipt> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PrintCardReceipt, PrintCardReceipt>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PrintCardReceipt, request, callBack);

        }

        public async Task<PrintReceipt> PrintReceipt(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PrintReceipt request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PrintReceipt> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PrintReceipt, PrintReceipt>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PrintReceipt, request, callBack);

        }

        public async Task<SearchCustomers> SearchCustomers(ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchCustomers request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, SearchCustomers> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchCustomers, SearchCustomers>(ZendaDex.Core.AIMSiRestClient.EngineStatus.SearchCustomers, request, callBack);

        }

        public async Task<SearchInventory> SearchInventory(ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchInventory request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, SearchInventory> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchInventory, SearchInventory>(ZendaDex.Core.AIMSiRestClient.EngineStatus.SearchInventory, request, callBack);

        }

        public async Task<SearchCustomers> SearchCustomer(ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchCustomers request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, SearchCustomers> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchCustomers, SearchCustomers>(ZendaDex.Core.AIMSiRestClient.EngineStatus.SearchCustomers, request, callBack);

        }

        public async Task<SubmitErrorLog> SubmitErrorLog(ZendaDex.Core.AIMSiRestClient.RestRequestModels.SubmitErrorLog request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, SubmitErrorLog> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.SubmitErrorLog, SubmitErrorLog>(ZendaDex.Core.AIMSiRestClient.EngineStatus.SubmitErrorLog, request, callBack);

        }

        public async Task<UpdateCC> UpdateCC(ZendaDex.Core.AIMSiRestClient.RestRequestModels.UpdateCC request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, UpdateCC> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.UpdateCC, UpdateCC>(ZendaDex.Core.AIMSiRestClient.EngineStatus.UpdateCC, request, callBack);

        }

        public async Task<UpdatePrice> UpdatePrice(ZendaDex.Core.AIMSiRestClient.RestRequestModels.UpdatePrice request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, UpdatePrice> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.UpdatePrice, UpdatePrice>(ZendaDex.Core.AIMSiRestClient.EngineStatus.UpdatePrice, request, callBack);

        }

        public async Task<SignOn> SignOn(ZendaDex.Core.AIMSiRestClient.RestRequestModels.SignOn request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, SignOn> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.SignOn, SignOn>(ZendaDex.Core.AIMSiRestClient.EngineStatus.SignOn, request, callBack);

        }

        public async Task<LogOut> LogOut(ZendaDex.Core.AIMSiRestClient.RestRequestModels.LogOut request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, LogOut> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.LogOut, LogOut>(ZendaDex.Core.AIMSiRestClient.EngineStatus.LogOut, request, callBack,false,(obj)=> {
                Services.Cache.ResetLogin();
            });

        }





        public async Task<InventoryLookup> InventoryLookup(ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, InventoryLookup> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryLookup, InventoryLookup>(ZendaDex.Core.AIMSiRestClient.EngineStatus.InventoryLookup, request, callBack);

        }

        public async Task<PhysicalSpotCheck> PhysicalSpotCheck(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PhysicalSpotCheck request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PhysicalSpotCheck> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PhysicalSpotCheck, PhysicalSpotCheck>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PhysicalSpotCheck, request, callBack);

        }

        public async Task<StoreToStoreTransfer> StoreToStoreTransfer(ZendaDex.Core.AIMSiRestClient.RestRequestModels.StoreToStoreTransfer request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, StoreToStoreTransfer> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.StoreToStoreTransfer, StoreToStoreTransfer>(ZendaDex.Core.AIMSiRestClient.EngineStatus.StoreToStoreTransfer, request, callBack);

        }

        public async Task<OpenStoreToStoreTransfers> OpenStoreToStoreTransfers(ZendaDex.Core.AIMSiRestClient.RestRequestModels.OpenStoreToStoreTransfers request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, OpenStoreToStoreTransfers> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.OpenStoreToStoreTransfers, OpenStoreToStoreTransfers>(ZendaDex.Core.AIMSiRestClient.EngineStatus.OpenStoreToStoreTransfers, request, callBack);

        }

        public async Task<TransferDetails> TransferDetails(ZendaDex.Core.AIMSiRestClient.RestRequestModels.TransferDetails request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, TransferDetails> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.TransferDetails, TransferDetails>(ZendaDex.Core.AIMSiRestClient.EngineStatus.TransferDetails, request, callBack);

        }

        public async Task<ScanForImport> ScanForImport(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ScanForImport request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ScanForImport> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ScanForImport, ScanForImport>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ScanForImport, request, callBack);

        }

        public async Task<ReceiveStoreToStoreTransfer> ReceiveStoreToStoreTransfer(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReceiveStoreToStoreTransfer request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ReceiveStoreToStoreTransfer> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReceiveStoreToStoreTransfer, ReceiveStoreToStoreTransfer>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ReceiveStoreToStoreTransfer, request, callBack);

        }

        public async Task<GetPOSTotals> GetPOSTotals(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetPOSTotals request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetPOSTotals> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetPOSTotals, GetPOSTotals>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetPOSTotals, request, callBack);

        }

        public async Task<SubmitPOSTransaction> SubmitPOSTransaction(ZendaDex.Core.AIMSiRestClient.RestRequestModels.SubmitPOSTransaction request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, SubmitPOSTransaction> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.SubmitPOSTransaction, SubmitPOSTransaction>(ZendaDex.Core.AIMSiRestClient.EngineStatus.SubmitPOSTransaction, request, callBack);

        }

        public async Task<SearchVendors> SearchVendors(ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchVendors request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, SearchVendors> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchVendors, SearchVendors>(ZendaDex.Core.AIMSiRestClient.EngineStatus.SearchVendors, request, callBack);

        }

        public async Task<TransferReasons> TransferReasons(ZendaDex.Core.AIMSiRestClient.RestRequestModels.TransferReasons request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, TransferReasons> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.TransferReasons, TransferReasons>(ZendaDex.Core.AIMSiRestClient.EngineStatus.TransferReasons, request, callBack);

        }

        public async Task<TransferInventoryOut> TransferInventoryOut(ZendaDex.Core.AIMSiRestClient.RestRequestModels.TransferInventoryOut request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, TransferInventoryOut> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.TransferInventoryOut, TransferInventoryOut>(ZendaDex.Core.AIMSiRestClient.EngineStatus.TransferInventoryOut, request, callBack);

        }

        public async Task<InventoryImage> GetInventoryImage(ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryImage request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, InventoryImage> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryImage, InventoryImage>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetInventoryImage, request, callBack);

        }

        public async Task<InventoryImage> PostInventoryImage(ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryImage request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, InventoryImage> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryImage, InventoryImage>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PostInventoryImage, request, callBack);

        }

        public async Task<SearchContactManagement> SearchContactManagement(ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchContactManagement request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, SearchContactManagement> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.SearchContactManagement, SearchContactManagement>(ZendaDex.Core.AIMSiRestClient.EngineStatus.SearchContactManagement, request, callBack);

        }

        public async Task<DashboardReport> DashboardReport(ZendaDex.Core.AIMSiRestClient.RestRequestModels.DashboardReport request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, DashboardReport> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.DashboardReport, DashboardReport>(ZendaDex.Core.AIMSiRestClient.EngineStatus.DashboardReport, request, callBack);

        }

        public async Task<DashboardReportTypes> DashboardReportTypes(ZendaDex.Core.AIMSiRestClient.RestRequestModels.DashboardReportTypes request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, DashboardReportTypes> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.DashboardReportTypes, DashboardReportTypes>(ZendaDex.Core.AIMSiRestClient.EngineStatus.DashboardReportTypes, request, callBack);

        }

        public async Task<ListCustomerPOs> ListCustomerPOs(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ListCustomerPOs request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ListCustomerPOs> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ListCustomerPOs, ListCustomerPOs>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ListCustomerPOs, request, callBack);

        }

        public async Task<CategoryListingResponse> CategoryListing(ZendaDex.Core.AIMSiRestClient.RestRequestModels.CategoryListing request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, CategoryListingResponse> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.CategoryListing, CategoryListingResponse>(ZendaDex.Core.AIMSiRestClient.EngineStatus.CategoryListing, request, callBack);

        }

        public async Task<LocatorListingResponse> LocatorListing(ZendaDex.Core.AIMSiRestClient.RestRequestModels.LocatorListing request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, LocatorListingResponse> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.LocatorListing, LocatorListingResponse>(ZendaDex.Core.AIMSiRestClient.EngineStatus.LocatorListing, request, callBack);

        }

        public async Task<ContractFullDetails> ContractFullDetails(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractFullDetails request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ContractFullDetails> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractFullDetails, ContractFullDetails>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ContractFullDetails, request, callBack);

        }

        public async Task<C2BAccessoryListing> C2BAccessoryListing(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BAccessoryListing request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BAccessoryListing> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BAccessoryListing, C2BAccessoryListing>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BAccessoryListing, request, callBack);

        }

        public async Task<ZendaDex.Core.AIMSiRestClient.RestResponseModels.Scanner> Scanner(ZendaDex.Core.AIMSiRestClient.RestRequestModels.Scanner request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ZendaDex.Core.AIMSiRestClient.RestResponseModels.Scanner> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.Scanner, ZendaDex.Core.AIMSiRestClient.RestResponseModels.Scanner>(ZendaDex.Core.AIMSiRestClient.EngineStatus.Scanner, request, callBack);

        }

        public async Task<MobileLayoutResponse> MobileLayout(ZendaDex.Core.AIMSiRestClient.RestRequestModels.MobileLayout request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, MobileLayoutResponse> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.MobileLayout, MobileLayoutResponse>(ZendaDex.Core.AIMSiRestClient.EngineStatus.MobileLayout, request, callBack);

        }

        public async Task<DatabaseInfo> DatabaseInfo(ZendaDex.Core.AIMSiRestClient.RestRequestModels.DatabaseInfo request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, DatabaseInfo> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.DatabaseInfo, DatabaseInfo>(ZendaDex.Core.AIMSiRestClient.EngineStatus.DatabaseInfo, request, callBack);

        }

        public async Task<DeliveryTickets> DeliveryTickets(ZendaDex.Core.AIMSiRestClient.RestRequestModels.DeliveryTickets request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, DeliveryTickets> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.DeliveryTickets, DeliveryTickets>(ZendaDex.Core.AIMSiRestClient.EngineStatus.DeliveryTickets, request, callBack);

        }

        public async Task<DeliveryTickets> DeliveryTicketsPost(ZendaDex.Core.AIMSiRestClient.RestRequestModels.DeliveryTicketsPost request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, DeliveryTickets> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.DeliveryTicketsPost, DeliveryTickets>(ZendaDex.Core.AIMSiRestClient.EngineStatus.DeliveryTicketsPost, request, callBack);

        }

        public async Task<EmployeesResponse> Employees(ZendaDex.Core.AIMSiRestClient.RestRequestModels.Employees request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, EmployeesResponse> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.Employees, EmployeesResponse>(ZendaDex.Core.AIMSiRestClient.EngineStatus.Employees, request, callBack);

        }

        public async Task<ManufacturersResponse> Manufacturers(ZendaDex.Core.AIMSiRestClient.RestRequestModels.Manufacturers request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ManufacturersResponse> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.Manufacturers, ManufacturersResponse>(ZendaDex.Core.AIMSiRestClient.EngineStatus.Manufacturers, request, callBack);

        }

        public async Task<InventoryAutoPrice> InventoryAutoPrice(ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryAutoPrice request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, InventoryAutoPrice> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.InventoryAutoPrice, InventoryAutoPrice>(ZendaDex.Core.AIMSiRestClient.EngineStatus.InventoryAutoPrice, request, callBack);

        }

        public async Task<CustomerInfoRequest> CustomerInfo(ZendaDex.Core.AIMSiRestClient.RestRequestModels.CustomerInfoRequest request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, CustomerInfoRequest> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.CustomerInfoRequest, CustomerInfoRequest>(ZendaDex.Core.AIMSiRestClient.EngineStatus.CustomerInfo, request, callBack);

        }

        public async Task<GetTaxAuthorities> GetTaxAuthorities(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetTaxAuthorities request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetTaxAuthorities> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetTaxAuthorities, GetTaxAuthorities>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetTaxAuthorities, request, callBack);

        }

        public async Task<LookupMobileEmail> LookupResponses(ZendaDex.Core.AIMSiRestClient.RestRequestModels.LookupMobileEmail request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, LookupMobileEmail> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.LookupMobileEmail, LookupMobileEmail>(ZendaDex.Core.AIMSiRestClient.EngineStatus.LookupResponses, request, callBack);

        }

        public async Task<ContractPackingSlip> ContractPackingSlip(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractPackingSlip request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ContractPackingSlip> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractPackingSlip, ContractPackingSlip>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ContractPackingSlip, request, callBack);

        }

        public async Task<CancelTempContract> CancelTempContract(ZendaDex.Core.AIMSiRestClient.RestRequestModels.CancelTempContract request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, CancelTempContract> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.CancelTempContract, CancelTempContract>(ZendaDex.Core.AIMSiRestClient.EngineStatus.CancelTempContract, request, callBack);

        }

        public async Task<ContractStatusListing> ContractStatusListing(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractStatusListing request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ContractStatusListing> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractStatusListing, ContractStatusListing>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ContractStatusListing, request, callBack);

        }

        public async Task<C2BToggleContractLock> C2BToggleContractLock(ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BToggleContractLock request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, C2BToggleContractLock> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.C2BToggleContractLock, C2BToggleContractLock>(ZendaDex.Core.AIMSiRestClient.EngineStatus.C2BToggleContractLock, request, callBack);

        }

        public async Task<ServiceStatus> ServiceStatus(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceStatus request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ServiceStatus> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceStatus, ServiceStatus>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ServiceStatus, request, callBack);

        }

        public async Task<ServiceStatus> ServiceStatusGet(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceStatusGet request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ServiceStatus> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceStatusGet, ServiceStatus>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ServiceStatusGet, request, callBack);

        }

        public async Task<ServiceTicketFullDetails> ServiceTicketFullDetails(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceTicketFullDetails request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ServiceTicketFullDetails> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceTicketFullDetails, ServiceTicketFullDetails>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ServiceTicketFullDetails, request, callBack);

        }

        public async Task<ServiceTimer> ServiceTimer(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceTimer request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ServiceTimer> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ServiceTimer, ServiceTimer>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ServiceTimer, request, callBack);

        }

        public async Task<FileAttachment> FileAttachment(ZendaDex.Core.AIMSiRestClient.RestRequestModels.FileAttachment request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, FileAttachment> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.FileAttachment, FileAttachment>(ZendaDex.Core.AIMSiRestClient.EngineStatus.FileAttachment, request, callBack);

        }

        public async Task<GetWorkstations> GetWorkstations(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetWorkstations request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetWorkstations> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetWorkstations, GetWorkstations>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetWorkstations, request, callBack);

        }

        public async Task<GetSchoolList> GetSchoolList(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchoolList request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetSchoolList> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchoolList, GetSchoolList>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetSchoolList, request, callBack);

        }

        public async Task<GetSchoolDistrictList> GetSchoolDistrictList(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchoolDistrictList request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetSchoolDistrictList> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetSchoolDistrictList, GetSchoolDistrictList>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetSchoolDistrictList, request, callBack);

        }

        public async Task<AddSignature> AddSignature(ZendaDex.Core.AIMSiRestClient.RestRequestModels.AddSignature request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, AddSignature> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.AddSignature, AddSignature>(ZendaDex.Core.AIMSiRestClient.EngineStatus.AddSignature, request, callBack);

        }

        public async Task<ZendaDex.Core.AIMSiRestClient.RestResponseModels.Reporting> Reporting(ZendaDex.Core.AIMSiRestClient.RestRequestModels.Reporting request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ZendaDex.Core.AIMSiRestClient.RestResponseModels.Reporting> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.Reporting, ZendaDex.Core.AIMSiRestClient.RestResponseModels.Reporting>(ZendaDex.Core.AIMSiRestClient.EngineStatus.Reporting, request, callBack);

        }

        public async Task<ReportingOptions> ReportingOptions(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReportingOptions request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ReportingOptions> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReportingOptions, ReportingOptions>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ReportingOptions, request, callBack);

        }

        public async Task<ContractScheduledReturnOptions> ContractScheduledReturnOptions(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractScheduledReturnOptions request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ContractScheduledReturnOptions> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContractScheduledReturnOptions, ContractScheduledReturnOptions>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ContractScheduledReturnOptions, request, callBack);

        }

        public async Task<GetContractScheduledReturns> GetContractScheduledReturns(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetContractScheduledReturns request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetContractScheduledReturns> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetContractScheduledReturns, GetContractScheduledReturns>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetContractScheduledReturns, request, callBack);

        }

        public async Task<PostContractScheduledReturns> PostContractScheduledReturns(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostContractScheduledReturns request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PostContractScheduledReturns> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostContractScheduledReturns, PostContractScheduledReturns>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PostContractScheduledReturns, request, callBack);

        }

        public async Task<PutContractScheduledReturns> PutContractScheduledReturns(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PutContractScheduledReturns request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PutContractScheduledReturns> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PutContractScheduledReturns, PutContractScheduledReturns>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PutContractScheduledReturns, request, callBack);

        }

        public async Task<InfoResponse> Info(ZendaDex.Core.AIMSiRestClient.RestRequestModels.Info request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, InfoResponse> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.Info, InfoResponse>(ZendaDex.Core.AIMSiRestClient.EngineStatus.Info, request, callBack);

        }

        public async Task<MatchCustomer> MatchCustomer(ZendaDex.Core.AIMSiRestClient.RestRequestModels.MatchCustomer request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, MatchCustomer> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.MatchCustomer, MatchCustomer>(ZendaDex.Core.AIMSiRestClient.EngineStatus.MatchCustomer, request, callBack);

        }

        public async Task<ReturnLoaners> ReturnLoaners(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReturnLoaners request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ReturnLoaners> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReturnLoaners, ReturnLoaners>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ReturnLoaners, request, callBack);

        }

        public async Task<ReturnLoanersPost> ReturnLoanersPost(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReturnLoanersPost request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ReturnLoanersPost> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ReturnLoanersPost, ReturnLoanersPost>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ReturnLoanersPost, request, callBack);

        }

        public async Task<GetCustomerOrderFulfillment> GetCustomerOrderFulfillment(ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetCustomerOrderFulfillment request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, GetCustomerOrderFulfillment> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.GetCustomerOrderFulfillment, GetCustomerOrderFulfillment>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetCustomerOrderFulfillment, request, callBack);

        }

        public async Task<PostCustomerOrderFulfillment> PostCustomerOrderFulfillment(ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostCustomerOrderFulfillment request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, PostCustomerOrderFulfillment> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.PostCustomerOrderFulfillment, PostCustomerOrderFulfillment>(ZendaDex.Core.AIMSiRestClient.EngineStatus.PostCustomerOrderFulfillment, request, callBack);

        }

        public async Task<TimeClock> TimeClock(ZendaDex.Core.AIMSiRestClient.RestRequestModels.TimeClock request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, TimeClock> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.TimeClock, TimeClock>(ZendaDex.Core.AIMSiRestClient.EngineStatus.TimeClock, request, callBack);

        }

        public async Task<TimeClockGet> TimeClockGet(ZendaDex.Core.AIMSiRestClient.RestRequestModels.TimeClockGet request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, TimeClockGet> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.TimeClockGet, TimeClockGet>(ZendaDex.Core.AIMSiRestClient.EngineStatus.GetTimeClock, request, callBack);

        }

        public async Task<ContactActionGroups> ContactActionGroups(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContactActionGroups request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ContactActionGroups> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContactActionGroups, ContactActionGroups>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ContactActionGroups, request, callBack);

        }

        public async Task<ContactActions> ContactActions(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContactActions request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ContactActions> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContactActions, ContactActions>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ContactActions, request, callBack);

        }

        public async Task<ContactTopics> ContactTopics(ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContactTopics request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, ContactTopics> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.ContactTopics, ContactTopics>(ZendaDex.Core.AIMSiRestClient.EngineStatus.ContactTopics, request, callBack);

        }

        public async Task<AddContactRecord> AddContactRecord(ZendaDex.Core.AIMSiRestClient.RestRequestModels.AddContactRecord request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, AddContactRecord> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.AddContactRecord, AddContactRecord>(ZendaDex.Core.AIMSiRestClient.EngineStatus.AddContactRecord, request, callBack);

        }

        public async Task<EditContactRecord> EditContactRecord(ZendaDex.Core.AIMSiRestClient.RestRequestModels.EditContactRecord request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, EditContactRecord> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.EditContactRecord, EditContactRecord>(ZendaDex.Core.AIMSiRestClient.EngineStatus.EditContactRecord, request, callBack);

        }

        public async Task<BarcodeLabels> BarcodeLabels(ZendaDex.Core.AIMSiRestClient.RestRequestModels.BarcodeLabels request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, BarcodeLabels> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.BarcodeLabels, BarcodeLabels>(ZendaDex.Core.AIMSiRestClient.EngineStatus.BarcodeLabels, request, callBack);

        }

        public async Task<OnlineContractPOS> OnlineContractPOS(ZendaDex.Core.AIMSiRestClient.RestRequestModels.OnlineContractPOS request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, OnlineContractPOS> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.OnlineContractPOS, OnlineContractPOS>(ZendaDex.Core.AIMSiRestClient.EngineStatus.OnlineContractPOS, request, callBack);

        }

        public async Task<CommentCatalog> CommentCatalog(ZendaDex.Core.AIMSiRestClient.RestRequestModels.CommentCatalog request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, CommentCatalog> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.CommentCatalog, CommentCatalog>(ZendaDex.Core.AIMSiRestClient.EngineStatus.CommentCatalog, request, callBack);

        }

        public async Task<UpdateCustomer> UpdateCustomer(ZendaDex.Core.AIMSiRestClient.RestRequestModels.UpdateCustomer request = null, Action<ZendaDex.Core.AIMSiRestClient.RestQueueRequest, UpdateCustomer> callBack = null)
        {
            return await QueueStateMachine<ZendaDex.Core.AIMSiRestClient.RestRequestModels.UpdateCustomer, UpdateCustomer>(ZendaDex.Core.AIMSiRestClient.EngineStatus.UpdateCustomer, request, callBack);

        }


    }
}
