namespace Infra.UI
{
    using System.Collections.Generic;
    using System.Web.Mvc;

    public static class JalnoroFieldWrapExtensions
    {
        /// <summary>
        /// Opening a Jalnoro FieldWrap. This must be closed with a EndJalnoroFieldWrap().
        /// </summary>
        /// <param name="htmlHelper">The HTML helper.</param>
        /// <param name="labelText">The label text.</param>
        /// <param name="labelForElementId">The field id.</param>
        /// <param name="htmlAttributes">The HTML attributes.</param>
        /// <returns></returns>
        public static StarnetFieldWrap BeginJalnoroFieldWrap(this HtmlHelper htmlHelper, string labelText, string labelForElementId, object htmlAttributes)
        {
            return htmlHelper.JalnoroFieldWrapHelper(labelText, labelForElementId, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes), requiredOnLabel: false, requiredOnField: false, requiredOnFieldPadding: false, labelOrientation: LabelOrientation.Top);
        }

        /// <summary>
        /// Opening a Jalnoro FieldWrap. This must be closed with a EndJalnoroFieldWrap().
        /// </summary>
        /// <param name="htmlHelper">The HTML helper.</param>
        /// <param name="labelText">The label text.</param>
        /// <param name="labelForElementId">The field id.</param>
        /// <param name="htmlAttributes">The HTML attributes.</param>
        /// <param name="requiredOnLabel">if set to <c>true</c> [required on label].</param>
        /// <param name="requiredOnField">if set to <c>true</c> [required on field].</param>
        /// <param name="requiredOnFieldPadding">if set to <c>true</c> [required on field padding].</param>
        /// <returns></returns>
        public static StarnetFieldWrap BeginJalnoroFieldWrap(this HtmlHelper htmlHelper, string labelText, string labelForElementId, object htmlAttributes, bool requiredOnLabel, bool requiredOnField, bool requiredOnFieldPadding = false)
        {
            return htmlHelper.JalnoroFieldWrapHelper(labelText, labelForElementId, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes), requiredOnLabel, requiredOnField, requiredOnFieldPadding, LabelOrientation.Top);
        }
        
        /// <summary>
        /// Opening a Jalnoro FieldWrap. This must be closed with a EndJalnoroFieldWrap().
        /// </summary>
        /// <param name="htmlHelper">The HTML helper.</param>
        /// <param name="labelText">The label text.</param>
        /// <param name="labelForElementId">The field id.</param>
        /// <param name="htmlAttributes">The HTML attributes.</param>
        /// <param name="labelOrientation">The label orientation.</param>
        /// <returns></returns>
        public static StarnetFieldWrap BeginJalnoroFieldWrap(this HtmlHelper htmlHelper, string labelText, string labelForElementId, object htmlAttributes, LabelOrientation labelOrientation)
        {
            return htmlHelper.JalnoroFieldWrapHelper(labelText, labelForElementId, HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes), requiredOnLabel: false, requiredOnField: false, requiredOnFieldPadding: false, labelOrientation: labelOrientation);
        }

        /// <summary>
        /// Ends the JalnoroFieldWrap
        /// </summary>
        /// <param name="htmlHelper">The HTML helper.</param>
        public static void EndJalnoroFieldWrap(this HtmlHelper htmlHelper)
        {
            htmlHelper.ViewContext.Writer.Write("</div>");
        }

        /// <summary>
        /// StarnetFieldWrap Helper
        /// </summary>
        /// <param name="htmlHelper">The HTML helper.</param>
        /// <param name="labelText">The label text.</param>
        /// <param name="labelForElementId">The label for element id.</param>
        /// <param name="htmlAttributes">The HTML attributes.</param>
        /// <param name="requiredOnLabel">if set to <c>true</c> [required on label].</param>
        /// <param name="requiredOnField">if set to <c>true</c> [required on field].</param>
        /// <param name="requiredOnFieldPadding">if set to <c>true</c> [required on field padding].</param>
        /// <param name="labelOrientation">The label orientation.</param>
        /// <returns></returns>
        private static StarnetFieldWrap JalnoroFieldWrapHelper(this HtmlHelper htmlHelper, string labelText, string labelForElementId, IDictionary<string, object> htmlAttributes, bool requiredOnLabel, bool requiredOnField, bool requiredOnFieldPadding, LabelOrientation labelOrientation)
        {
            var divTag = new TagBuilder("div");
            divTag.MergeAttributes(htmlAttributes);
            divTag.AddCssClass("field_wrap");
            if (requiredOnFieldPadding)
            {
                divTag.AddCssClass("required_padding");
            }

            var labelTag = new TagBuilder("label");
            labelTag.SetInnerText(labelText);
            labelTag.MergeAttribute("for", labelForElementId);

            if (requiredOnField)
            {
                labelTag.AddCssClass("required_padding");
            }

            htmlHelper.ViewContext.Writer.Write(divTag.ToString(TagRenderMode.StartTag));
            if (requiredOnLabel)
            {
                var requiredTag = new TagBuilder("img");
                requiredTag.AddCssClass("required required_on_label_img");
                requiredTag.MergeAttribute("alt", "This is required field.");
                requiredTag.MergeAttribute("src", UrlHelper.GenerateContentUrl("~/Content/images/bg_transparent.gif", htmlHelper.ViewContext.HttpContext));
                htmlHelper.ViewContext.Writer.Write(requiredTag.ToString(TagRenderMode.SelfClosing));

                labelTag.AddCssClass("required_on_label");
            }

            if (labelOrientation.Equals(LabelOrientation.Left))
            {
                labelTag.AddCssClass("label_left_display");
            }
            htmlHelper.ViewContext.Writer.Write(labelTag.ToString(TagRenderMode.Normal));

            if (requiredOnField)
            {
                var requiredTag = new TagBuilder("img");
                requiredTag.AddCssClass("required");
                requiredTag.MergeAttribute("alt", "This is required field.");
                requiredTag.MergeAttribute("src", UrlHelper.GenerateContentUrl("~/Content/images/bg_transparent.gif", htmlHelper.ViewContext.HttpContext));
                htmlHelper.ViewContext.Writer.Write(requiredTag.ToString(TagRenderMode.SelfClosing));
            }

            return new StarnetFieldWrap(htmlHelper.ViewContext);
        }
    }
}
