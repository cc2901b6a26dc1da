/*
 * Configures the sample at startup: the permission filter runs globally, a default route goes to
 * Products/Index, and a delegate resolver hands out the permission factory and a rights source
 * read from JSON. Each request then builds its principal from request headers before authorization
 * runs.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using DynamicPermissions.DynamicPermissions;

namespace Example
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // Registered globally, so it applies to every controller action rather than only to
            // attributed ones.
            GlobalFilters.Filters.Add(new DynamicPermissionAttribute());
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}/{id}",
                                       new {controller = "Products", action = "Index", id = UrlParameter.Optional});

            // Both objects are created once and returned for every resolve, so all requests share
            // them, and the JSON file is read only here at start.
            var factory = new PermissionsManagersFactory();
            var rightsGetter = new JsonPermissionsGetter(Server.MapPath("~/App_Data/permissions.json"));
            // Any other type resolves to null and GetServices to an empty array, which lets MVC
            // fall back to its own defaults.
            DependencyResolver.SetResolver(
                type => type == typeof (IPermissionsManagersFactory) ? factory
                        : type == typeof (IPermissionRightsByUserGetter) ? (object) rightsGetter : null,
                type => new object[0]);
        }

        /// <summary>
        /// Stand-in for the application's real sign-in: the X-User header is the user's name (none: anonymous),
        /// X-Roles a comma list of the user's roles.
        /// </summary>
        protected void Application_AuthenticateRequest()
        {
            // RemoveEmptyEntries turns a missing header or "a,,b" into no blank roles, but spaces
            // are kept: "Admin, User" yields " User".
            var roles = (Request.Headers["X-Roles"] ?? "").Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
            // An empty name marks the request anonymous, which JsonPermissionsGetter maps to the
            // Anonymous entry.
            Context.User = new GenericPrincipal(new GenericIdentity(Request.Headers["X-User"] ?? ""), roles);
        }
    }
}
