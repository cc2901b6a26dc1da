/*
 * Pairs a module name with a RightTypes bit mask, which is read as either an allow mask or a deny
 * mask.
 */
namespace DynamicPermissions.DynamicPermissions.Entity
{
    public class ConcretePermission
    {
        public string Module { get; set; }
        public int maskRights { get; set; }
    }
}
