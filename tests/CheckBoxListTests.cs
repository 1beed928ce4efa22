/*
 * Checks the markup of CheckBoxListFor and CheckBoxList and the CheckBoxRequired validation rule.
 * Rendered HTML is compared as whole strings or prefixes, so attribute order, line breaks and
 * wrapper tags all matter. The tests show which source decides the checked boxes: the model value,
 * the items' own Selected flags, or posted ModelState values.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Web.Mvc;
using Infra.Helper.Common;
using Infra.Helper.Error;
using Infra.UI;
using Xunit;

namespace Infra.Tests
{
    public class CheckBoxListTests
    {
        public class UserModel
        {
            /// <summary>
            /// [Required] is what makes the expected markup carry data-val-required once client
            /// validation is switched on.
            /// </summary>
            [Required]
            public string[] Roles { get; set; }
        }

        private static SelectListItem[] Items()
        {
            return new[] { new SelectListItem { Text = "Admin", Value = "a" }, new SelectListItem { Text = "Clerk", Value = "c", Selected = true } };
        }

        [Fact]
        public void CheckBoxListForChecksTheModelValue()
        {
            // The model value "A" matches the item value "a" and checks Admin, while Clerk's own
            // Selected=true is ignored. The match ignores case, and the model value wins over the
            // item flag.
            var html = ViewSupport.NewHtmlHelper(new StringWriter(), new UserModel { Roles = new[] { "A" } });
            html.ViewContext.ClientValidationEnabled = true;
            html.ViewContext.UnobtrusiveJavaScriptEnabled = true;

            // Each item renders as a span holding an input and a label, with ids suffixed _0 and
            // _1, and a newline after each. The Replace turns Windows line endings into "\n" so
            // the comparison holds on any platform.
            Assert.Equal("<span class=\"checklistbox\" data-val=\"true\" data-val-required=\"The Roles field is required.\" id=\"Roles\" name=\"Roles\">"
                + "<span><input checked=\"checked\" id=\"Roles_0\" name=\"Roles\" type=\"checkbox\" value=\"a\" /><label for=\"Roles_0\">Admin</label></span>\n"
                + "<span><input id=\"Roles_1\" name=\"Roles\" type=\"checkbox\" value=\"c\" /><label for=\"Roles_1\">Clerk</label></span>\n</span>",
                html.CheckBoxListFor(m => m.Roles, Items()).ToString().Replace("\r\n", "\n"));
        }

        [Fact]
        public void CheckBoxListTakesItemsFromViewDataAndCheckedFromModelState()
        {
            var html = ViewSupport.NewHtmlHelper<object>(new StringWriter());
            html.ViewContext.ViewData["Groups"] = Items();
            // Position.Vertical switches the wrappers from span to div, and the extra class "wide"
            // is appended after "checklistbox".
            var vertical = html.CheckBoxList("Groups", null, new { @class = "wide" }, Position.Vertical).ToString();
            // The list came from ViewData: its own Selected flags stand.
            Assert.StartsWith("<div class=\"checklistbox wide\" id=\"Groups\" name=\"Groups\"><div><input id=\"Groups_0\"", vertical);
            Assert.Contains("<div><input checked=\"checked\" id=\"Groups_1\"", vertical);

            // The posted value "c" in ModelState decides which box is checked. The model error
            // puts input-validation-error in front of the class list.
            html.ViewContext.ViewData.ModelState.SetModelValue("Groups", new ValueProviderResult(new[] { "c" }, "c", CultureInfo.InvariantCulture));
            html.ViewContext.ViewData.ModelState.AddModelError("Groups", "Pick one");
            var posted = html.CheckBoxList("Groups", Items()).ToString();
            Assert.StartsWith("<span class=\"input-validation-error checklistbox\"", posted);
            Assert.Contains("<span><input id=\"Groups_0\"", posted);
            Assert.Contains("<span><input checked=\"checked\" id=\"Groups_1\"", posted);
        }

        [Fact]
        public void CheckBoxRequiredWantsOneItem()
        {
            // Accepts an array or an EntityCollection with at least one item. Empty or null fails,
            // and a value that is not a collection throws a BaseException.
            var rule = new CheckBoxRequiredAttribute();
            Assert.True(rule.IsValid(new[] { "a" }));
            Assert.False(rule.IsValid(new string[0]));
            Assert.True(rule.IsValid(new EntityCollection<string> { "a" }));
            Assert.False(rule.IsValid(new EntityCollection<string>()));
            Assert.False(rule.IsValid(null));
            Assert.Throws<BaseException>(() => rule.IsValid(1));
        }
    }
}
