// Stand-in for Plugin.Permissions.Abstractions.PermissionStatus: the answer to a permission check.
namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus
    {
        Denied,
        Granted
    }
}
