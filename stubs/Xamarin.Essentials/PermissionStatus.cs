// Stand-in for Xamarin.Essentials.PermissionStatus: the answer to a permission check.
namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Denied,
        Granted
    }
}
