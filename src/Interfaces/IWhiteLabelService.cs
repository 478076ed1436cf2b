/*
 * Holds a username and a list of email lookup responses, and both can be set by any holder.
 */
using ZendaDex.Core.Models.RestResponseModel;
using System.Collections.Generic;

namespace ZendaDex.Core.Interfaces
{
    public interface IWhiteLabelService
    {
        List<LookupEmailResponseObj> LookupResponses { get; set; }
        string Username { get; set; }
    }
}
