/*
 * Answers the login action with plain text; the tests expect Account/Login to be reachable without
 * any module rights.
 */
using System.Web.Mvc;

namespace Example.Controllers
{
    public class AccountController : Controller
    {
        public ActionResult Login()
        {
            return Content("Login page");
        }
    }
}
