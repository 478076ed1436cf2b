// Stand-in for Xamarin.Essentials.Connectivity: this device is always on a network with internet
// access; whether a server answers is found out by calling it.
namespace Xamarin.Essentials
{
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }
}
