// Stand-in for the permissions plugin: a permission is granted once it has been asked for.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Calendar }

    public enum PermissionStatus { Unknown, Granted }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
        Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new Permissions();
    }

    class Permissions : IPermissions
    {
        readonly HashSet<Permission> granted = new HashSet<Permission>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
            Task.FromResult(granted.Contains(permission) ? PermissionStatus.Granted : PermissionStatus.Unknown);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var results = new Dictionary<Permission, PermissionStatus>();
            foreach (var permission in permissions)
            {
                // Every permission asked for is granted at once, with no prompt; the plugin asks
                // the user, who may deny it.
                granted.Add(permission);
                results[permission] = PermissionStatus.Granted;
            }
            return Task.FromResult(results);
        }

        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission) => Task.FromResult(false);
    }
}
