// Stand-in for Plugin.Settings.CrossSettings: the device's settings, kept in settings.json in the
// folder named by ZENDADEX_DATA (default: ZendaDex under the system temp folder).
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        /// <summary>
        /// The app's settings on this device.
        /// </summary>
        public static ISettings Current { get; } = new SettingsFile("settings.json");
    }
}
