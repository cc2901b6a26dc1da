using DynamicPermissions.DynamicPermissions.Entity;

namespace DynamicPermissions.DynamicPermissions
{
    /// <summary>
    /// Класс предоставляющий возможность узнать есть ли у текущего пользователя права на доступ к модулю
    /// </summary>
    public interface IPermissionManager
    {
        /// <summary>
        /// Существует ли доступ у пользователя к контроллеру и его Action-у
        /// </summary>
        /// <param name="controller"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        bool HasAccess(string controller, string action);
        ///Доступен ли модуль к текущему действию
        bool HasAccess(string moduleName, RightTypes right = RightTypes.Read);
    }
}
