/*
 * Reports connectivity through the cross-platform connectivity plugin. It also checks whether a
 * host can be reached, falling back to the live API domain when none is given.
 */
using System;
using System.Threading.Tasks;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;

namespace ZendaDex.Core.Services
{
    public class NetworkService : BaseService, INetworkService
    {
        #region Properties

        /// <summary>
        /// False when the plugin has no current implementation.
        /// </summary>
        public bool IsOnline => CrossConnectivity.Current != null && CrossConnectivity.Current.IsConnected;

        #endregion

        #region Methods

        public async Task<bool> IsNetworkActive(string domain)
        {
            try
            {
                if (CrossConnectivity.Current != null)
                {
                    if (string.IsNullOrEmpty(domain))
                    {
                        domain = Services.Environment.Environment.ApiLiveDomain;
                    }
                    // The domain must be an absolute URI, otherwise the Uri constructor throws.
                    // The check targets its authority on port 80 with a 5000 ms timeout.
                    var hostAvailable = await CrossConnectivity.Current.IsRemoteReachable(new Uri(domain).Authority, 80, 5000);
                    return CrossConnectivity.Current.IsConnected & hostAvailable;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            // Returns true when the plugin is unavailable or any step throws, for example on a
            // malformed domain.
            return true;
        }

        #endregion
    }
}
