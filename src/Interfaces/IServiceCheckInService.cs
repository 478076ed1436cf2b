using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Interfaces
{
    /// <summary>
    /// Used for Service Check In and Service Timer to populate signature
    /// </summary>
    public interface IServiceCheckInService
    {
        /// <summary>
        /// Customer whose details fill the check-in and timer signature.
        /// </summary>
        CustomerSearchRecord SelectedCustomer { get; set; }
    }
}
