/*
 * Renders a group of checkboxes for one form field. Every public overload fills in defaults (no
 * attributes, horizontal layout) and turns anonymous attribute objects into dictionaries, then
 * passes to CheckBoxListHelper and on to SelectInternal. SelectInternal resolves the prefixed
 * field name and takes the item list from ViewData when none is passed. It then marks items
 * checked from posted ModelState values or the ViewData value, and writes each item as a checkbox
 * and label in its own wrapper. Finally it wraps the items in an outer element that carries the
 * field name, CSS classes and unobtrusive validation attributes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using System.Text;
using System.Web;

namespace Infra.UI
{
    public static class CheckBoxListExtension
    {
        /// <summary>
        /// Shortest form: no extra attributes and Position.Horizontal. A null selectList makes
        /// SelectInternal read the list from ViewData under the field name.
        /// </summary>
        public static MvcHtmlString CheckBoxList(this HtmlHelper htmlHelper,
                                                 string name,
                                                 IEnumerable<SelectListItem> selectList)
        {
            return CheckBoxList(htmlHelper, 
                                name, 
                                selectList, 
                                (IDictionary<string, object>)null, Position.Horizontal);
        }

        public static MvcHtmlString CheckBoxList(this HtmlHelper htmlHelper,
                                                 string name,
                                                 IEnumerable<SelectListItem> selectList, Position position)
        {
            return CheckBoxList(htmlHelper,
                                name,
                                selectList,
                                (IDictionary<string, object>)null, position);
        }

        /// <summary>
        /// AnonymousObjectToHtmlAttributes turns an object such as new { data_x = 1 } into a
        /// dictionary whose keys have underscores replaced by hyphens ("data-x").
        /// </summary>
        public static MvcHtmlString CheckBoxList(this HtmlHelper htmlHelper,
                                                 string name,
                                                 IEnumerable<SelectListItem> selectList,
                                                 object htmlAttributes)
        {
            return CheckBoxList(htmlHelper,
                                name,
                                selectList,
                                HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes), Position.Horizontal);
        }

        public static MvcHtmlString CheckBoxList(this HtmlHelper htmlHelper,
                                                 string name,
                                                 IEnumerable<SelectListItem> selectList,
                                                 object htmlAttributes, Position position)
        {
            return CheckBoxList(htmlHelper,
                                name,
                                selectList,
                                HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes), position);
        }

        public static MvcHtmlString CheckBoxList(this HtmlHelper htmlHelper,
                                                 string name,
                                                 IEnumerable<SelectListItem> selectList,
                                                 IDictionary<string, object> htmlAttributes)
        {
            return CheckBoxListHelper(htmlHelper, name, selectList, htmlAttributes, Position.Horizontal);
        }

        public static MvcHtmlString CheckBoxList(this HtmlHelper htmlHelper,
                                                 string name,
                                                 IEnumerable<SelectListItem> selectList,
                                                 IDictionary<string, object> htmlAttributes, Position position)
        {
            return CheckBoxListHelper(htmlHelper, name, selectList, htmlAttributes,position);
        }

        /// <summary>
        /// The field name is the expression text: m =&gt; m.Address.Roles gives "Address.Roles",
        /// which SelectInternal then prefixes with the template prefix.
        /// </summary>
        public static MvcHtmlString CheckBoxListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
                                                                       Expression<Func<TModel, TProperty>> expression, 
                                                                       IEnumerable<SelectListItem> selectList)
        {
            return CheckBoxListFor(htmlHelper, expression, selectList, (IDictionary<string, object>)null, Position.Horizontal);
        }


        public static MvcHtmlString CheckBoxListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
                                                          Expression<Func<TModel, TProperty>> expression,
                                                          IEnumerable<SelectListItem> selectList, Position position)
        {
            return CheckBoxListFor(htmlHelper, expression, selectList, (IDictionary<string, object>)null, position);
        }

        public static MvcHtmlString CheckBoxListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
                                                                       Expression<Func<TModel, TProperty>> expression,
                                                                       IEnumerable<SelectListItem> selectList, 
                                                                       object htmlAttributes)
        {
            return CheckBoxListFor(htmlHelper, 
                                   expression, 
                                   selectList,
                                   HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes), Position.Horizontal);
        }

        public static MvcHtmlString CheckBoxListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
                                                          Expression<Func<TModel, TProperty>> expression,
                                                          IEnumerable<SelectListItem> selectList,
                                                          object htmlAttributes, Position position)
        {
            return CheckBoxListFor(htmlHelper,
                                   expression,
                                   selectList,
                                   HtmlHelper.AnonymousObjectToHtmlAttributes(htmlAttributes), position);
        }

        public static MvcHtmlString CheckBoxListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
                                                                       Expression<Func<TModel, TProperty>> expression,
                                                                       IEnumerable<SelectListItem> selectList,
                                                                       IDictionary<string, object> htmlAttributes)
        {
            // Only the dictionary overloads check for null, but every other CheckBoxListFor
            // overload routes through one of them, so every overload rejects a null expression.
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            return CheckBoxListHelper(htmlHelper, ExpressionHelper.GetExpressionText(expression), selectList, htmlAttributes, Position.Horizontal);
        }

        public static MvcHtmlString CheckBoxListFor<TModel, TProperty>(this HtmlHelper<TModel> htmlHelper,
                                                                       Expression<Func<TModel, TProperty>> expression,
                                                                       IEnumerable<SelectListItem> selectList,
                                                                       IDictionary<string, object> htmlAttributes, Position position)
        {
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            return CheckBoxListHelper(htmlHelper, ExpressionHelper.GetExpressionText(expression), selectList, htmlAttributes, position);
        }

        /// <summary>
        /// Used only when the caller passed no list. It throws when ViewData has nothing under the
        /// name, or when the value there is not an IEnumerable&lt;SelectListItem&gt;, so a missing
        /// list fails loudly rather than rendering empty.
        /// </summary>
        private static IEnumerable<SelectListItem> GetSelectData(this HtmlHelper htmlHelper, string name)
        {
            object o = null;
            if (htmlHelper.ViewData != null)
            {
                o = htmlHelper.ViewData.Eval(name);
            }
            if (o == null)
            {
                throw new InvalidOperationException(
                                                    String.Format(CultureInfo.CurrentCulture,
                                                                  "There is no ViewData item of type '{1}' that has the key '{0}'.",
                                                                  name,
                                                                  "IEnumerable<SelectListItem>"));
            }

            var selectList = o as IEnumerable<SelectListItem>;
            if (selectList == null)
            {
                throw new InvalidOperationException(
                                                    String.Format(CultureInfo.CurrentCulture,
                                                                  "The ViewData item that has the key '{0}' is of type '{1}' but must be of type '{2}'.",
                                                                  name,
                                                                  o.GetType().FullName,
                                                                  "IEnumerable<SelectListItem>"));
            }

            return selectList;
        }

        /// <summary>
        /// Builds one item: the checkbox id is name_index (e.g. "Roles" and 2 give "Roles_2") so
        /// the label's for attribute can target it. Every checkbox shares the same name, so checked
        /// values post back as a list. The value attribute is left off when item.Value is null, and
        /// the label text is HTML-encoded by SetInnerText.
        /// </summary>
        internal static string ListItemToOption(SelectListItem item, string name, int index, string strTag)
        {
            var builder = new TagBuilder("input")
                          {
                              InnerHtml = HttpUtility.HtmlEncode(item.Text)
                          };
            var id = string.Format("{0}_{1}", name, index);
            builder.Attributes["type"] = "checkbox";
            builder.Attributes["id"] = id;
            builder.Attributes["name"] = name;
            if (item.Value != null)
            {
                builder.Attributes["value"] = item.Value;
            }
            if (item.Selected)
            {
                builder.Attributes["checked"] = "checked";
            }

            var labelStr = new StringBuilder();
            labelStr.Append(builder.ToString(TagRenderMode.SelfClosing));
            var labelTag = new TagBuilder("label");
            labelTag.Attributes["for"] = id;
            labelTag.SetInnerText(item.Text);
            labelStr.Append(labelTag.ToString(TagRenderMode.Normal));
            var labelbuilder = new TagBuilder(strTag) {InnerHtml = labelStr.ToString()};
            return labelbuilder.ToString(TagRenderMode.Normal);
        }

        private static MvcHtmlString CheckBoxListHelper(HtmlHelper htmlHelper, 
                                                        string name, 
                                                        IEnumerable<SelectListItem> selectList, 
                                                        IDictionary<string, object> htmlAttributes, Position position)
        {
            return SelectInternal(htmlHelper, name, selectList, htmlAttributes, position);
        }

        /// <summary>
        /// Returns the posted value for the key converted to string[], or null when ModelState has
        /// no entry or the entry has no value. Posting "Roles=a&amp;Roles=b" yields {"a","b"}, and
        /// unchecked boxes post nothing.
        /// </summary>
        private static object GetModelStateValue(HtmlHelper htmlHelper, string key, Type destinationType)
        {
            ModelState modelState;
            if (htmlHelper.ViewContext.ViewData.ModelState.TryGetValue(key, out modelState))
            {
                if (modelState.Value != null)
                {
                    return modelState.Value.ConvertTo(destinationType, null);
                }
            }
            return null;
        }

        
        private static MvcHtmlString SelectInternal(HtmlHelper htmlHelper,
                                                    string name,
                                                    IEnumerable<SelectListItem> selectList,
                                                    IDictionary<string, object> htmlAttributes, Position position)
        {
            // Vertical gives div (items stacked) and any other position gives span (items side by
            // side); the same tag wraps each item and the whole list.
            var itemTag = position == Position.Vertical ? "div" : "span";
            // Adds the template prefix: prefix "Order" with name "Roles" gives "Order.Roles". This
            // full name is used for ModelState, ViewData, ids and the name attribute.
            string fullName = htmlHelper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(name);
            if (String.IsNullOrEmpty(fullName))
            {
                throw new ArgumentException("Value cannot be null or empty.", "name");
            }

            // True when the list itself came from ViewData; then the separate ViewData value
            // lookup below is skipped and, unless ModelState has a value, the items keep their own
            // Selected flags.
            bool usedViewData = false;

            if (selectList == null)
            {
                selectList = htmlHelper.GetSelectData(fullName);
                usedViewData = true;
            }

            // ModelState is checked first so a redisplayed form shows what the user posted rather
            // than the original model value.
            object defaultValue = GetModelStateValue(htmlHelper, fullName, typeof(string[]));

            // If we haven't already used ViewData to get the entire list of items then we need to
            // use the ViewData-supplied value before using the parameter-supplied value.
            if (!usedViewData && defaultValue == null)
            {
                defaultValue = htmlHelper.ViewData.Eval(fullName);
            }

            // With a value present, every item's Selected flag is overwritten, including items
            // that arrived selected. Values are compared as current-culture strings, ignoring
            // case: selected {"Admin","user"} checks an item with Value "USER". Items with a null
            // Value are matched by Text. The SelectListItem objects are changed in place, so the
            // caller's list sees the new flags.
            if (defaultValue != null)
            {
                var defaultVal = defaultValue is string || !(defaultValue is IEnumerable) ? new[] { defaultValue } : (IEnumerable)defaultValue;
                IEnumerable<string> values = from object value in defaultVal
                                             select Convert.ToString(value, CultureInfo.CurrentCulture);
                var selectedValues = new HashSet<string>(values, StringComparer.OrdinalIgnoreCase);
                var newSelectList = new List<SelectListItem>();

                foreach (SelectListItem selectListItem in selectList)
                {
                    selectListItem.Selected = (selectListItem.Value != null)
                                                  ? selectedValues.Contains(selectListItem.Value)
                                                  : selectedValues.Contains(selectListItem.Text);
                    newSelectList.Add(selectListItem);
                }
                selectList = newSelectList;
            }

            // Items are written in enumeration order, one per line; index starts at 0 and feeds
            // the checkbox ids.
            var sb = new StringBuilder();
            var index = 0;
            foreach (SelectListItem item in selectList)
            {
                sb.AppendLine(ListItemToOption(item, fullName,index, itemTag));
                index++;
            }

            // Caller attributes go in first, then the checklistbox class is added. The name is
            // then forced to the full name, replacing any caller name. GenerateId sets a sanitized
            // id (dots become underscores) only when the caller supplied no id.
            var tb = new TagBuilder(itemTag) {InnerHtml = sb.ToString()};
            tb.MergeAttributes(htmlAttributes);
            tb.AddCssClass("checklistbox");
            tb.MergeAttribute("name", fullName, replaceExisting: true);
            tb.GenerateId(fullName);

            // If there are any errors for a named field, we add the css attribute.
            ModelState modelState;
            // A ModelState entry for the field with at least one error adds the standard
            // validation CSS class, so styling marks the whole list invalid.
            if (htmlHelper.ViewData.ModelState.TryGetValue(fullName, out modelState))
            {
                if (modelState.Errors.Count > 0)
                {
                    tb.AddCssClass(HtmlHelper.ValidationInputCssClassName);
                }
            }

            // Validation attributes are looked up by the unprefixed name. MergeAttributes does not
            // replace existing keys, so caller attributes with the same key win.
            tb.MergeAttributes(htmlHelper.GetUnobtrusiveValidationAttributes(name));
            
            return MvcHtmlString.Create(tb.ToString(TagRenderMode.Normal));
        }
    }
}
