// Stand-in for Xamarin.Essentials.Preferences: string preferences kept in preferences.json in the
// data folder (see DeviceStore).
namespace Xamarin.Essentials
{
    /// <summary>
    /// The app's preferences on this device.
    /// </summary>
    public static class Preferences
    {
        static readonly DeviceStore store = new DeviceStore("preferences.json");

        /// <summary>
        /// The stored value, or defaultValue when the key was never set.
        /// </summary>
        public static string Get(string key, string defaultValue) => store.Get(key) ?? defaultValue;

        /// <summary>
        /// Stores the value; null removes the key.
        /// </summary>
        public static void Set(string key, string value) => store.Set(key, value);
    }
}
