// Stand-in for Plugin.Connectivity.CrossConnectivity: this device is always on a network; whether
// a host answers is tried with a real TCP connection.
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static IConnectivity Current { get; } = new DeviceConnectivity();
    }
}
