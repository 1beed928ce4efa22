/*
 * Tests the role helpers: sections, buttons and a client-side validation rule that carry role
 * lists as data-val-role attributes. A role argument starting with "@" names an IRequiredRoleList
 * registered in the container, and the list for that target is joined with commas. Any other text
 * is used as it stands, and an empty argument adds no attribute. The constructor registers
 * OrderRoles under that name for every test.
 */
using System.IO;
using System.Linq;
using System.Web.Mvc;
using Infra.UI;
using Infra.UI.Filters.Standard.ClientSide;
using Microsoft.Practices.Unity;
using Xunit;

namespace Infra.Tests
{
    public class RequiredRoleTests
    {
        private class OrderRoles : IRequiredRoleList
        {
            /// <summary>
            /// Each target has its own fixed list, so the output shows which list was read.
            /// </summary>
            public string[] EditableRoles { get { return new[] { "Clerk", "Admin" }; } }
            public string[] EnabledRoles { get { return new[] { "Admin" }; } }
            public string[] VisibleRoles { get { return new[] { "Guest", "Clerk" }; } }
        }

        public RequiredRoleTests()
        {
            // It is registered under "OrderRoles", which the "@OrderRoles" arguments name.
            TestSupport.NewContainer().RegisterInstance<IRequiredRoleList>("OrderRoles", new OrderRoles());
        }

        [Fact]
        public void SectionsCarryRolesAndCloseOnce()
        {
            var writer = new StringWriter();
            var html = ViewSupport.NewHtmlHelper<object>(writer);
            // Editable and visible come from the registered list, giving "Clerk,Admin" and
            // "Guest,Clerk". Enabled is the literal "Admin", and the id comes from the attributes.
            using (var section = html.BeginRequiredRoleSection("@OrderRoles", "Admin", "@OrderRoles", new { id = "s" }))
            {
                section.EndRequiredRoleSection();
            }
            // The single-target sections use the literal "Boss" and the list's enabled roles,
            // while an empty role gives a bare div.
            html.BeginEditableRoleSection("Boss").EndRequiredRoleSection();
            html.BeginEnabledRoleSection("@OrderRoles").EndRequiredRoleSection();
            html.BeginVisibleRoleSection("").EndRequiredRoleSection();

            Assert.Equal("<div data-val-role-editable=\"Clerk,Admin\" data-val-role-enabled=\"Admin\" data-val-role-visible=\"Guest,Clerk\" id=\"s\"></div>"
                + "<div data-val-role-editable=\"Boss\"></div><div data-val-role-enabled=\"Admin\"></div><div></div>", writer.ToString());
        }

        [Fact]
        public void ButtonsCarryEnabledAndVisibleRoles()
        {
            var html = ViewSupport.NewHtmlHelper<object>(new StringWriter());

            // The explicit onclick "save()" and the submit type win over the onclick and type
            // passed in htmlattributes.
            Assert.Equal("<input data-val-role-enabled=\"Admin\" data-val-role-visible=\"Guest,Clerk\" id=\"b\" onclick=\"save()\" type=\"submit\" value=\"Save\"></input>",
                html.RequiredRoleButton(true, "Save", "@OrderRoles", "@OrderRoles", "save()", new { id = "b", onclick = "x()", type = "reset" }).ToString());
            // With the first argument false, the button type is "button".
            Assert.Equal("<input data-val-role-enabled=\"Boss\" type=\"button\" value=\"Go\"></input>", html.EnabledRoleButton(false, "Go", "Boss").ToString());
            Assert.Equal("<input data-val-role-visible=\"Guest,Clerk\" onclick=\"y()\" type=\"button\" value=\"Go\"></input>",
                html.VisibleRoleButton(false, "Go", "@OrderRoles", htmlattributes: new { onclick = "y()" }).ToString());
        }

        [Fact]
        public void ClientSideRuleNamesTheRolesPerTarget()
        {
            // Only the targets that are set become parameters, so there is no visible key.
            IClientValidatable attribute = new RequiredRoleClientSide { EditableRole = "@OrderRoles", EnabledRole = "Boss" };
            var rule = attribute.GetClientValidationRules(null, null).Single();

            Assert.Equal("role", rule.ValidationType);
            Assert.Equal(new[] { "editable", "enabled" }, rule.ValidationParameters.Keys.OrderBy(k => k));
            // The editable roles are resolved from the registered list, and the enabled role stays
            // literal.
            Assert.Equal("Clerk,Admin", rule.ValidationParameters["editable"]);
            Assert.Equal("Boss", rule.ValidationParameters["enabled"]);
        }
    }
}
