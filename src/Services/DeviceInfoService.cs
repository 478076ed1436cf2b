using Xamarin.Essentials;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Reads the device and app facts through Xamarin.Essentials. Id is the app's own device id,
    /// generated once and kept in the settings, so it stays the same between starts.
    /// </summary>
    public class DeviceInfoService : BaseService, IDeviceInfoService
    {
        #region Properties

        public string Id => Services.Settings.UDID;

        public string Model => DeviceInfo.Model;

        public string Name => DeviceInfo.Name;

        /// <summary>
        /// The user signed on with this device; empty before sign-on.
        /// </summary>
        public string UserName => Services.Cache.Username ?? string.Empty;

        public string Version => DeviceInfo.VersionString;

        public PlatformEnums Platform
        {
            get
            {
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    return PlatformEnums.Droid;
                }
                if (DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    return PlatformEnums.iOS;
                }
                return PlatformEnums.Unknown;
            }
        }

        /// <summary>
        /// One line for logs and the info page, e.g. "Pixel 7 (Droid 14)".
        /// </summary>
        public string Description => $"{Model} ({Platform} {Version})";

        public bool IsAndroid => Platform == PlatformEnums.Droid;

        public bool IsIOS => Platform == PlatformEnums.iOS;

        #endregion

        #region Methods

        public string GetVersionNumber()
        {
            return AppInfo.VersionString;
        }

        public string GetBuildNumber()
        {
            return AppInfo.BuildString;
        }

        /// <summary>
        /// Xamarin.Essentials does not give the network name, so this is always empty.
        /// </summary>
        public string GetWifiName()
        {
            return string.Empty;
        }

        #endregion
    }
}
