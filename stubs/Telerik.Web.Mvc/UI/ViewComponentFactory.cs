// Stand-in for Telerik MVC's entry point (Telerik.Web.Mvc.UI: Html.Telerik() and its factory),
// as used by Infra.UI.AutoCompleteLovExtension.
using System.Web.Mvc;

namespace Telerik.Web.Mvc.UI
{
    public static class HtmlHelperExtension
    {
        /// <summary>The factory of Telerik view components for this view.</summary>
        public static ViewComponentFactory Telerik(this HtmlHelper helper)
        {
            return new ViewComponentFactory(helper);
        }
    }

    public class ViewComponentFactory
    {
        private readonly HtmlHelper htmlHelper;

        public ViewComponentFactory(HtmlHelper htmlHelper)
        {
            this.htmlHelper = htmlHelper;
        }

        public HtmlHelper HtmlHelper
        {
            get { return htmlHelper; }
        }

        /// <summary>A new, empty grid of rows of type T.</summary>
        public GridBuilder<T> Grid<T>() where T : class
        {
            return new GridBuilder<T>();
        }
    }
}
