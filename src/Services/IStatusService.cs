/*
 * Declares read-only flags for authentication, OAuth token, platform and build type, plus a
 * settable device-registration flag and push token.
 */
namespace ZendaDex.Core.Services
{
    public interface IStatusService
    {
        bool IsAuthenticated { get; }
        bool HasOAuthToken { get; }
        bool IsDroid { get; }
        bool IsIOS { get; }
        bool IsDebug { get; }
        bool IsRelease { get; }
        bool DeviceRegistered { get; set; }
        string PushToken { get; set; }
    }
}
