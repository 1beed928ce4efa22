/*
 * Opens and closes a panel body div. Both begin overloads build the same start tag: a div with
 * class panel_body and a display style set from the collapsed flag. The HtmlHelper overload writes
 * it to the view and returns a JalnoroPanelBody whose disposal closes it. The TextWriter overload
 * only writes the tag, so its caller must close it with EndJalnoroPanelBody.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Web.Mvc;
using System.Web.Routing;

namespace Infra.UI
{
    public static class JalnoroPanelBodyExtensions
    {

        public static JalnoroPanelBody BeginJalnoroPanelBody(this HtmlHelper htmlHelper, bool collapsed=false)
        {
            return JalnoroPanelBodyHelper(htmlHelper, new RouteValueDictionary(), collapsed);
        }

        /// <summary>
        /// Used by JalnoroPanelExtensions when it builds a whole panel, where the header and body
        /// are written straight to the writer.
        /// </summary>
        public static void BeginJalnoroPanelBody(TextWriter writer, bool collapsed=false)
        {
            JalnoroPanelBodyHelper(writer, collapsed, new RouteValueDictionary());
        }


        private static JalnoroPanelBody JalnoroPanelBodyHelper(this HtmlHelper htmlHelper, IDictionary<string, object> htmlAttributes, bool collapsed)
        {

            TagBuilder tagBuilder = BuildJalnoroPanelBodyTag(collapsed, htmlAttributes);
            htmlHelper.ViewContext.Writer.Write(tagBuilder.ToString(TagRenderMode.StartTag));

            return new JalnoroPanelBody(htmlHelper.ViewContext);
        }

        private static void JalnoroPanelBodyHelper(TextWriter writer, bool collapsed, IDictionary<string, object> htmlAttributes)
        {

            TagBuilder tagBuilder = BuildJalnoroPanelBodyTag(collapsed, htmlAttributes);
            writer.Write(tagBuilder.ToString(TagRenderMode.StartTag));
        }


        private static TagBuilder BuildJalnoroPanelBodyTag(bool collapsed, IDictionary<string, object> htmlAttributes)
        {
            TagBuilder panelBuilder = new TagBuilder("div");
            panelBuilder.AddCssClass("panel_body");
            // Collapsed bodies get display:none and open ones get display:block; for example,
            // collapsed true gives style="display:none".
            panelBuilder.MergeAttribute("style","display:" + (collapsed ? "none":"block"));
            // Merging without replacement means caller attributes cannot override the class or
            // style set above.
            panelBuilder.MergeAttributes(htmlAttributes);
            return panelBuilder;

        }


        public static void EndJalnoroPanelBody(this HtmlHelper htmlHelper)
        {
            htmlHelper.ViewContext.Writer.Write("</div>");
        }

        public static void EndJalnoroPanelBody(TextWriter writer)
        {
            writer.Write("</div>");
        }
    }
}
