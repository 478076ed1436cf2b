/*
 * Declares stored settings: a REST token with its time, a read-only expiry flag, and a UDID
 * string.
 */
using System;

namespace ZendaDex.Core.Services
{
    public interface ISettingsService
    {
        string RestToken { get; set; }
        DateTime RestTokenTime { get; set; }
        bool IsTokenTimeExpired { get; }
        string UDID { get; set; }
    }
}
