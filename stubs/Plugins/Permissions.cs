// Stand-in for the permission plugin: the phone stand-in grants every permission.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Camera,
        Photos,
        Storage
    }

    public enum PermissionStatus
    {
        Denied,
        Granted
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();
    }

    public class PermissionsImplementation
    {
        /// <summary>
        /// Every permission reads as granted with no prompt, unlike the plugin, which asks the
        /// operating system.
        /// </summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) => Task.FromResult(PermissionStatus.Granted);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            => Task.FromResult(permissions.ToDictionary(permission => permission, permission => PermissionStatus.Granted));

        public bool OpenAppSettings() => true;
    }
}
