namespace DynamicPermissions.DynamicPermissions
{
    /// <summary>
    /// Действия  с объектом CRUD
    /// </summary>
    public enum RightTypes
    {
        /// <summary>
        /// Single-bit flags that combine with OR, e.g. Read|Edit = 5.
        /// </summary>
        Read = 0x0001,
        Create = 0x0002,
        Edit = 0x0004,
        Delete = 0x0008
    }
}
