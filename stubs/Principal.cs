// Stand-in for the maker's Core.Web.Security.Principal library, which can't be had: only the members that this project calls.
using System.Linq;
using System.Security.Principal;

namespace Core.Web.Security.Principal
{
    public static class PrincipalExtensions
    {
        /// <summary>
        /// Состоит ли пользователь хотя бы в одной из ролей
        /// </summary>
        public static bool IsInRoles(this IPrincipal principal, params string[] roles)
        {
            return roles.Any(principal.IsInRole);
        }
    }
}
