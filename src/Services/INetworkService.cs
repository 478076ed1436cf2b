using System.Threading.Tasks;

namespace ZendaDex.Core.Services
{
    /// <summary>
    /// Reports connectivity to the app. IsOnline is read synchronously, while IsNetworkActive is
    /// awaited and takes a domain, so it can check reachability of a particular host.
    /// </summary>
    public interface INetworkService
    {
        /// <summary>
        /// Gets a value indicating whether this <see cref="T:ZendaDex.Core.Services.INetworkService"/> is online.
        /// </summary>
        /// <value><c>true</c> if is online; otherwise, <c>false</c>.</value>
        bool IsOnline { get; }

        /// <summary>
        /// Determines if network is active.
        /// </summary>
        /// <returns>true, if network active was ised, false otherwise.</returns>
        /// <param name="domain">Domain.</param>
        Task<bool> IsNetworkActive(string domain);
    }
}
