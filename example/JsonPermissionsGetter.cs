using System.Collections.Generic;
using System.IO;
using System.Security.Principal;
using System.Web.Script.Serialization;
using DynamicPermissions.DynamicPermissions;
using DynamicPermissions.DynamicPermissions.Entity;

namespace Example
{
    /// <summary>
    /// Sample permissions getter: user name -> Permissions from a JSON file, where an application would ask its own store.
    /// </summary>
    public class JsonPermissionsGetter : IPermissionRightsByUserGetter
    {
        private readonly Dictionary<string, Permissions> _permissions;

        public JsonPermissionsGetter(string path)
        {
            _permissions = new JavaScriptSerializer().Deserialize<Dictionary<string, Permissions>>(File.ReadAllText(path));
        }

        public Permissions GetAllPermissions(IPrincipal user)
        {
            var name = string.IsNullOrEmpty(user.Identity.Name) ? PermissionManager.Anonymous : user.Identity.Name;
            Permissions permissions;
            return _permissions.TryGetValue(name, out permissions) ? permissions : null;
        }
    }
}
