// Stand-in for the phone's network state behind Plugin.Connectivity: connected, and a host is
// reachable when a TCP connection to it opens in time.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    internal sealed class DeviceConnectivity : IConnectivity
    {
        public bool IsConnected => true;

        /// <summary>
        /// The host may carry a scheme ("http://...") or its own port ("host:5080", as in a URI's
        /// authority); its own port is the one tried.
        /// </summary>
        public async Task<bool> IsRemoteReachable(string host, int port = 80, int msTimeout = 5000)
        {
            if (string.IsNullOrWhiteSpace(host))
                throw new ArgumentNullException(nameof(host));

            var authority = host.Contains("://") ? host.Substring(host.IndexOf("://") + 3) : host;
            authority = authority.Split('/')[0];
            if (!Uri.TryCreate("tcp://" + authority, UriKind.Absolute, out var uri))
                return false;
            var targetPort = uri.Port > 0 ? uri.Port : port;

            using (var client = new TcpClient())
            {
                try
                {
                    var connect = client.ConnectAsync(uri.DnsSafeHost, targetPort);
                    var finished = await Task.WhenAny(connect, Task.Delay(msTimeout));
                    if (finished != connect)
                        return false;
                    await connect;
                    return client.Connected;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }
    }
}
