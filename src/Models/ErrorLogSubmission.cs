/*
 * Data-contract body for submitting an error log together with a pass key and a client API key;
 * each property is serialized as a DataMember.
 */
using System.Runtime.Serialization;

namespace ZendaDex.Core.Models
{
    #region Submit Error Log

    [DataContract]
    public class ErrorLogSubmission
    {
        [DataMember]
        public string PassKey { get; set; }

        [DataMember]
        public string ClientApiKey { get; set; }

        [DataMember]
        public string ErrorLog { get; set; }
    }

    #endregion
}
