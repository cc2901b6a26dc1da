namespace DynamicPermissions.DynamicPermissions
{
    /// <summary>
    /// Фабрика для генерации классов, которые назначают разрешения на CRUD действия разным модулям
    /// </summary>
    public interface IPermissionsManagersFactory
    {
        /// <summary>
        /// Gives the manager for the current request's user; PermissionHelper calls this on every
        /// check.
        /// </summary>
        IPermissionManager GetManager();
    }
}
