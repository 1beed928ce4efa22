/*
 * Renders the panel, field-wrap and related block helpers through an HtmlHelper that writes into a
 * string, then checks the markup. Blocks lists one case per way of closing a block: an End call
 * inside a using block, an End extension with no using, or a block object built directly. A theory
 * runs each case and counts div tags to check that every opened div is closed exactly once.
 * PanelAndFieldWrapMarkup compares the full markup of a default panel and two field wraps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using Infra.UI;
using Xunit;

namespace Infra.Tests
{
    public class PanelTests
    {
        /// <summary>
        /// Each call uses a new writer, so the returned markup holds only what the given action
        /// wrote.
        /// </summary>
        private static string Render(Action<HtmlHelper<object>> write)
        {
            var writer = new StringWriter();
            write(ViewSupport.NewHtmlHelper<object>(writer));
            return writer.ToString();
        }

        /// <summary>
        /// Each block is closed by a using block around its own End call, or by the End extension.
        /// </summary>
        public static IEnumerable<object[]> Blocks()
        {
            // Keys name the cases in failure messages. A case that calls End inside a using block
            // checks that the later Dispose does not close its div a second time. The
            // StarnetInnerPanelBody and MvcPanel cases write their own opening divs, one and
            // three, because those objects are built directly and only close.
            var blocks = new Dictionary<string, Action<HtmlHelper<object>>>
            {
                { "JalnoroPanel", h => { using (var p = h.BeginJalnoroPanel("T", true)) { p.EndJalnoroPanel(); } } },
                { "JalnoroPanel start tag", h => { using (var p = h.BeginJalnoroPanel(true)) { p.EndJalnoroPanel(); } } },
                { "JalnoroPanel start tag, End", h => { h.BeginJalnoroPanel(true, new { @class = "c" }); h.EndJalnoroPanel(); } },
                { "PanelHeader", h => { using (var p = h.BeginJalnoroPanelHeader()) { p.EndJalnoroPanelHeader(); } } },
                { "PanelHeader, End", h => { h.BeginJalnoroPanelHeader(); h.EndJalnoroPanelHeader(); } },
                { "PanelBody", h => { using (var p = h.BeginJalnoroPanelBody(true)) { p.EndJalnoroPanelBody(); } } },
                { "InnerPanel", h => { using (var p = h.BeginStarnetInnerPanel(false, "T", true)) { p.EndJalnoroInnerPanel(); } } },
                { "InnerPanel start tag, End", h => { h.BeginStarnetInnerPanel(true, new { id = "i" }); h.EndStarnetInnerPanel(); } },
                { "InnerPanelHeader", h => { using (var p = h.BeginJalnoroInnerPanelHeader()) { p.EndJalnoroInnerPanelHeader(); } } },
                { "InnerPanelBody", h => { using (var p = h.BeginJalnoroInnerPanelBody(true)) { p.EndJalnoroInnerPanelBody(); } } },
                { "InnerPanelBody, End", h => { h.BeginJalnoroInnerPanelBody(); h.EndJalnoroInnerPanelBody(); } },
                { "HelperPanel", h => { using (var p = h.BeginJalnoroHelperPanel("help", 1, 300, 400, "Help")) { p.EndJalnoroHelperPanel(); } } },
                { "HelperPanel, End", h => { h.BeginJalnoroHelperPanel("help", 1, 300, 400, "Help"); h.EndJalnoroHelperPanel(); } },
                { "MenuPanel", h => { using (var p = h.BeginJalnoroMenuPanel()) { p.EndJalnoroHelperPanel(); } } },
                { "FieldWrap required on label", h => { using (var p = h.BeginJalnoroFieldWrap("L", "f", null, true, false)) { p.EndStarnetFieldWrap(); } } },
                { "FieldWrap required on field, End", h => { h.BeginJalnoroFieldWrap("L", "f", null, false, true, true); h.EndJalnoroFieldWrap(); } },
                { "FieldWrap left label", h => { using (var p = h.BeginJalnoroFieldWrap("L", "f", null, LabelOrientation.Left)) { p.EndStarnetFieldWrap(); } } },
                { "StarnetPanelHeader", h => { using (var p = h.BeginStarnetPanelHeader("T")) { p.EndJalnoroPanelHeader(); } } },
                { "StarnetPanelHeader, End", h => { h.BeginStarnetPanelHeader("T", collapsed: true); h.EndStarnetPanelHeader(); } },
                { "StarnetInnerPanelHeader", h => { using (var p = h.BeginStarnetInnerPanelHeader("T")) { p.EndJalnoroInnerPanelHeader(); } } },
                { "StarnetInnerPanelHeader, End", h => { h.BeginStarnetInnerPanelHeader(showTitle: false); h.EndStarnetInnerPanelHeader(); } },
                { "StarnetInnerPanelBody", h => { h.ViewContext.Writer.Write("<div class=\"inner_panel_body\">"); using (var p = new StarnetInnerPanelBody(h.ViewContext)) { p.EndStarnetInnerPanelBody(); } } },
                { "MvcPanel", h => { h.ViewContext.Writer.Write("<div><div><div>"); using (var p = new MvcPanel(h.ViewContext.Writer)) { p.EndPanel(); } } },
            };
            // Each case is yielded as name and action, the argument pair the theory takes.
            foreach (var block in blocks)
            {
                yield return new object[] { block.Key, block.Value };
            }
        }

        [Theory]
        [MemberData(nameof(Blocks))]
        public void BlocksCloseEveryDivOnce(string name, Action<HtmlHelper<object>> write)
        {
            var markup = Render(write);
            var depth = 0;
            // The pattern matches "<div" and "</div" but not longer tag names; group 1 holds the
            // slash of a closing tag.
            foreach (Match tag in Regex.Matches(markup, "<(/?)div\\b"))
            {
                // An opening tag adds one and a closing tag subtracts one. For example,
                // "<div><div></div></div>" goes 1, 2, 1, 0.
                depth += tag.Groups[1].Value.Length == 0 ? 1 : -1;
                // A negative depth means a div was closed before it was opened, and the message
                // shows the case and its markup.
                Assert.True(depth >= 0, name + ": " + markup);
            }
            // Ending at zero means every opened div was closed once.
            Assert.True(depth == 0, name + ": " + markup);
        }

        [Fact]
        public void PanelAndFieldWrapMarkup()
        {
            // A panel with only a title renders a header with the collapse icon and an h2, a
            // divider, a visible body holding the written content and a clearer. Disposing it
            // closes the body and the panel.
            Assert.Equal("<div class=\"panel\"><div class=\"panel_header\"><a class=\"panel_icon\"><img src=\"../Common/Content/MvcSite/images/minus.gif\" alt=\"\" title=\"Collapse this panel\" /></a>"
                + "<h2>T</h2></div><div class=\"panel_divider\"></div><div class=\"panel_body\" style=\"display:block\">x</div><div class=\"clearer\"></div></div>",
                Render(h => { using (h.BeginJalnoroPanel("T")) { h.ViewContext.Writer.Write("x"); } }));

            // {0} takes the extra class of the required image, which is empty for the image after
            // the label.
            var required = "<img alt=\"This is required field.\" class=\"required{0}\" src=\"/Content/images/bg_transparent.gif\" />";
            // With the flags set, the wrap gets required_padding and the id from htmlAttributes. A
            // required image with required_on_label_img goes before the label, which is marked
            // required, and a plain required image goes after it, before the content.
            Assert.Equal("<div class=\"required_padding field_wrap\" id=\"w\">" + string.Format(required, " required_on_label_img")
                + "<label class=\"required_on_label required_padding\" for=\"f\">L</label>" + string.Format(required, "") + "x</div>",
                Render(h => { using (h.BeginJalnoroFieldWrap("L", "f", new { id = "w" }, true, true, true)) { h.ViewContext.Writer.Write("x"); } }));
            // A left label gets label_left_display and no required image, and an empty using block
            // still closes the wrap.
            Assert.Equal("<div class=\"field_wrap\"><label class=\"label_left_display\" for=\"f\">L</label></div>",
                Render(h => { using (h.BeginJalnoroFieldWrap("L", "f", null, LabelOrientation.Left)) { } }));
        }
    }
}
