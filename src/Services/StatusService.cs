using ZendaDex.Core.Extensions;

namespace ZendaDex.Core.Services
{
    public class StatusService : BaseService, IStatusService
    {
        public StatusService(IAppServices services) : base(services)
        { }

        #region Properties

        public bool IsAuthenticated => Services.Cache.AuthToken.IsNotEmpty();

        public bool HasOAuthToken => Services.Cache.OAuthToken.IsNotEmpty();

        public bool IsDroid => Services.DeviceInfo.Platform == PlatformEnums.Droid;

        public bool IsIOS => Services.DeviceInfo.Platform == PlatformEnums.iOS;

        public bool IsRelease => !IsDebug;

        public bool IsDebug =>
#if DEBUG
            true;
#else
            false;
#endif
        public bool DeviceRegistered { get; set; }

        public string PushToken { get; set; }

        #endregion
    }
}
