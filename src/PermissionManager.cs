/*
 * Builds the set of controller actions that one user may call and answers access queries against
 * it. The constructor loads the user's allow and deny masks per module name, fills in missing
 * controller names across the module tree, and then walks the tree from the roots. During the walk
 * it merges each module's own masks with those inherited from its parent. At a module with no
 * children, each right that the merged masks grant adds its actions, including the default ones,
 * to a map from controller to actions. The Administrator roles and Account/Login skip these
 * checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using DynamicPermissions.DynamicPermissions.Entity;
using Core.Web.Security.Principal;
using NLog;

namespace DynamicPermissions.DynamicPermissions
{
    public class PermissionManager : IPermissionManager
    {
        /// <summary>
        /// This name stands in for an empty identity name, here, in the filter and in the factory's
        /// cache key.
        /// </summary>
        public static string Anonymous = "Anonymous";
        /// <summary>
        /// Maps a controller name to the action names allowed on it. It is filled only while the
        /// constructor runs.
        /// </summary>
        private readonly Dictionary<string, HashSet<string>> _resultPermissions = new Dictionary<string, HashSet<string>>();
        private readonly ModulesPermissionMngr _modulesPermissionMngr;

        public PermissionManager(Permissions permission, IEnumerable<ModuleItem> modules)
        {
            _modulesPermissionMngr = new ModulesPermissionMngr(permission);
            // Controller names must be filled in before the walk, because adding actions throws on
            // an entry whose controller is empty.
            SetMainController(modules );
            // The walk starts from empty rights, so top-level modules get only their own masks.
            SetResultPermissionsOnModules(modules, new AccessRights());
        }

        private static void SetMainController(IEnumerable<ModuleItem> modules)
        {
            if(modules == null)
            {
                return;
            }            
            foreach (var module in modules)
            {
                module.SetMainController();
                // The recursion reaches every depth of the tree, and a null Childs list ends it.
                SetMainController(module.Childs);
            }
        }

        private void SetResultPermissionsOnModules(IEnumerable<ModuleItem> modules, AccessRights accessRights)
        {
            foreach (var module in modules)
            {
                SetAccessToModule(module, accessRights);
            }
        }

        private void SetAccessToModule(ModuleItem module, AccessRights accessRights)
        {
            // Merges this module's masks with the parent rights and stores the result back under
            // the module name, so the module-level HasAccess later sees inherited rights. Example:
            // a parent allow of 5 (Read, Edit) and an own deny of 4 give Allow 1, Deny 4.
            accessRights = _modulesPermissionMngr.AccumulateRights(module.Name, accessRights);
            // Only modules without children add actions; a parent only passes its merged rights
            // down.
            if (module.Childs == null)
            {
                try
                {
                    AddRightsToResultPermissions(module.GetRights(), accessRights);
                }
                catch(Exception ex)
                {
                    // Wraps the failure with the module's name and main controller, which is where
                    // the config entry can be found.
                    throw new Exception(string.Format("При установки разрешений на Action модуля {0} произошла ошибка ", module), ex); 
                }
            } else
            {
                SetResultPermissionsOnModules(module.Childs, accessRights);
            }
        }


        private void AddRightsToResultPermissions(Dictionary<RightTypes, View> rights, AccessRights accessRights)
        {
            
            foreach (var methodRight in rights)
            {
                AddMethodPermissions(methodRight.Value, accessRights, methodRight.Key);
            }
        }

        private void AddMethodPermissions(View view, AccessRights accessRights, RightTypes rightType)
        {
            if (view == null)
            {
                return;
            }
            // A right that is not granted adds nothing and leaves the view untouched.
            if (accessRights.HasRights(rightType))
            {
                // The default action names are appended to the view's own list before it is
                // copied. For example, Read granted on controller Orders puts Index and Details
                // under Orders.
                view.AddDefaultMethods(rightType);
                AddAllMethodsToResultPermissions(view);
            }
        }

        private void AddAllMethodsToResultPermissions(View methodsForRights)
        {
            // The view and each dependent entry are added under their own controllers, so one
            // right can open actions in several controllers.
            AddMethodsToResultPermissions(methodsForRights);
            if (methodsForRights.DependentMethods != null)
            {
                foreach (var dependentMethod in methodsForRights.DependentMethods)
                {
                    AddMethodsToResultPermissions(dependentMethod);
                }    
            }
            
        }

        private void AddMethodsToResultPermissions(Methods methods)
        {
            if (string.IsNullOrEmpty(methods.Controller))
            {
                throw new Exception(string.Format("В метод назначения прав пришел пустой контроллер. Actions = {0}", string.Join(", ", methods.Actions)));
            }
            HashSet<string> resultMethods;
            // The first entry for a controller creates and registers its set, and later entries
            // for the same controller merge into that set.
            if (!_resultPermissions.TryGetValue(methods.Controller, out resultMethods))
            {
                resultMethods = new HashSet<string>();
                AddControllerToResultPermissions(methods, resultMethods);
            }
            foreach (var action in methods.Actions.Where(el => !resultMethods.Contains(el)))
            {
                resultMethods.Add(action);
            }
        }

        private void AddControllerToResultPermissions(Methods methods, HashSet<string> resultMethods)
        {
            try
            {
                _resultPermissions.Add(methods.Controller, resultMethods);
            }
            catch (ArgumentException ex)
            {
                throw new ArgumentException(string.Format("Ошибка при добавлении контроллера {0};", methods.Controller), ex);
            }
        }


        public bool HasAccess(string controller, string action)
        {
            // Если есть контекст и пользователь роли администратор
            if ((HttpContext.Current != null &&
                 HttpContext.Current.User.IsInRoles("Администратор", "Administrator"))
                // Или действие вход на сайт  
                || (controller == "Account" && action == "Login"))
            {
                // Значит разрешен доступ
                return true;
            }
            // An unknown controller is refused, and so is an action that is not listed for a known
            // controller.
            return _resultPermissions.ContainsKey(controller) && _resultPermissions[controller].Contains(action);
        }

        public bool HasAccess(string moduleName, RightTypes right = RightTypes.Read)
        {
            if ((HttpContext.Current != null && HttpContext.Current.User.IsInRoles("Администратор", "Administrator")))
            {
                return true;
            }
            // Uses the merged masks stored during construction. A module with no masks that the
            // walk never reached gets empty rights and is refused.
            return _modulesPermissionMngr.Rights(moduleName).HasRights(right);
        }
    }

    /// <summary>
    /// Keeps allow and deny masks per module name. It starts from the user's configured masks, and
    /// each value is overwritten with the merged one when the tree walk reaches that module.
    /// </summary>
    public class ModulesPermissionMngr
    {
        private readonly Dictionary<string, AccessRights> _permissions = new Dictionary<string, AccessRights>();

        public ModulesPermissionMngr(Permissions permissions)
        {
            // Allow masks are added first. A module that appears again, in either list, makes Add
            // fail, so each module can carry only one mask.
            AddRights(permissions.AllowRights, allow => new AccessRights(allow, 0));
            AddRights(permissions.DenyRights, deny => new AccessRights(0, deny));
        }
        
        private void AddRights(IEnumerable<ConcretePermission> permissions, Func<int, AccessRights> createRights)
        {
            if(permissions == null)
            {
                return;
            }
            foreach (var dbModulePerm in permissions)
            {
                var accessRights = createRights(dbModulePerm.maskRights);
                try
                {
                    _permissions.Add(dbModulePerm.Module, accessRights);
                }
                catch (ArgumentException)
                    // Если есть модуль в запрете и разрешении
                {
                    throw new DynamicPermissionException(
                        string.Format("В разрешениях доступа модуль '{0}' указан больше одного раза. Первый раз {1}. Второй - {2}",
                                      dbModulePerm.Module, _permissions[dbModulePerm.Module], accessRights));
                }
            }
        }

        public AccessRights Rights(string moduleName)
        {
            AccessRights rights;
            // A module without an entry gets empty rights, which grant nothing.
            return _permissions.TryGetValue(moduleName, out rights) ? rights : new AccessRights();
        }

        public void SetRigths(string moduleName, AccessRights rights)
        {
            _permissions[moduleName] = rights;
        }

        /// <summary>
        /// Merging with + keeps deny first, so a parent's deny 4 combined with a child's allow 4
        /// gives Allow 0.
        /// </summary>
        public AccessRights AccumulateRights(string moduleName, AccessRights accessRights)
        {
            AccessRights resultRights = Rights(moduleName);
            resultRights += accessRights;
            SetRigths(moduleName, resultRights);
            return resultRights;
        }

    }
}
