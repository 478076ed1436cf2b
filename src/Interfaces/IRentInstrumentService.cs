using ZendaDex.Core.AIMSiRestClient.RestResponseModels;

namespace ZendaDex.Core.Interfaces
{
    /// <summary>
    /// Used for Rent Instrument Flow to populate contract signature
    /// </summary>
    public interface IRentInstrumentService
    {
        /// <summary>
        /// Customer whose details fill the rental contract signature.
        /// </summary>
        CustomerSearchRecord CustomerInfo { get; set; }
    }
}
