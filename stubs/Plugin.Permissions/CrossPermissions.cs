// Stand-in for Plugin.Permissions.CrossPermissions: on this device the user has granted the app
// every permission it declares.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new DevicePermissions();

        sealed class DevicePermissions : IPermissions
        {
            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
                Task.FromResult(PermissionStatus.Granted);

            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions) =>
                Task.FromResult((permissions ?? new Permission[0]).Distinct().ToDictionary(p => p, p => PermissionStatus.Granted));
        }
    }
}
