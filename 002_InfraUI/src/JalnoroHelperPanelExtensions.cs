using System.Web.Mvc;
using System.Web.Mvc.Ajax;

using Telerik.Web.Mvc;


namespace Infra.UI
{
    /// <summary>
    /// Extends the html helper to support the jalnoro helper panel object
    /// </summary>
    public static class JalnoroHelperPanelExtensions
    {

    
        /// <summary>
        /// Begin the jalnoro menu panel
        /// </summary>
        /// <param name="htmlHelper">html helper</param>
        /// <param name="width">width of the flyout window</param>
        /// <param name="height">height of the flyout window</param>
        /// <param name="title">title of the menu</param>
        /// <returns>the opened helper panel</returns>
        public static JalnoroHelperPanel BeginJalnoroMenuPanel(this HtmlHelper htmlHelper, 
                                                                int width = 385, int height = 500, string title = "Jalnoro Screens")
        {

            return (JalnoroHelperPanelHelper(htmlHelper, 
                            true, "jalnoroMenuPanel", 0, width, height, title));
                                    
        }



        /// <summary>
        /// Begin a jalnoro helper panel
        /// </summary>
        /// <param name="htmlHelper">html helper</param>
        /// <param name="id">id to assign to the helper id</param>
        /// <param name="flyoutIndex">the flyout index for this helper</param>
        /// <param name="width">width of the flyout window</param>
        /// <param name="height">height of the flyout window</param>
        /// <param name="title">title of the panel content</param>
        /// <returns>the opened helper panel</returns>
        public static JalnoroHelperPanel BeginJalnoroHelperPanel(this HtmlHelper htmlHelper, 
                                                                string id, int flyoutIndex, int width, int height, string title)
        {

            return (JalnoroHelperPanelHelper(htmlHelper,
                           false, id, flyoutIndex, width, height, title));

        }




        #region privates

        /// <summary>
        /// help the helper panel creation
        /// </summary>
        private static JalnoroHelperPanel JalnoroHelperPanelHelper(this HtmlHelper htmlHelper, 
                                                                        bool menu, 
                                                                        string id, int flyoutIndex, int width = 385, int height = 500, string title = "Helper Panel")
        {
            
            int iFlyoutWidth = (width - 27) * -1;
            int iInnerHeight = height - 20;
            int iBodyHeight = height - (menu ? 60 : 40 );
            int tabtop = (flyoutIndex * 50) + 5;

            
            
            TagBuilder script = new TagBuilder("script");
            htmlHelper.ViewContext.Writer.Write(script.ToString(TagRenderMode.StartTag));

            htmlHelper.ViewContext.Writer.Write("$(document).ready(function() {SYTATOR.Web.Base.helperPanelLoad(\"" + id + "\"," + iFlyoutWidth + ")});");


            htmlHelper.ViewContext.Writer.Write(script.ToString(TagRenderMode.EndTag));


            TagBuilder flyoutDiv = new TagBuilder("div");
            flyoutDiv.AddCssClass("helper_flyout");
            flyoutDiv.Attributes.Add("id", id);
            flyoutDiv.Attributes.Add("style", "width:" + width.ToString() + "px;left:" + iFlyoutWidth.ToString() + "px");

            htmlHelper.ViewContext.Writer.Write(flyoutDiv.ToString(TagRenderMode.StartTag));



            TagBuilder bodyDiv = new TagBuilder("div");
            bodyDiv.AddCssClass("helper_flyout_body");
            bodyDiv.Attributes.Add("style", "height:" + height.ToString() + "px");

            htmlHelper.ViewContext.Writer.Write(bodyDiv.ToString(TagRenderMode.StartTag));



            TagBuilder link = new TagBuilder("a");
            link.AddCssClass("helper_tab");
            link.Attributes.Add("href", "#");
            link.Attributes.Add("style", "top:" + tabtop.ToString() + "px");
            link.SetInnerText("Show " + title);

            htmlHelper.ViewContext.Writer.Write(link.ToString(TagRenderMode.Normal));



            htmlHelper.BeginJalnoroPanel(true, new { @class = "helper_content", style = "height:" + iInnerHeight.ToString() + "px;" });

            if (menu)
            {
                TagBuilder headerFlyoutTitle = new TagBuilder("h3");
                headerFlyoutTitle.Attributes.Add("id", "menu_flyout_title");

                headerFlyoutTitle.SetInnerText(title);


                htmlHelper.ViewContext.Writer.Write(headerFlyoutTitle.ToString(TagRenderMode.Normal));
            
            }

            htmlHelper.BeginJalnoroPanel(true, new { @class = "helper_body", style = "height:" + iBodyHeight.ToString() + "px;" });
            
            
            if (!menu)
            {
                JalnoroPanelHeaderExtensions.BeginJalnoroPanelHeader(htmlHelper.ViewContext.Writer, false, title);
                htmlHelper.EndJalnoroPanelHeader();
            }
           
            
             htmlHelper.BeginJalnoroPanelBody();

            
            return (new JalnoroHelperPanel(htmlHelper.ViewContext));
       
        }

        #endregion


        #region closings

        /// <summary>
        /// Close the helper panel window
        /// </summary>
        /// <param name="htmlHelper">html helper</param>
        public static void EndJalnoroHelperPanel(this HtmlHelper htmlHelper)
        {
            htmlHelper.EndJalnoroPanelBody();
            
            htmlHelper.EndJalnoroPanel();
            
            htmlHelper.EndJalnoroPanel();
            
            htmlHelper.ViewContext.Writer.Write("</div></div>");

        }


        #endregion


    }
}
