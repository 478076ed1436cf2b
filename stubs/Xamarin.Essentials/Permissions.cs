// Stand-in for Xamarin.Essentials.Permissions: on this device the user has granted the app every
// permission it declares.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Permissions
    {
        /// <summary>
        /// The status of the permission TPermission.
        /// </summary>
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        /// <summary>
        /// A permission the app declares.
        /// </summary>
        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class Camera : BasePermission
        {
        }
    }
}
