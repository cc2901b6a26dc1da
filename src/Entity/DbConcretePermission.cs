/*
 * Adds a numeric module identifier and an optional parent identifier to a module mask.
 */
namespace DynamicPermissions.DynamicPermissions.Entity
{
    public class DbConcretePermission : ConcretePermission
    {
        public int module_id { get; set; }
        public int? parent_id { get; set; }
    }
}
