/*
 * Returns the allow and deny module masks for a principal. The factory treats a null result as an
 * error.
 */
using System.Security.Principal;
using DynamicPermissions.DynamicPermissions.Entity;

namespace DynamicPermissions.DynamicPermissions
{    
    public interface IPermissionRightsByUserGetter
    {
        Permissions GetAllPermissions(IPrincipal user);
    }
}
