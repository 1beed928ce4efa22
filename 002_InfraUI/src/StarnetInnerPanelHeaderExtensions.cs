/*
 * Writes a panel header: a div with class inner_panel_hd and, when showTitle is set, an h4 holding
 * the encoded title. The End methods close that div and add two empty divider divs,
 * inner_panel_divider1 and inner_panel_divider2. The HtmlHelper forms write to the view's writer,
 * and the helper form of Begin returns a JalnoroInnerPanelHeader holding the ViewContext. The
 * TextWriter forms let StarnetInnerPanelExtensions write a complete header to any writer. Begin
 * must run before End or the closing tag is unbalanced.
 */
using System.Web.Mvc;
using System.IO;

namespace Infra.UI
{
    public static class StarnetInnerPanelHeaderExtensions
    {
        /// <summary>
        /// showTitle false leaves out the h4 entirely; showTitle true with a null or empty title
        /// writes an empty h4.
        /// </summary>
        public static JalnoroInnerPanelHeader BeginStarnetInnerPanelHeader(this HtmlHelper htmlHelper, string title = null ,bool showTitle = true)
        {
            return StarnetInnerPanelHeaderHelper(htmlHelper, title, showTitle);
        }

        public static void BeginStarnetInnerPanelHeader(TextWriter writer, string title = null)
        {
            StarnetInnerPanelHeaderHelper(writer, title,true);
        }

        private static JalnoroInnerPanelHeader StarnetInnerPanelHeaderHelper(this HtmlHelper htmlHelper, string title, bool showTitle)
        {
            var viewContext = htmlHelper.ViewContext;
            var writer = viewContext.Writer;

            WriteStarnetInnerPanelHeaderTag(writer,title, showTitle);

            return new JalnoroInnerPanelHeader(viewContext);
        }

        private static void StarnetInnerPanelHeaderHelper(TextWriter writer, string title, bool showTitle)
        {
            WriteStarnetInnerPanelHeaderTag(writer, title, showTitle);
        }

        /// <summary>
        /// Only the start tag of the div is written, so content written afterwards falls inside the
        /// header until an End method closes it.
        /// </summary>
        private static void WriteStarnetInnerPanelHeaderTag(TextWriter writer, string title, bool showTitle)
        {
            var divBuilder = new TagBuilder("div");
            divBuilder.AddCssClass("inner_panel_hd");

            writer.Write(divBuilder.ToString(TagRenderMode.StartTag));
            if (showTitle)
            {
                var hBuilder = new TagBuilder("h4");
                if (!string.IsNullOrEmpty(title))
                {
                    hBuilder.SetInnerText(title);
                }
                writer.Write(hBuilder.ToString(TagRenderMode.Normal));
            }
        }

        /// <summary>
        /// Writes a literal "&lt;/div&gt;", closing whatever element is open at that point, then
        /// the two divider divs after the header.
        /// </summary>
        public static void EndStarnetInnerPanelHeader(this HtmlHelper htmlHelper)
        {
            htmlHelper.ViewContext.Writer.Write("</div>");

            var divBuilder1 = new TagBuilder("div");
            divBuilder1.AddCssClass("inner_panel_divider1");
            htmlHelper.ViewContext.Writer.Write(divBuilder1.ToString(TagRenderMode.Normal));

            var divBuilder2 = new TagBuilder("div");
            divBuilder2.AddCssClass("inner_panel_divider2");
            htmlHelper.ViewContext.Writer.Write(divBuilder2.ToString(TagRenderMode.Normal));
        }

        /// <summary>
        /// Same output as the helper form, written to the given writer.
        /// </summary>
        public static void EndStarnetInnerPanelHeader(TextWriter writer)
        {
            writer.Write("</div>");

            var divBuilder1 = new TagBuilder("div");
            divBuilder1.AddCssClass("inner_panel_divider1");
            writer.Write(divBuilder1.ToString(TagRenderMode.Normal));

            var divBuilder2 = new TagBuilder("div");
            divBuilder2.AddCssClass("inner_panel_divider2");
            writer.Write(divBuilder2.ToString(TagRenderMode.Normal));
        }
    }
}
