/*
 * Writes the header of a collapsible panel into a view. The begin methods write an opening div
 * with class panel_hd, an optional h3 title and an optional expand/collapse link, and they leave
 * that div open; EndStarnetPanelHeader closes it and adds an empty panel_divider div. The
 * HtmlHelper path writes to the view context's writer and returns a JalnoroPanelHeader for that
 * context. The TextWriter path returns nothing and must be closed with the TextWriter overload of
 * EndStarnetPanelHeader. Both paths share WriteStarnetPanelHeaderTag, so the markup is the same.
 */
using System;
using System.Web.Mvc;
using System.IO;

namespace Infra.UI
{
    /// <summary>
    /// Starnet custom extension for panel headers.
    /// </summary>
    public static class StarnetPanelHeaderExtensions
    {
        /// <summary>
        /// Begin a new panel header along with title
        /// </summary>
        /// <param name="htmlHelper">HtmlHelper</param>
        /// <param name="title">Title string</param>
        /// <param name="showTitle">if title should be showed</param>
        /// <param name="collapsible">if panel is collapsible</param>
        /// <param name="collapsed">if panel already collapsed</param>
        /// <returns>StarnetPanelHeader</returns>
        public static JalnoroPanelHeader BeginStarnetPanelHeader(
            this HtmlHelper htmlHelper,
            string title = null,
            bool showTitle = true,
            bool collapsible = true,
            bool collapsed = false)
        {
            // The defaults give a titled, collapsible, expanded header; a null title still writes
            // an empty h3.
            return StarnetPanelHeaderHelper(htmlHelper, title, showTitle, collapsible, collapsed);
        }

        /// <summary>
        /// Begin a new panel header along with title with write in particular context
        /// </summary>
        /// <param name="writer">TextWrite</param>
        /// <param name="collapsed">if panel already collapsed</param>
        /// <param name="title">Title string</param>
        public static void BeginStarnetPanelHeader(TextWriter writer,
            bool collapsed,
            string title = null)
        {
            // This overload always shows the title and the toggle link; only the collapsed state
            // and the title vary.
            StarnetPanelHeaderHelper(writer, title, true, true, collapsed);
        }

        #region Private extension implementation methods for panelheader

        /// <summary>
        /// Helper method containing central logic to initialize
        /// panel header
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="title"></param>
        /// <param name="showTitle"></param>
        /// <param name="collapsible"></param>
        /// <param name="collapsed"></param>
        /// <returns></returns>
        private static JalnoroPanelHeader StarnetPanelHeaderHelper(
            this HtmlHelper htmlHelper,
            string title,
            bool showTitle,
            bool collapsible,
            bool collapsed)
        {
            // The tag is written before the returned object exists, so the opening markup is
            // already in the output even if the caller drops the result.
            TextWriter writer = htmlHelper.ViewContext.Writer;
            WriteStarnetPanelHeaderTag(writer, title, showTitle, collapsible, collapsed);

            return new JalnoroPanelHeader(htmlHelper.ViewContext);
        }

        /// <summary>
        /// Helper method containing central logic to initialize
        /// panel header with particular TextWriter
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="title"></param>
        /// <param name="showTitle"></param>
        /// <param name="collapsible"></param>
        /// <param name="collapsed"></param>
        private static void StarnetPanelHeaderHelper(
            TextWriter writer,
            string title,
            bool showTitle,
            bool collapsible,
            bool collapsed = false)
        {
            WriteStarnetPanelHeaderTag(writer, title, showTitle, collapsible, collapsed);
        }

        /// <summary>
        /// Core method to build panel header html tag structure
        /// </summary>
        /// <param name="writer">TextWriter</param>
        /// <param name="title">Title string</param>
        /// <param name="showTitle">if title should be showed or not</param>
        /// <param name="collapsible">if panel is collapsible</param>
        /// <param name="collapsed">if panel is already collapsed</param>
        private static void WriteStarnetPanelHeaderTag(
            TextWriter writer,
            string title,
            bool showTitle,
            bool collapsible,
            bool collapsed)
        {
            TagBuilder controlStarnetPanelHeader = new TagBuilder("div");
            controlStarnetPanelHeader.AddCssClass("panel_hd");
            // StartTag writes only the opening div, which stays open until an End method writes
            // the closing tag.
            writer.Write(controlStarnetPanelHeader.ToString(TagRenderMode.StartTag));

            if (showTitle)
            {
                TagBuilder panelTitle = new TagBuilder("h3");

                if (!String.IsNullOrEmpty(title))
                {
                    // SetInnerText HTML-encodes the title, so any markup in it shows as text; an
                    // empty title leaves the h3 empty.
                    panelTitle.SetInnerText(title);
                }

                writer.Write(panelTitle.ToString(TagRenderMode.Normal));
            }

            // With collapsible false, no toggle link is written and the panel has no control to
            // collapse it.
            if (collapsible)
            {
                TagBuilder control = new TagBuilder("a");
                // The link's class records the starting state, with collapsed panels starting at
                // bt_expand, and the onclick handler receives the link itself.
                control.AddCssClass((collapsed) ? "bt_expand" : "bt_collapse");
                // The javascript:void(0) href keeps the click from navigating, so only the onclick
                // handler acts.
                control.MergeAttribute("href", "javascript:void(0)");
                control.MergeAttribute("title", "Expand/Collapse this panel");
                control.SetInnerText("Expand/Collapse");
                control.MergeAttribute("onclick", "SYTATOR.Web.Base.toggleStarnetPanel(this);");

                writer.Write(control.ToString(TagRenderMode.Normal));
            }
        }

        #endregion Private extension implementation methods for panelheader

        #region Explicit methods - Non-using Syntax

        /// <summary>
        /// Explicit method for closing a panel header.
        /// </summary>
        public static void EndStarnetPanelHeader(this HtmlHelper htmlHelper)
        {
            // Assumes a begin method left the panel_hd div open; the divider follows the closed
            // header rather than sitting inside it.
            htmlHelper.ViewContext.Writer.Write("</div>");

            TagBuilder panelDividerTag = new TagBuilder("div");
            panelDividerTag.AddCssClass("panel_divider");
            htmlHelper.ViewContext.Writer.Write(panelDividerTag.ToString(TagRenderMode.Normal));

        }

        #endregion Explicit methods - Non-using Syntax

        /// <summary>
        /// Explicit method for closing a panel header
        /// without using "using" syntax.
        /// Used for panels that needs to end in a different TextWriter context.
        /// </summary>
        /// <param name="writer"></param>
        public static void EndStarnetPanelHeader(TextWriter writer)
        {
            // Same markup as the HtmlHelper overload, for headers begun with the TextWriter
            // overload on the same writer.
            writer.Write("</div>");

            TagBuilder panelDividerTag = new TagBuilder("div");
            panelDividerTag.AddCssClass("panel_divider");
            writer.Write(panelDividerTag.ToString(TagRenderMode.Normal));
        }
    }
}
