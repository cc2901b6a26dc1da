/*
 * Exercises the permission manager against a small module tree: inherited and denied rights,
 * default and dependent actions, role bypass, configuration errors and the Web API manager. Each
 * test builds its own manager from JSON, so no state is shared.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Web;
using System.Web.Query.Dynamic;
using DynamicPermissions.DynamicPermissions;
using DynamicPermissions.DynamicPermissions.Entity;
using Xunit;

namespace DynamicPermissions.Tests
{
    public class PermissionManagerTests
    {
        /// <summary>
        /// Catalog only groups Products and Categories; Orders owns a controller, and its Read
        /// right also opens Customers/List.
        /// </summary>
        private const string ModulesJson = @"[
            {""Name"": ""Catalog"", ""Childs"": [
                {""Name"": ""Products"", ""MainController"": ""Products""},
                {""Name"": ""Categories"", ""MainController"": ""Categories""}]},
            {""Name"": ""Orders"", ""MainController"": ""Orders"",
             ""Rights"": {""Read"": {""DependentMethods"": [{""Controller"": ""Customers"", ""Actions"": [""List""]}]}}}]";

        /// <summary>
        /// GetModulesStructure takes a file path, so the JSON goes to a temp file; finally deletes
        /// it even when parsing or construction throws.
        /// </summary>
        private static PermissionManager Manager(string modulesJson, ConcretePermission[] allow, ConcretePermission[] deny = null)
        {
            var path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, modulesJson);
                var modules = PermissionsManagersFactory.GetModulesStructure(path);
                return new PermissionManager(new Permissions {AllowRights = allow, DenyRights = deny}, modules);
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static PermissionManager SampleManager()
        {
            // The assertions below show the Catalog mask grants every checked right including
            // Delete. A DbConcretePermission and a plain ConcretePermission are mixed to show both
            // are accepted.
            return Manager(ModulesJson,
                           new ConcretePermission[]
                               {
                                   new DbConcretePermission {Module = "Catalog", maskRights = 15, module_id = 1},
                                   new ConcretePermission {Module = "Orders", maskRights = (int) RightTypes.Read}
                               },
                           new[] {new ConcretePermission {Module = "Products", maskRights = (int) RightTypes.Delete}});
        }

        /// <summary>
        /// Categories inherits all of Catalog's rights. The deny on Products removes only Delete
        /// and DeleteConfirmed. Read on Orders opens Details but not Create. Catalog has no
        /// controller, so it has no Index, and Account, which is outside the tree, stays open.
        /// </summary>
        [Fact]
        public void ChildInheritsParentRightsDenyWinsAndEachRightOpensItsDefaultActions()
        {
            var manager = SampleManager();
            foreach (var action in new[] {"Index", "Details", "Create", "Edit", "Delete", "DeleteConfirmed"})
            {
                Assert.True(manager.HasAccess("Categories", action), action);
            }
            foreach (var action in new[] {"Index", "Details", "Create", "Edit"})
            {
                Assert.True(manager.HasAccess("Products", action), action);
            }
            Assert.False(manager.HasAccess("Products", "Delete"));
            Assert.False(manager.HasAccess("Products", "DeleteConfirmed"));
            Assert.True(manager.HasAccess("Orders", "Details"));
            Assert.False(manager.HasAccess("Orders", "Create"));
            Assert.False(manager.HasAccess("Catalog", "Index"));
            Assert.True(manager.HasAccess("Account", "Login"));
        }

        /// <summary>
        /// Dependent methods open only the listed actions, so Customers/Index stays closed.
        /// </summary>
        [Fact]
        public void DependentMethodsOpenActionsOfAnotherController()
        {
            var manager = SampleManager();
            Assert.True(manager.HasAccess("Customers", "List"));
            Assert.False(manager.HasAccess("Customers", "Index"));
        }

        /// <summary>
        /// Module checks take an optional right; without one, Products passes on any inherited
        /// right. The unknown module Reports is refused.
        /// </summary>
        [Fact]
        public void ModuleAccessFollowsTheTree()
        {
            var manager = SampleManager();
            Assert.True(manager.HasAccess("Catalog", RightTypes.Delete));
            Assert.True(manager.HasAccess("Products"));
            Assert.False(manager.HasAccess("Products", RightTypes.Delete));
            Assert.False(manager.HasAccess("Orders", RightTypes.Edit));
            Assert.False(manager.HasAccess("Reports"));
        }

        /// <summary>
        /// With no allowed rights, the result rests on the current user's roles, so
        /// HttpContext.Current is set by hand; finally clears this static so later tests don't see
        /// it.
        /// </summary>
        [Fact]
        public void OnlyAnAdministratorPassesEveryCheck()
        {
            var manager = Manager(ModulesJson, null);
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
            try
            {
                HttpContext.Current.User = new GenericPrincipal(new GenericIdentity("clerk"), new[] {"User"});
                Assert.False(manager.HasAccess("Products", "Index"));
                Assert.False(manager.HasAccess("Catalog"));
                HttpContext.Current.User = new GenericPrincipal(new GenericIdentity("boss"), new[] {"Administrator"});
                Assert.True(manager.HasAccess("Products", "Delete"));
                Assert.True(manager.HasAccess("Catalog", RightTypes.Delete));
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// Allow and deny entries given together for Products make construction throw, and the
        /// message shows each entry's rights.
        /// </summary>
        [Fact]
        public void ConfigurationErrorsAreReported()
        {
            var error = Assert.Throws<DynamicPermissionException>(
                () => Manager(ModulesJson, new[] {new ConcretePermission {Module = "Products", maskRights = (int) RightTypes.Read}},
                              new[] {new ConcretePermission {Module = "Products", maskRights = (int) RightTypes.Delete}}));
            Assert.Contains("Allow = {Read}, Deny = {}", error.Message);
            Assert.Contains("Allow = {}, Deny = {Delete}", error.Message);

            // Empty modules JSON fails with ParseException from System.Web.Query.Dynamic.
            Assert.Throws<ParseException>(() => Manager("", null));

            // A module with neither controller nor children that is given rights throws;
            // Assert.Throws needs exactly Exception, not a subclass.
            Assert.Throws<Exception>(() => Manager(@"[{""Name"": ""Orphan""}]", new[] {new ConcretePermission {Module = "Orphan", maskRights = (int) RightTypes.Read}}));
        }

        /// <summary>
        /// The Web API manager lets any action through but grants no module.
        /// </summary>
        [Fact]
        public void WebApiManagerLetsEveryActionThroughAndShowsNoModule()
        {
            var manager = new WebApiPermissionsManagersFactory().GetManager();
            Assert.True(manager.HasAccess("Products", "Delete"));
            Assert.False(manager.HasAccess("Catalog"));
        }
    }
}
