// Stand-in for Plugin.Connectivity.Abstractions.IConnectivity: the device's network state.
using System.Threading.Tasks;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        /// <summary>
        /// Whether the device is on a network.
        /// </summary>
        bool IsConnected { get; }

        /// <summary>
        /// Whether a TCP connection to host:port opens within msTimeout milliseconds.
        /// </summary>
        Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000);
    }
}
