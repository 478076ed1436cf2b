namespace ZendaDex.Core.Models.RestResponseModel
{
    /// <summary>
    /// One store found for an email address, with the API key to sign on to it.
    /// </summary>
    public class LookupEmailResponseObj
    {
        public string Email { get; set; }
        public string StoreName { get; set; }
        public string StoreCode { get; set; }
        public string ApiKey { get; set; }
        public string StoreLogo { get; set; }
        public string StoreLogoType { get; set; }
    }
}
