/*
 * Opens a whole panel: an outer div with class panel and, unless only the start tag is wanted, a
 * complete header and an opened body, all written straight to the view's writer. The returned
 * JalnoroPanel closes with a clearer div and one closing div, as EndJalnoroPanel here does. The
 * public overloads differ only in which of title, attributes and collapsed state they pass on.
 */
using System.Collections.Generic;
using System.Web.Mvc;
using System.Web.Routing;

namespace Infra.UI
{
    public static class JalnoroPanelExtensions
    {

        public static JalnoroPanel BeginJalnoroPanel(this HtmlHelper htmlHelper, string title, bool collapsed=false)
        {
            return JalnoroPanelHelper(htmlHelper, false, title, collapsed, new RouteValueDictionary());
        }

        /// <summary>
        /// A call with just a bool resolves to this overload, since C# prefers the candidate that
        /// needs no default arguments.
        /// </summary>
        public static JalnoroPanel BeginJalnoroPanel(this HtmlHelper htmlHelper, bool startTagOnly)
        {
            return JalnoroPanelHelper(htmlHelper, startTagOnly, null, false, new RouteValueDictionary() );
        }

        public static JalnoroPanel BeginJalnoroPanel(this HtmlHelper htmlHelper, bool startTagOnly, object htmlAttributes = null, bool collapsed = false)
        {
            return JalnoroPanelHelper(htmlHelper, startTagOnly, null, collapsed, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }

        public static JalnoroPanel BeginJalnoroPanel(this HtmlHelper htmlHelper, bool startTagOnly, string title = null, object htmlAttributes = null, bool collapsed=false)
        {
            return JalnoroPanelHelper(htmlHelper, startTagOnly, title, collapsed, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes));
        }
        

        private static JalnoroPanel JalnoroPanelHelper(this HtmlHelper htmlHelper, bool startTagOnly, string title, bool collapsed, IDictionary<string, object> htmlAttributes)
        {
            TagBuilder panelBuilder = new TagBuilder("div");
            // Attributes are merged before the panel class is added, so a caller's class is
            // combined with panel instead of being replaced.
            panelBuilder.MergeAttributes(htmlAttributes);
            panelBuilder.AddCssClass("panel");

            htmlHelper.ViewContext.Writer.Write(panelBuilder.ToString(TagRenderMode.StartTag));

            if (!startTagOnly)
            {
                // The header is opened and closed at once, with the collapsed flag choosing its
                // icon. The body is left open for the panel's content.
                JalnoroPanelHeaderExtensions.BeginJalnoroPanelHeader(htmlHelper.ViewContext.Writer, collapsed, title);
                JalnoroPanelHeaderExtensions.EndJalnoroPanelHeader(htmlHelper.ViewContext.Writer);
                JalnoroPanelBodyExtensions.BeginJalnoroPanelBody(htmlHelper.ViewContext.Writer, collapsed);
            }

            return new JalnoroPanel(htmlHelper.ViewContext, startTagOnly);
        }
        

        public static void EndJalnoroPanel(this HtmlHelper htmlHelper)
        {
            htmlHelper.ViewContext.Writer.Write("<div class=\"clearer\"></div></div>");
        }
    }
}
