/*
 * Static entry points that resolve the registered manager factory on every call and pass the
 * question to the manager it returns. The one-argument module check therefore asks for Read.
 */
using ServicesExt;


namespace DynamicPermissions.DynamicPermissions
{
    public class PermissionHelper
    {
        public static bool HasAccess(string moduleName)
        {
            return PermissionManager().HasAccess(moduleName);
        }


        public static bool HasAccess(string controller, string action)
        {
            return PermissionManager().HasAccess(controller, action);
        }
        
        private static IPermissionManager PermissionManager()
        {
            return InjectionHelper.Resolve<IPermissionsManagersFactory>().GetManager();
        }
    }
}
