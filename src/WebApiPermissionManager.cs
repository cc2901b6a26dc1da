/*
 * Gives fixed answers with no user lookup: every controller action is allowed and every
 * module-level check is refused.
 */
using Core.Web.Security.Principal;
using DynamicPermissions.DynamicPermissions.Entity;

namespace DynamicPermissions.DynamicPermissions
{
    public class WebApiPermissionManager : IPermissionManager
    {        
        public bool HasAccess(string controller, string action)
        {
            return true;
        }

        public bool HasAccess(string moduleName, RightTypes right = RightTypes.Read)
        {
            return false;
        }
    }
}
