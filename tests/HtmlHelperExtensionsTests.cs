/*
 * Checks the markup that the HtmlHelperExtensions methods produce by comparing exact strings. Some
 * tests first set global state the helpers read: site settings, the THEME app setting, the site
 * map provider and HttpContext.Current. The button test calls each button method by reflection, so
 * one body covers them all. The breadcrumb test sets HttpContext.Current and clears it again at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Reflection;
using System.Web.Mvc;
using System.Web.Routing;
using Infra.UI;
using Xunit;

namespace Infra.Tests
{
    public class HtmlHelperExtensionsTests
    {
        public class OrderModel
        {
            [Display(Name = "Order number")]
            public string OrderNo { get; set; }
        }

        [Fact]
        public void SmallHelpersWriteTheirMarkup()
        {
            var html = ViewSupport.NewHtmlHelper<object>(new StringWriter());
            // The test relies on constructing ConfigManager to install these settings for
            // GetPageTitle.
            new ConfigManager(new ConfigurationSettings { SiteTitle = "Infra" });
            TestSupport.SetAppSetting("THEME", "Blue");
            var routes = new RouteCollection();
            routes.MapRoute("Default", "{controller}/{action}/{id}", new { id = UrlParameter.Optional });
            // A helper with a Default route table, needed for ImageActionLink to build its URL.
            var routed = new HtmlHelper(html.ViewContext, html.ViewDataContainer, routes);

            // The page title follows the pattern "SiteTitle - page". With a null page, only the
            // site title is returned.
            Assert.Equal("Infra - Orders", html.GetPageTitle("Orders"));
            Assert.Equal("Infra", html.GetPageTitle(null));
            Assert.Equal("Blue", html.GetCurrentThemeName());
            // Truncate appends "..." only when the text is longer than the limit; "abc" at limit 3
            // stays as it is.
            Assert.Equal("abc...", html.Truncate("abcdef", 3));
            Assert.Equal("abc", html.Truncate("abc", 3));
            Assert.Equal("<div class=\"pnlSeparator separator\"></div>", html.Separator().ToString());
            Assert.Equal("<img alt=\"This is required field.\" src=\"/Content/Images/required.gif\" />", html.RequiredImage().ToString());
            // The "~" is resolved to the application root. This tag uses single quotes, unlike
            // Script.
            Assert.Equal("<link href='/Content/site.css' rel='stylesheet' type='text/css' />", html.Stylesheet("~/Content/site.css").ToString());
            Assert.Equal("<script src=\"/Scripts/app.js\" type=\"text/javascript\"></script>", html.Script("~/Scripts/app.js").ToString());
            Assert.Equal("<div class=\"clearer\"></div>", html.Clearer().ToString());
            // Attributes in the sixth argument go on the anchor and those in the seventh on the
            // img. The id 7 becomes the last route segment.
            Assert.Equal("<a class=\"go\" href=\"/Orders/Edit/7\"><img alt=\"Edit\" src=\"/i/edit.gif\" width=\"16\" /></a>",
                routed.ImageActionLink("/i/edit.gif", "Edit", "Edit", "Orders", new { id = 7 }, new { @class = "go" }, new { width = 16 }).ToString());
        }

        [Theory]
        [InlineData("LovButton", "btnLov", "btnLov")]
        [InlineData("AddButton", "btnAdd", "btnIcon btnAdd")]
        [InlineData("EditButton", "btnEdit", "btnIcon btnEdit")]
        [InlineData("DeleteButton", "btnDelete", "btnIcon btnDelete")]
        [InlineData("SaveButton", "btnSave", "btnIcon btnSave")]
        [InlineData("CancelButton", "btnCancel", "btnIcon btnCancel")]
        [InlineData("CopyButton", "btnCopy", "btnIcon btnCopy")]
        [InlineData("UserButton", "btnUser", "btnIcon btnUser")]
        [InlineData("LogButton", "btnLog", "btnIcon btnLog")]
        [InlineData("ExecButton", "btnExec", "btnIcon btnExec")]
        [InlineData("RotateLeftButton", "btnRotateLeft", "btnIcon btnRotateLeft")]
        [InlineData("RotateRightButton", "btnRotateRight", "btnIcon btnRotateRight")]
        public void ButtonsShareOneShape(string method, string id, string cssClass)
        {
            // Every button method takes the helper, an id, an onclick script and a tooltip, and
            // its id parameter defaults to the id in the test data.
            var html = ViewSupport.NewHtmlHelper<object>(new StringWriter());
            var button = typeof(HtmlHelperExtensions).GetMethod(method);
            Assert.Equal(id, button.GetParameters()[1].DefaultValue);

            var plain = button.Invoke(null, new object[] { html, id, "", null }).ToString();
            var tipped = button.Invoke(null, new object[] { html, "b1", "go()", "Tip" }).ToString();

            // LovButton is the only button without "btnIcon". An empty onclick is still written,
            // and a null tooltip leaves out title.
            Assert.Equal("<input class=\"" + cssClass + "\" id=\"" + id + "\" onclick=\"\" type=\"button\" value=\"\"></input>", plain);
            Assert.Equal("<input class=\"" + cssClass + "\" id=\"b1\" onclick=\"go()\" title=\"Tip\" type=\"button\" value=\"\"></input>", tipped);
        }

        [Fact]
        public void RequiredLabelForTakesTextFromArgumentOrMetadata()
        {
            var html = ViewSupport.NewHtmlHelper(new StringWriter(), new OrderModel());
            var image = "<img alt=\"This is required field.\" src=\"/Content/Images/required.gif\" />";

            // The label text comes from the Display name when the argument is null. Classes passed
            // in are appended to "required_on_label". The dictionary overload behaves the same
            // way.
            Assert.Equal("<span style=\"display:block;height:17px\">" + image + "<label class=\"required_on_label\" for=\"OrderNo\">Order number</label></span>",
                html.RequiredLabelFor(m => m.OrderNo, null).ToString());
            Assert.Equal("<span style=\"display:block;height:17px\">" + image + "<label class=\"required_on_label wide\" for=\"OrderNo\">No.</label></span>",
                html.RequiredLabelFor(m => m.OrderNo, "No.", new { @class = "wide" }).ToString());
            Assert.Equal("<span style=\"display:block;height:17px\">" + image + "<label class=\"required_on_label\" for=\"OrderNo\" title=\"t\">No.</label></span>",
                html.RequiredLabelFor(m => m.OrderNo, "No.", new Dictionary<string, object> { { "title", "t" } }).ToString());
        }

        [Fact]
        public void BreadcrumbFollowsTheSiteMapToTheCurrentRoute()
        {
            // A hosted site names its provider in Web.config; unhosted, Mono's SiteMap takes it from its field.
            typeof(System.Web.SiteMap).GetField("provider", BindingFlags.Static | BindingFlags.NonPublic)
                .SetValue(null, new TestSiteMapProvider("Data/Web.sitemap"));
            // Breadcrumb needs a current HttpContext; a SimpleWorkerRequest on "Order/Edit"
            // supplies one without a web server.
            System.Web.HttpContext.Current = new System.Web.HttpContext(new System.Web.Hosting.SimpleWorkerRequest("/", "", "Order/Edit", "", new StringWriter()));
            // Each call builds a fresh helper with only controller and action in the route data.
            Func<string, string, string> trail = (controller, action) =>
            {
                var html = ViewSupport.NewHtmlHelper<object>(new StringWriter());
                html.ViewContext.RouteData.Values["controller"] = controller;
                html.ViewContext.RouteData.Values["action"] = action;
                return html.Breadcrumb().ToString();
            };

            // Home is the only linked crumb. Later crumbs are plain text separated by
            // "&nbsp;&gt;&nbsp;", and a separator div follows the list.
            Assert.Equal("<ul class=\"breadCrumb\"><li><a href=\"/Home/Index\">Home</a></li>"
                + "<li>&nbsp;&gt;&nbsp;Sales</li><li>&nbsp;&gt;&nbsp;Orders</li><li>&nbsp;&gt;&nbsp;Edit order</li></ul>"
                + "<div class=\"breadCrumbSep\"></div>", trail("Order", "Edit"));
            // A page whose own node has children: its trail ends at that node, at any level.
            Assert.Contains("<li>&nbsp;&gt;&nbsp;Sales</li><li>&nbsp;&gt;&nbsp;Orders</li></ul>", trail("Order", "List"));
            // The trail stops right after the top level for Report/Index.
            Assert.Contains("<a href=\"/Home/Index\">Home</a></li><li>&nbsp;&gt;&nbsp;Reports</li></ul>", trail("Report", "Index"));
            // Cleared so that later tests in this domain do not see this request's context.
            System.Web.HttpContext.Current = null;
        }
    }
}
