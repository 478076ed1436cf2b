// Stand-in for Xamarin.Essentials.SecureStorage: the phone's keychain/keystore, here the file
// securestorage.json in the data folder (see DeviceStore); this device has no hardware key store.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Secrets kept for the app on this device.
    /// </summary>
    public static class SecureStorage
    {
        static readonly DeviceStore store = new DeviceStore("securestorage.json");

        /// <summary>
        /// The stored value, or null when the key was never set.
        /// </summary>
        public static Task<string> GetAsync(string key) => Task.FromResult(store.Get(key));

        /// <summary>
        /// Stores the value; null removes the key.
        /// </summary>
        public static Task SetAsync(string key, string value)
        {
            store.Set(key, value);
            return Task.CompletedTask;
        }
    }
}
