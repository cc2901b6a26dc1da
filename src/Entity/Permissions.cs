/*
 * Holds the allow and deny masks for each module. ModulesPermissionMngr skips either list when it
 * is null.
 */
namespace DynamicPermissions.DynamicPermissions.Entity
{
    public class Permissions
    {
        public ConcretePermission[] AllowRights { get; set; }
        public ConcretePermission[] DenyRights { get; set; }
    }
}
