/*
 * Opens an inner panel body div, either through an HtmlHelper, which returns a
 * JalnoroInnerPanelBody that closes it on disposal, or straight to a TextWriter, which returns
 * nothing and needs EndJalnoroInnerPanelBody to close it. Both paths share one tag builder, so
 * the markup is identical. The End overloads each write a single closing div.
 */
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Policy;
using System.Web.Mvc;
using System.Web.Routing;

namespace Infra.UI
{
    public static class JalnoroInnerPanelBodyExtensions
    {

        public static JalnoroInnerPanelBody BeginJalnoroInnerPanelBody(this HtmlHelper htmlHelper, bool shipWaterMark=false)
        {
            // Passes an empty attribute set; no public overload takes extra attributes.
            return JalnoroInnerPanelBodyHelper(htmlHelper, new RouteValueDictionary(), shipWaterMark);
        }

        public static void BeginJalnoroInnerPanelBody(TextWriter writer, bool shipWaterMark=false)
        {
            JalnoroInnerPanelBodyHelper(writer, new RouteValueDictionary(), shipWaterMark);
        }


        private static JalnoroInnerPanelBody JalnoroInnerPanelBodyHelper(this HtmlHelper htmlHelper, IDictionary<string, object> htmlAttributes, bool shipWaterMark)
        {
            TagBuilder tagBuilder = BuildJalnoroInnerPanelBodyTag(htmlAttributes, shipWaterMark);
            htmlHelper.ViewContext.Writer.Write(tagBuilder.ToString(TagRenderMode.StartTag));
            return new JalnoroInnerPanelBody(htmlHelper.ViewContext);
        }

        private static void JalnoroInnerPanelBodyHelper(TextWriter writer, IDictionary<string, object> htmlAttributes, bool shipWaterMark)
        {
            TagBuilder tagBuilder = BuildJalnoroInnerPanelBodyTag(htmlAttributes, shipWaterMark);
            writer.Write(tagBuilder.ToString(TagRenderMode.StartTag));
        }


        private static TagBuilder BuildJalnoroInnerPanelBodyTag(IDictionary<string, object> htmlAttributes, bool shipWaterMark)
        {
            TagBuilder innerPanelBuilder = new TagBuilder("div");
            // The shipWaterMark flag adds a second class: true gives class="inner_panel_body
            // shipwatermark", and false gives just class="inner_panel_body".
            if (shipWaterMark)
                innerPanelBuilder.AddCssClass("inner_panel_body" + " shipwatermark");
            else
                innerPanelBuilder.AddCssClass("inner_panel_body");
            // Merged after the class is set and without replacement, so a class in the caller's
            // attributes would be ignored; both begin overloads pass an empty dictionary anyway.
            innerPanelBuilder.MergeAttributes(htmlAttributes);
            return innerPanelBuilder;
        }

        public static void EndJalnoroInnerPanelBody(this HtmlHelper htmlHelper)
        {
            htmlHelper.ViewContext.Writer.Write("</div>");
        }

        public static void EndJalnoroInnerPanelBody(TextWriter writer)
        {
            writer.Write("</div>");
        }
    }
}
