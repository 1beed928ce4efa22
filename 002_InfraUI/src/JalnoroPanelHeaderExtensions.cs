/*
 * Writes a panel header: a div with class panel_header holding an icon link and, on the TextWriter
 * path, an h2 title. Ending the header adds a divider. The HtmlHelper overload leaves the header
 * open and returns a JalnoroPanelHeader that closes it. The TextWriter overload, used by
 * JalnoroPanelExtensions, writes the same kind of header and returns nothing.
 * EndJalnoroPanelHeader writes the header's closing div followed by the panel_divider.
 */
using System.Collections.Generic;
using System.IO;
using System.Web.Mvc;
using System.Web.Routing;

namespace Infra.UI
{
    public static class JalnoroPanelHeaderExtensions
    {

        public static JalnoroPanelHeader BeginJalnoroPanelHeader(this HtmlHelper htmlHelper)
        {
            // Always expanded and untitled: it passes collapsed false and a null title.
            return JalnoroPanelHeaderHelper(htmlHelper, new RouteValueDictionary(), false, null);
        }

        public static void BeginJalnoroPanelHeader(TextWriter writer, bool collapsed=false, string title =null)
        {
            JalnoroPanelHeaderHelper(writer, new RouteValueDictionary(), collapsed, title);
        }


        private static JalnoroPanelHeader JalnoroPanelHeaderHelper(this HtmlHelper htmlHelper, IDictionary<string, object> htmlAttributes, bool collapsed, string title)
        {
            TagBuilder tagBuilder = BuildJalnoroPanelHeaderTag(htmlAttributes);
            htmlHelper.ViewContext.Writer.Write(tagBuilder.ToString(TagRenderMode.StartTag));
            htmlHelper.ViewContext.Writer.Write("<a class=\"panel_icon\">");
            // The icon path depends on the route's Action value. For Action Home it is
            // Common/Content/MvcSite/images/plus.gif, relative to the current folder; for any
            // other action it is ../Common/Content/MvcSite/images/plus.gif, one folder up.
            // Collapsed picks the plus icon with an Expand title, otherwise the minus icon with a
            // Collapse title.
            if (collapsed)
                htmlHelper.ViewContext.Writer.Write("<img src=\"" + ((string)htmlHelper.ViewContext.RouteData.Values["Action"] == "Home" ? "Common/Content/MvcSite/images/plus.gif" : "../Common/Content/MvcSite/images/plus.gif") + "\" alt=\"\" title=\"Expand this panel\" />");
            else
                htmlHelper.ViewContext.Writer.Write("<img src=\"" + ((string)htmlHelper.ViewContext.RouteData.Values["Action"] == "Home" ? "Common/Content/MvcSite/images/minus.gif" : "../Common/Content/MvcSite/images/minus.gif") + "\" alt=\"\" title=\"Collapse this panel\" />");
            htmlHelper.ViewContext.Writer.Write("</a>");


            return new JalnoroPanelHeader(htmlHelper.ViewContext);
        }

        private static void JalnoroPanelHeaderHelper(TextWriter writer, IDictionary<string, object> htmlAttributes, bool collapsed, string title)
        {
            TagBuilder tagBuilder = BuildJalnoroPanelHeaderTag(htmlAttributes);
            writer.Write(tagBuilder.ToString(TagRenderMode.StartTag));
            
            writer.Write("<a class=\"panel_icon\">");
            // This path always uses the ../ image folder, whatever the route.
            if (collapsed)
                writer.Write("<img src=\"../Common/Content/MvcSite/images/plus.gif\" alt=\"\" title=\"Expand this panel\" />");
            else
                writer.Write("<img src=\"../Common/Content/MvcSite/images/minus.gif\" alt=\"\" title=\"Collapse this panel\" />");
            writer.Write("</a>");

            // A null title writes no heading, but an empty string still writes an empty h2.
            if (title != null)
                writer.Write("<h2>" + title + "</h2>");
        }


        private static TagBuilder BuildJalnoroPanelHeaderTag(IDictionary<string, object> htmlAttributes)
        {
            TagBuilder panelHeaderBuilder = new TagBuilder("div");
            panelHeaderBuilder.AddCssClass("panel_header");
            panelHeaderBuilder.MergeAttributes(htmlAttributes);
            return panelHeaderBuilder;
        }

        public static void EndJalnoroPanelHeader(this HtmlHelper htmlHelper)
        {
            htmlHelper.ViewContext.Writer.Write("</div>");
            htmlHelper.ViewContext.Writer.Write("<div class=\"panel_divider\"></div>");
        }

        public static void EndJalnoroPanelHeader(TextWriter writer)
        {
            writer.Write("</div>");
            writer.Write("<div class=\"panel_divider\"></div>");
        }
    }
}
