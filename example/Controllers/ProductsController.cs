/*
 * Sample product actions that each return plain text, so reaching one shows the request got
 * through the permission check. Index builds its menu by keeping only the modules the current user
 * may access.
 */
using System.Linq;
using System.Web.Mvc;
using DynamicPermissions.DynamicPermissions;

namespace Example.Controllers
{
    public class ProductsController : Controller
    {
        /// <summary>
        /// Module names tested one by one in Index; their order here sets the order of the listed
        /// menu.
        /// </summary>
        private static readonly string[] Menu = {"Catalog", "Products", "Orders"};

        public ActionResult Index()
        {
            // Where keeps only modules that pass HasAccess, so a user with none sees nothing after
            // "Menu: ".
            return Content("Products. Menu: " + string.Join(", ", Menu.Where(module => PermissionHelper.HasAccess(module))));
        }

        public ActionResult Details(int? id)
        {
            return Content("Product details");
        }

        public ActionResult Create()
        {
            return Content("Product created");
        }

        public ActionResult Edit(int? id)
        {
            return Content("Product edited");
        }

        public ActionResult Delete(int? id)
        {
            return Content("Product deleted");
        }
    }
}
