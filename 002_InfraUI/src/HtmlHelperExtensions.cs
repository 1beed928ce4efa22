namespace Infra.UI
{
    using System;    
    using System.Collections.Generic;    
    using System.Globalization;    
    using System.Linq;
    using System.Web;
    using System.Web.Mvc;    
    using System.Web.Routing;

    using Helper;
    
    /// <summary>
    /// HtmlHelper extension methods
    /// </summary>
    public static class HtmlHelperExtensions
    {
        /// <summary>
        /// Gets the page title.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <param name="input">The HTML string input.</param>
        /// <returns>HTML string from input</returns>
        public static string GetPageTitle(this HtmlHelper helper, string input)
        {
            var result = ConfigManager.Settings.SiteTitle;
            if (!string.IsNullOrEmpty(input))
            {
                result = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", result, input);
            }

            return result;
        }

        /// <summary>
        /// Gets the name of the current theme.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <returns>String</returns>
        public static string GetCurrentThemeName(this HtmlHelper helper)
        {
            return AppSettingsManager.CurrentThemeName;
        }

        /// <summary>
        /// Truncate a string with specific lenght
        /// </summary>
        /// <param name="helper">Isn't used</param>
        /// <param name="input">Input string to trucate to specific lenght</param>
        /// <param name="length">Lenght of needed string</param>
        /// <returns>Truncated string</returns>
        public static string Truncate(this HtmlHelper helper, string input, int length)
        {
            if (string.IsNullOrEmpty(input))
            {
                return input;
            }
            
            if (input.Length <= length)
            {
                return input;
            }
            
            return input.Substring(0, length) + "...";
        }

        /// <summary>
        /// Separators the specified helper.
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <returns>Separator HTML</returns>
        public static MvcHtmlString Separator(this HtmlHelper helper)
        {
            var div = new TagBuilder("div");
            div.MergeAttribute("class", "pnlSeparator separator"); // default html attribute
            return new MvcHtmlString(div.ToString(TagRenderMode.Normal));
        }

        /// <summary>
        /// Required HTML image with *
        /// </summary>
        /// <param name="helper">Isn't used</param>
        /// <returns>HTML with Required input</returns>
        public static MvcHtmlString RequiredImage(this HtmlHelper helper)
        {
            var urlHelper = new UrlHelper(helper.ViewContext.RequestContext);
            var img = new TagBuilder("img");
            img.MergeAttribute("src", urlHelper.Content("~/Content/Images/required.gif"));
            img.MergeAttribute("alt", "This is required field."); // default html attribute
            return new MvcHtmlString(img.ToString(TagRenderMode.SelfClosing));
        }

        /// <summary>
        /// Stylesheets the specified HTML.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="path">The path.</param>
        /// <returns>HTML String</returns>
        public static MvcHtmlString Stylesheet(this HtmlHelper html, string path)
        {
            var format = "<link href='{0}' rel='stylesheet' type='text/css' />";
            var content = UrlHelper.GenerateContentUrl(path, html.ViewContext.HttpContext);
            var generatedPath = string.Format(CultureInfo.InvariantCulture, format, content);
            
            return MvcHtmlString.Create(generatedPath);
        }

        /// <summary>
        /// Scripts the specified HTML.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="path">The path.</param>
        /// <returns>HTML String</returns>
        public static MvcHtmlString Script(this HtmlHelper html, string path)
        {
            var script = new TagBuilder("script")
            {
                Attributes =
                        {
                            { "type", "text/javascript" },
                            { "src", UrlHelper.GenerateContentUrl(path, html.ViewContext.HttpContext) }
                        }
            };

            return MvcHtmlString.Create(script.ToString());
        }

        /// <summary>
        /// LOV button to open specific window events.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with LOV image</returns>
        public static MvcHtmlString LovButton(this HtmlHelper html, string id = "btnLov", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnLov");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }
            
            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Add button to perform add event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Add image</returns>
        public static MvcHtmlString AddButton(this HtmlHelper html, string id = "btnAdd", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnAdd");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }
            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Edit button to perform edit event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Edit image</returns>
        public static MvcHtmlString EditButton(this HtmlHelper html, string id = "btnEdit", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnEdit");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Delete button to perform delete event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Delete image</returns>
        public static MvcHtmlString DeleteButton(this HtmlHelper html, string id = "btnDelete", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnDelete");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Save button to perform save event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Save image</returns>
        public static MvcHtmlString SaveButton(this HtmlHelper html, string id = "btnSave", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnSave");

            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }
            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Cancel button to perform cancel event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Cancel image</returns>
        public static MvcHtmlString CancelButton(this HtmlHelper html, string id = "btnCancel", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnCancel");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Copy button to perform copy event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Copy image</returns>
        public static MvcHtmlString CopyButton(this HtmlHelper html, string id = "btnCopy", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnCopy");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// User button to perform user event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with User image</returns>
        public static MvcHtmlString UserButton(this HtmlHelper html, string id = "btnUser", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnUser");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Log button to perform log event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Log image</returns>
        public static MvcHtmlString LogButton(this HtmlHelper html, string id = "btnLog", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnLog");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Execute button to perform execute event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Execute image</returns>
        public static MvcHtmlString ExecButton(this HtmlHelper html, string id = "btnExec", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnExec");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Restore button to perform restore event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Restore image</returns>
        public static MvcHtmlString RestoreButton(this HtmlHelper html, string id = "btnRestore", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnRestore");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Search button to perform search event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Search image</returns>
        public static MvcHtmlString SearchButton(this HtmlHelper html, string id = "btnSearch", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnSearch");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Zoom in button to perform zoom in event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with zoomIn image</returns>
        public static MvcHtmlString ZoomInButton(this HtmlHelper html, string id = "btnZoomIn", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnZoomIn");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Zoom out button to perform zoom out event.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with Zoom Out image</returns>
        public static MvcHtmlString ZoomOutButton(this HtmlHelper html, string id = "btnZoomOut", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnZoomOut");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Rotatings the left button.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with RotateLeft image</returns>
        public static MvcHtmlString RotateLeftButton(this HtmlHelper html, string id = "btnRotateLeft", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnRotateLeft");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// Rotatings the right button.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <param name="id">The identifier.</param>
        /// <param name="onclickHandler">The onclick handler.</param>
        /// <param name="tooltip">The tooltip.</param>
        /// <returns>HTML button with RotateRight image</returns>
        public static MvcHtmlString RotateRightButton(this HtmlHelper html, string id = "btnRotateRight", string onclickHandler = "", string tooltip = null)
        {
            var tb = new TagBuilder("input");
            tb.Attributes.Add("type", "button");
            tb.Attributes.Add("id", id);
            tb.Attributes.Add("value", string.Empty);
            tb.Attributes.Add("onclick", onclickHandler);
            tb.Attributes.Add("class", "btnIcon btnRotateRight");
            if (!string.IsNullOrEmpty(tooltip))
            {
                tb.Attributes.Add("title", tooltip);
            }

            return MvcHtmlString.Create(tb.ToString());
        }

        /// <summary>
        /// To create an img tag linked to the specified URL, with specified alternate text and html attributes
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <param name="imageUrl">The url for image.</param>
        /// <param name="altText">The alt text of the img tag.</param>
        /// <param name="actionName">Name of the action.</param>
        /// <param name="controllerName">Name of the controller.</param>
        /// <param name="routeValues">The route values.</param>
        /// <param name="linkHtmlAttributes">An object that contains the HTML attributes to set for the anchor element.</param>
        /// <param name="imgHtmlAttributes">An object that contains the HTML attributes to set for the img element.</param>
        /// <returns>HTML string with image action link</returns>
        public static MvcHtmlString ImageActionLink(
            this HtmlHelper helper,
            string imageUrl,
            string altText,
            string actionName,
            string controllerName,
            object routeValues,
            object linkHtmlAttributes,
            object imgHtmlAttributes)
        {
            var linkAttributes = CommonHelper.AnonymousObjectToKeyValue(linkHtmlAttributes);
            var imageAttributes = CommonHelper.AnonymousObjectToKeyValue(imgHtmlAttributes);
            
            // Build the <img> tag
            var imgBuilder = new TagBuilder("img");
            imgBuilder.MergeAttribute("src", imageUrl.ToString());
            imgBuilder.MergeAttribute("alt", altText); // default attribute
            imgBuilder.MergeAttributes(imageAttributes, true);

            // Build the <a> tag
            var urlHelper = new UrlHelper(helper.ViewContext.RequestContext, helper.RouteCollection);
            var anchorBuilder = new TagBuilder("a");
            anchorBuilder.MergeAttribute("href", urlHelper.Action(actionName, controllerName, routeValues));
            anchorBuilder.MergeAttributes(linkAttributes, true);

            // Render the actual tag
            var result = anchorBuilder.ToString(TagRenderMode.StartTag);
            result += imgBuilder.ToString(TagRenderMode.SelfClosing);
            result += anchorBuilder.ToString(TagRenderMode.EndTag);
            return MvcHtmlString.Create(result);
        }

        /// <summary>
        /// Display breadcrumb that reference to parent screen of current screen
        /// </summary>
        /// <param name="helper">The helper.</param>
        /// <returns>HTML string for breadcrumb</returns>
        public static MvcHtmlString Breadcrumb(this HtmlHelper helper)
        {
            // current screen
            var currentRouteData = helper.ViewContext.RequestContext.RouteData;
            var currentArea = currentRouteData.DataTokens["area"] != null ? currentRouteData.DataTokens["area"].ToString() : string.Empty;
            var currentController = currentRouteData.Values["controller"] != null ? currentRouteData.Values["controller"].ToString() : string.Empty;
            var currentAction = currentRouteData.Values["action"] != null ? currentRouteData.Values["action"].ToString() : string.Empty;

            List<TagBuilder> html = new List<TagBuilder>();

            // iterate main menu
            var currentLvlNodes = SiteMap.RootNode.ChildNodes;
            foreach (SiteMapNode node in currentLvlNodes)
            {
                if (node.Title == "Home")
                {
                    continue;
                }
                else if(html.Count > 0)
                {
                    break;
                }
                else
                {
                    List<TagBuilder> tagList = new List<TagBuilder>();

                    var checkListBuilt = CheckAndBuildBreadCrumb(node, currentArea, currentController, currentAction, tagList);
                    html = checkListBuilt.Item1;
                    tagList = checkListBuilt.Item2;

                    // looping into node and check if node have child and if last node have active menu
                    // if still have children, then next level to look into the node.
                    // if last node and active control found, then set as current node breadcrumb
                    if (html.Count == 0 && node.HasChildNodes)
                    {
                        html = FindChildrenNodes(node, currentArea, currentController, currentAction, tagList);
                    }
                }
            }

            var rootArea = SiteMap.RootNode["area"].ToString();
            var rootController = SiteMap.RootNode["controller"].ToString();
            var rootAction = SiteMap.RootNode["action"].ToString();
           
            // add home link to first text on breadcrumb
            var rootLink = (string.IsNullOrEmpty(rootArea) ? string.Empty : "/" + rootArea) + "/" + rootController + "/" + rootAction;

            var ulTag = new TagBuilder("ul");
            ulTag.AddCssClass("breadCrumb");
            
            var aTagHome = new TagBuilder("a");
            aTagHome.Attributes["href"] = rootLink;
            aTagHome.SetInnerText(SiteMap.RootNode.Title);

            TagBuilder liTagHome = new TagBuilder("li") { InnerHtml = aTagHome.ToString() };
            ulTag.InnerHtml += liTagHome.ToString();
            foreach (TagBuilder tag in html)
            {
                ulTag.InnerHtml += tag.ToString();
            }

            TagBuilder divBreadCrumbSep = new TagBuilder("div");
            divBreadCrumbSep.AddCssClass("breadCrumbSep");

            return MvcHtmlString.Create(ulTag.ToString() + divBreadCrumbSep.ToString());
        }

        /// <summary>
        /// Loop all children current active node
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="area">The area.</param>
        /// <param name="controller">The controller.</param>
        /// <param name="action">The action.</param>
        /// <param name="tagList">The tag list.</param>
        /// <returns>List of TagBuilder</returns>
        private static List<TagBuilder> FindChildrenNodes(SiteMapNode parentNode, string area, string controller, string action, List<TagBuilder> tagList)
        {
            var childNodes = parentNode.ChildNodes;
            var html = new List<TagBuilder>();
            
            // iterate child 1 node
            foreach (SiteMapNode childNode in childNodes)
            {
                if(html.Count > 0)
                {
                    break;
                }
 
                List<TagBuilder> oldTagList = new List<TagBuilder>(tagList);

                var checkListBuilt = CheckAndBuildBreadCrumb(childNode, area, controller, action, tagList);
                html = checkListBuilt.Item1;
                tagList = checkListBuilt.Item2;
                
                // if not the active node and not last node, execute next level search
                if (html.Count == 0 && childNode.HasChildNodes)
                {
                    html = FindChildrenNodes(childNode, area, controller, action, tagList);
                }
                
                tagList = new List<TagBuilder>(oldTagList);
            }

            // meaning no active last node found
            return html;
        }

        /// <summary>
        /// Check if current node is current active menu
        /// </summary>
        /// <param name="node">The node array.</param>
        /// <param name="currentArea">The current area.</param>
        /// <param name="currentController">The current controller.</param>
        /// <param name="currentAction">The current action.</param>
        /// <param name="tagList">The tag list.</param>
        /// <returns>Tuple</returns>
        private static Tuple<List<TagBuilder>, List<TagBuilder>> CheckAndBuildBreadCrumb(SiteMapNode node, string currentArea, string currentController, string currentAction, List<TagBuilder> tagList)
        {
            List<TagBuilder> results = new List<TagBuilder>();

            // get current array info
            var area = node["area"] != null ? node["area"].ToString() : string.Empty;
            var controller = node["controller"] != null ? node["controller"].ToString() : string.Empty;
            var action = node["action"] != null ? node["action"].ToString() : string.Empty;

            //  build bread crumb
            var spanNodeTitle = "&nbsp;&gt;&nbsp;" + node.Title;
            var liTag = new TagBuilder("li");
            liTag.InnerHtml = spanNodeTitle;
            tagList.Add(liTag);

            // check if current node is current active menu
            if (area == currentArea && controller == currentController && action == currentAction)
            {
                results = new List<TagBuilder>(tagList);
            }

            // return object
            return new Tuple<List<TagBuilder>, List<TagBuilder>>(results, tagList);
        }
            
        /// <summary>
        /// Clearers the specified HTML.
        /// </summary>
        /// <param name="html">The HTML.</param>
        /// <returns>HTML String</returns>
        public static MvcHtmlString Clearer(this HtmlHelper html)
        {
            var div = new TagBuilder("div")
            {
                Attributes =
                        {
                            { "class", "clearer" }
                        }
            };

            return MvcHtmlString.Create(div.ToString());
        }

        /// <summary>
        /// Required HTML label for
        /// </summary>
        /// <typeparam name="TModel">Model Type</typeparam>
        /// <typeparam name="TValue">Value Type</typeparam>
        /// <param name="html">The HTML.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="labelText">The label text.</param>
        /// <returns>HTML label for</returns>
        public static MvcHtmlString RequiredLabelFor<TModel, TValue>(this HtmlHelper<TModel> html, System.Linq.Expressions.Expression<Func<TModel, TValue>> expression, string labelText)
        {
            return RequiredLabelFor<TModel, TValue>(html, expression, labelText, (IDictionary<string, object>)null);
        }

        /// <summary>
        /// Required HTML label for with html attributes to use anonymous object for html attributes
        /// </summary>
        /// <typeparam name="TModel">Model type</typeparam>
        /// <typeparam name="TValue">Value type</typeparam>
        /// <param name="html">The HTML.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="labelText">The label text.</param>
        /// <param name="htmlAttributes">The HTML attributes.</param>
        /// <returns>HTML label for</returns>
        public static MvcHtmlString RequiredLabelFor<TModel, TValue>(this HtmlHelper<TModel> html, System.Linq.Expressions.Expression<Func<TModel, TValue>> expression, string labelText, object htmlAttributes)
        {
            return RequiredLabelFor<TModel, TValue>(html, expression, labelText, new RouteValueDictionary(htmlAttributes));
        }

        /// <summary>
        /// Required HTML label for with specific html attribute
        /// </summary>
        /// <typeparam name="TModel">Model type</typeparam>
        /// <typeparam name="TValue">Value type</typeparam>
        /// <param name="html">The HTML.</param>
        /// <param name="expression">The expression.</param>
        /// <param name="labelText">The label text.</param>
        /// <param name="htmlAttributes">The HTML attributes.</param>
        /// <returns>HTML label for</returns>
        public static MvcHtmlString RequiredLabelFor<TModel, TValue>(this HtmlHelper<TModel> html, System.Linq.Expressions.Expression<Func<TModel, TValue>> expression, string labelText, IDictionary<string, object> htmlAttributes)
        {
            var metaData = ModelMetadata.FromLambdaExpression(expression, html.ViewData);
            var htmlFieldName = ExpressionHelper.GetExpressionText(expression);
            var labelTextValue = labelText ?? metaData.DisplayName ?? metaData.PropertyName ?? htmlFieldName.Split('.').Last();

            if (String.IsNullOrEmpty(labelTextValue))
            {
                return MvcHtmlString.Empty;
            }

            var spanTag = new TagBuilder("span");
            spanTag.Attributes.Add("style", "display:block;height:17px");
            var labelTag = new TagBuilder("label");
            if (htmlAttributes != null)
            {
                labelTag.MergeAttributes(htmlAttributes); // default attribute
            }
            
            labelTag.AddCssClass("required_on_label");
            labelTag.Attributes.Add("for", TagBuilder.CreateSanitizedId(html.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(htmlFieldName)));
            labelTag.SetInnerText(labelTextValue);
            
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append(RequiredImage(html));
            stringBuilder.Append(labelTag.ToString(TagRenderMode.Normal));

            spanTag.InnerHtml = stringBuilder.ToString();
            return MvcHtmlString.Create(spanTag.ToString(TagRenderMode.Normal));
        }
    }
}
