/*
 * Authorizes MVC requests by controller and action name. The pair goes through PermissionHelper to
 * the manager for the current user. When access is refused, the denial is logged with the user
 * name and the request gets an unauthorized result instead of running the action.
 */
using System.Web;
using System.Web.Mvc;
using NLog;

namespace DynamicPermissions.DynamicPermissions
{
    /// <summary>
    /// Фильтр доступа
    /// </summary>
    public class DynamicPermissionAttribute : FilterAttribute, IAuthorizationFilter
    {
        private static Logger logger = LogManager.GetLogger(typeof (DynamicPermissionAttribute).Name);

        /// <summary>
        /// Проверяет доступ к ресурсу
        /// </summary>
        /// <param name="filterContext">Контекст текущего запроса</param>
        public void OnAuthorization(AuthorizationContext filterContext)
        {
            var action = filterContext.ActionDescriptor.ActionName;
            var controller = filterContext.ActionDescriptor.ControllerDescriptor.ControllerName;
            if (!PermissionHelper.HasAccess(controller, action))
            {
                var httpContext = filterContext.HttpContext;
                // A user with an empty identity name is logged under the same Anonymous name that
                // the factory uses as its cache key.
                var userName = string.IsNullOrEmpty(httpContext.User.Identity.Name)
                                   ? PermissionManager.Anonymous
                                   : httpContext.User.Identity.Name;
                logger.Error(string.Format("Пользователю {0} запрещен доступ к {1} контроллера {2}",userName,action,controller ));
                filterContext.Result = new HttpUnauthorizedResult();
            }
        }
    }
}
