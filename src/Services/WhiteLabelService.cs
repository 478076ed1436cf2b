/*
 * Holds the email-lookup responses and a username as settable properties with no logic. The list
 * starts null.
 */
using System.Collections.Generic;
using ZendaDex.Core.Interfaces;
using ZendaDex.Core.Models.RestResponseModel;

namespace ZendaDex.Core.Services
{
    public class WhiteLabelService : BaseService, IWhiteLabelService
    {
        public List<LookupEmailResponseObj> LookupResponses { get; set; }
        public string Username { get; set; }
    }
}
