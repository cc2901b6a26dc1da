/*
 * Creates and caches one PermissionManager per user name. It gets the user's masks from the
 * registered IPermissionRightsByUserGetter and reads the module tree from a JSON file whose path
 * comes from the app settings. The cache lasts as long as the factory instance, so a user's
 * permissions are built on that user's first request and reused afterwards.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Query.Dynamic;
using System.Web.Script.Serialization;
using DynamicPermissions.DynamicPermissions.Entity;
using ServicesExt;

namespace DynamicPermissions.DynamicPermissions
{
    public class PermissionsManagersFactory : IPermissionsManagersFactory
    {
        private readonly Dictionary<string, PermissionManager> PermissionsManagers = new Dictionary<string, PermissionManager>(); 
        public IPermissionManager GetManager()
        {
            var principal = HttpContext.Current.User;
            // All users with an empty name share a single Anonymous manager.
            var name = string.IsNullOrEmpty(principal.Identity.Name) ? PermissionManager.Anonymous : principal.Identity.Name;
            // The lock stops two first requests for the same name from each building a manager,
            // which would make Add throw.
            lock (PermissionsManagers)
            {
                if (!PermissionsManagers.ContainsKey(name))
                {                
                    var permission = InjectionHelper.Resolve<IPermissionRightsByUserGetter>().GetAllPermissions(principal);
                    if(permission == null)
                    {
                        throw new ArgumentException(string.Format("Для пользователя {0} не назначена ни одна из ролей указанных в конфигурации",name));
                    }                                        
                    // The module JSON is read and parsed again for each new user, so each manager
                    // owns its own ModuleItem objects and the actions appended to them.
                    var permissionManager = new PermissionManager(permission, GetModulesStructure(HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["moduleConfiguragionPath"])));  
                    PermissionsManagers.Add(name, permissionManager);
                }
                return PermissionsManagers[name];
            }
        }

        public static IEnumerable<ModuleItem> GetModulesStructure(string path)
        {
            var jsonModules = File.ReadAllText(path);            
            var modules = new JavaScriptSerializer().Deserialize<IEnumerable<ModuleItem>>(jsonModules);
            // A null parse result is reported as a ParseException that includes the raw JSON.
            if(modules == null)
            {
                throw new ParseException(string.Format("Не удалось распарсить json '{0}' modules = null",jsonModules), 0);
            }

            // Заполняем главные контроллеры, нужно, для того чтобы в конфиге всего лишь раз указывать контроллер
            foreach (var module in modules)
            {
                // Only the top two levels are filled here. PermissionManager fills every level
                // again, and repeating this changes nothing because only empty controllers are
                // set.
                module.SetMainController();
                var submodules = module.Childs;
                if(submodules != null)
                {
                    foreach (var submodule in submodules)
                    {
                        submodule.SetMainController();
                    }
                }
            }
            return modules;
        }

    }
}
