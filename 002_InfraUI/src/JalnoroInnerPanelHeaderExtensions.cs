/*
 * Opens an inner panel header div with class inner_panel_header. Through an HtmlHelper it returns
 * a JalnoroInnerPanelHeader whose disposal closes the div; on a TextWriter it leaves the div
 * open. The End overloads write the closing div followed by the two inner panel divider divs, the
 * same markup the returned object writes, so views can close the header either way.
 */
using System.Collections.Generic;
using System.IO;
using System.Web.Mvc;
using System.Web.Routing;

namespace Infra.UI
{
    public static class JalnoroInnerPanelHeaderExtensions
    {
        /// <summary>
        /// Coding following same way Telerik's HtmlHelper methods, like BeginForm(), but it is used for Wrapping a Page by HTML tags (div)
        /// So instead of Html.BeginForm(), now Html.BeginJalnoroInnerPanelHeader()
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <returns></returns>
        public static JalnoroInnerPanelHeader BeginJalnoroInnerPanelHeader(this HtmlHelper htmlHelper)
        {
            return JalnoroInnerPanelHeaderHelper(htmlHelper, new RouteValueDictionary());
        }

        public static void BeginJalnoroInnerPanelHeader(TextWriter writer, bool collapsed=false, string title =null)
        {
            JalnoroInnerPanelHeaderHelper(writer, new RouteValueDictionary());
        }


        private static JalnoroInnerPanelHeader JalnoroInnerPanelHeaderHelper(this HtmlHelper htmlHelper, IDictionary<string, object> htmlAttributes)
        {
            TagBuilder panelBuilder = BuildJalnoroInnerPanelHeaderTag(htmlAttributes);
            htmlHelper.ViewContext.Writer.Write(panelBuilder.ToString(TagRenderMode.StartTag));

            // The returned object holds the view context, so its close goes to the same writer as
            // the start tag.
            return new JalnoroInnerPanelHeader(htmlHelper.ViewContext);
        }

        private static void JalnoroInnerPanelHeaderHelper(TextWriter writer, IDictionary<string, object> htmlAttributes)
        {
            TagBuilder panelBuilder = BuildJalnoroInnerPanelHeaderTag(htmlAttributes);
            writer.Write(panelBuilder.ToString(TagRenderMode.StartTag));
        }


        private static TagBuilder BuildJalnoroInnerPanelHeaderTag(IDictionary<string, object> htmlAttributes)
        {
            TagBuilder panelBuilder = new TagBuilder("div");
            panelBuilder.AddCssClass("inner_panel_header");
            // Merged after the class is set and without replacement, so a caller-supplied class or
            // other duplicate key does not change the header's own attributes.
            panelBuilder.MergeAttributes(htmlAttributes);
            return panelBuilder;


        }

        public static void EndJalnoroInnerPanelHeader(this HtmlHelper htmlHelper)
        {
            htmlHelper.ViewContext.Writer.Write("</div>");
            // The dividers follow the closed header as siblings, written in one string in the
            // order divider1, then divider2.
            htmlHelper.ViewContext.Writer.Write("<div class=\"inner_panel_divider1\"></div><div class=\"inner_panel_divider2\"></div>");
        }

        public static void EndJalnoroInnerPanelHeader(TextWriter writer)
        {
            writer.Write("</div>");
            writer.Write("<div class=\"inner_panel_divider1\"></div><div class=\"inner_panel_divider2\"></div>");
        }
    }
}
