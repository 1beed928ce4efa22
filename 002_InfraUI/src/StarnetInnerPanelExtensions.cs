/*
 * Opens a div with class inner_panel and writes its start tag to the view writer. Unless
 * startTagOnly is set, it then writes a complete header (title always shown) and opens a panel
 * body through JalnoroInnerPanelBodyExtensions, passing shipWaterMark on. It returns a
 * JalnoroInnerPanel built from the ViewContext and the startTagOnly flag. EndStarnetInnerPanel
 * writes one closing tag for the outer div.
 */
using System.Collections.Generic;
using System.Web.Mvc;

namespace Infra.UI
{
    public static class StarnetInnerPanelExtensions
    {
        public static JalnoroInnerPanel BeginStarnetInnerPanel(this HtmlHelper htmlHelper, bool startTagOnly, string title = null, bool shipWaterMark = false)
        {
            // An empty dictionary means no extra attributes.
            return StarnetInnerPanelHelper(htmlHelper, startTagOnly, title, new System.Web.Routing.RouteValueDictionary(), shipWaterMark);
        }

        public static JalnoroInnerPanel BeginStarnetInnerPanel(this HtmlHelper htmlHelper, bool startTagOnly, object htmlAttributes, string title = null, bool shipWaterMark = false)
        {
            return StarnetInnerPanelHelper(htmlHelper, startTagOnly, title, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes), shipWaterMark);
        }

        private static JalnoroInnerPanel StarnetInnerPanelHelper(this HtmlHelper htmlHelper, bool startTagOnly, string title, IDictionary<string, object> htmlAttributes, bool shipWaterMark)
        {
            var divBuilder = new TagBuilder("div");
            divBuilder.AddCssClass("inner_panel");
            // AddCssClass runs first, and MergeAttributes keeps existing keys, so a class value in
            // htmlAttributes is not applied to the panel div.
            divBuilder.MergeAttributes(htmlAttributes);
            htmlHelper.ViewContext.Writer.Write(divBuilder.ToString(TagRenderMode.StartTag));

            if (false == startTagOnly)
            {
                StarnetInnerPanelHeaderExtensions.BeginStarnetInnerPanelHeader(htmlHelper.ViewContext.Writer, title);
                StarnetInnerPanelHeaderExtensions.EndStarnetInnerPanelHeader(htmlHelper.ViewContext.Writer);

                JalnoroInnerPanelBodyExtensions.BeginJalnoroInnerPanelBody(htmlHelper.ViewContext.Writer, shipWaterMark);
            }
            return new JalnoroInnerPanel(htmlHelper.ViewContext, startTagOnly);
        }

        /// <summary>
        /// Writes a single "&lt;/div&gt;"; it does not close a body or header opened in between.
        /// </summary>
        public static void EndStarnetInnerPanel(this HtmlHelper htmlHelper)
        {
            htmlHelper.ViewContext.Writer.Write("</div>");
        }
    }
}
