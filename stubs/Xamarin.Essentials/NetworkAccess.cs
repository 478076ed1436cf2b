// Stand-in for Xamarin.Essentials.NetworkAccess: how far the device's network reaches.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None,
        Internet
    }
}
