/*
 * Returns a new WebApiPermissionManager on each call and keeps no per-user state.
 */
namespace DynamicPermissions.DynamicPermissions
{
    public class WebApiPermissionsManagersFactory: IPermissionsManagersFactory
    {
        public IPermissionManager GetManager()
        {
            return new WebApiPermissionManager();
        }
    }
}
