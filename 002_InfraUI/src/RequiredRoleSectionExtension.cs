/*
 * Writes role lists into markup as data-val-role-editable, -enabled and -visible attributes, each
 * list resolved by RequiredRoleHelper.DetermineRoles for its target. Section helpers write only a
 * div start tag straight to the view writer and return a RequiredRoleSection that holds the
 * ViewContext. Button helpers return a whole input element as an HtmlString. The narrower Begin…
 * and …Button methods only pass null for the roles they do not use.
 */
using System.Web;
using System.Web.Mvc;
using Infra.UI.Filters;

namespace Infra.UI
{
    public static class RequiredRoleSectionExtension
    {
        /// <summary>
        /// Each role argument that is null or empty is skipped. An attribute is set only when
        /// DetermineRoles returns a non-empty string, and setting it by indexer replaces any
        /// earlier value for that key.
        /// </summary>
        public static void ApplyRolesToTag(TagBuilder tagbuilder, string editablerole, string enabledrole, string visiblerole)
        {
            //Editable
            if (!string.IsNullOrEmpty(editablerole))
            {
                string editableroles = RequiredRoleHelper.DetermineRoles(editablerole, RequiredRoleTarget.Editable);
                if (!string.IsNullOrEmpty(editableroles))
                {
                    tagbuilder.Attributes["data-val-role-editable"] = editableroles;
                }
            }
            //Enabled
            if (!string.IsNullOrEmpty(enabledrole))
            {
                string enabledroles = RequiredRoleHelper.DetermineRoles(enabledrole, RequiredRoleTarget.Enabled);
                if (!string.IsNullOrEmpty(enabledroles))
                {
                    tagbuilder.Attributes["data-val-role-enabled"] = enabledroles;
                }
            }
            //Visible
            if (!string.IsNullOrEmpty(visiblerole))
            {
                string visibleroles = RequiredRoleHelper.DetermineRoles(visiblerole, RequiredRoleTarget.Visible);
                if (!string.IsNullOrEmpty(visibleroles))
                {
                    tagbuilder.Attributes["data-val-role-visible"] = visibleroles;
                }
            }
        }

        /// <summary>
        /// Role attributes are applied before the caller's attributes. Because MergeAttributes
        /// keeps existing keys, a caller attribute with the same data-val-role name is ignored.
        /// Only the start tag is written; the div must be closed later, such as through the
        /// returned section.
        /// </summary>
        public static RequiredRoleSection BeginRequiredRoleSection(this HtmlHelper htmlhelper, string editablerole, string enabledrole, string visiblerole, object htmlattributes = null)
        {
            var div = new TagBuilder("div");
            //Roles
            ApplyRolesToTag(div, editablerole, enabledrole, visiblerole);
            if (htmlattributes != null)
            {
                div.MergeAttributes(HtmlHelper.AnonymousObjectToHtmlAttributes(htmlattributes));
            }
 
            htmlhelper.ViewContext.Writer.Write(div.ToString(TagRenderMode.StartTag));
            return new RequiredRoleSection(htmlhelper.ViewContext);
        }

        public static RequiredRoleSection BeginEditableRoleSection(this HtmlHelper htmlhelper, string editablerole, object htmlattributes = null)
        {
            return BeginRequiredRoleSection(htmlhelper, editablerole, null, null, htmlattributes);
        }

        public static RequiredRoleSection BeginEnabledRoleSection(this HtmlHelper htmlhelper, string enabledrole, object htmlattributes = null)
        {
            return BeginRequiredRoleSection(htmlhelper, null, enabledrole, null, htmlattributes);
        }

        public static RequiredRoleSection BeginVisibleRoleSection(this HtmlHelper htmlhelper, string visiblerole, object htmlattributes = null)
        {
            return BeginRequiredRoleSection(htmlhelper, null, null, visiblerole, htmlattributes);
        }

        /// <summary>
        /// Type and value are set first, so the caller's attributes cannot change them. A non-empty
        /// clickcode then overwrites any onclick the caller passed. Buttons take enabled and
        /// visible roles only; no editable role is applied.
        /// </summary>
        public static HtmlString RequiredRoleButton(this HtmlHelper htmlhelper, bool submitbutton, string value, string enabledrole, string visiblerole, string clickcode = null, object htmlattributes = null)
        {
            var input = new TagBuilder("input");
            if (submitbutton)
            {
                input.Attributes["type"] = "submit";
            }
            else
            {
                input.Attributes["type"] = "button";
            }
            input.Attributes["value"] = value;
            if (htmlattributes != null)
            {
                input.MergeAttributes(HtmlHelper.AnonymousObjectToHtmlAttributes(htmlattributes));
            }
            if (!string.IsNullOrEmpty(clickcode))
            {
                input.Attributes["onclick"] = clickcode;
            }
            //Roles
            ApplyRolesToTag(input, null, enabledrole, visiblerole);

            return new HtmlString(input.ToString());
        }

        /// <summary>
        /// Same as RequiredRoleButton with no visible role.
        /// </summary>
        public static HtmlString EnabledRoleButton(this HtmlHelper htmlhelper, bool submitbutton, string value, string enabledrole, string clickcode = null, object htmlattributes = null)
        {
            return RequiredRoleButton(htmlhelper, submitbutton, value, enabledrole, null, clickcode, htmlattributes);
        }

        public static HtmlString VisibleRoleButton(this HtmlHelper htmlhelper, bool submitbutton, string value, string visiblerole, string clickcode = null, object htmlattributes = null)
        {
            return RequiredRoleButton(htmlhelper, submitbutton, value, null, visiblerole, clickcode, htmlattributes);
        }

    }
}
