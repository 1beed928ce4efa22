using System.IO;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Infra.Tests
{
    /// <summary>
    /// A ViewContext over a StringWriter, with HttpContext, RouteData and ViewData as a view has them.
    /// </summary>
    public static class ViewSupport
    {
        private class Container : IViewDataContainer
        {
            public ViewDataDictionary ViewData { get; set; }
        }

        private class EmptyController : Controller
        {
        }

        private class EmptyView : IView
        {
            public void Render(ViewContext viewContext, TextWriter writer)
            {
            }
        }

        public static HtmlHelper<TModel> NewHtmlHelper<TModel>(StringWriter writer, TModel model = default(TModel))
        {
            // A worker request gives the application path "/" that "~/" urls need. HttpContext.Current stays
            // unset: while it is set, Mono reads configuration as a hosted site's, not from App.config.
            var workerRequest = new System.Web.Hosting.SimpleWorkerRequest("/", System.AppDomain.CurrentDomain.BaseDirectory, "Home/Index", "", writer);
            var httpContext = new HttpContextWrapper(new HttpContext(workerRequest));
            // The first HttpContext makes Mono's System.Web read configuration as a hosted site's.
            TestSupport.ReadConfigAfresh();
            var routeData = new RouteData();
            routeData.Values["controller"] = "Home";
            routeData.Values["action"] = "Index";
            var viewData = new ViewDataDictionary<TModel>(model);
            var controllerContext = new ControllerContext(httpContext, routeData, new EmptyController());
            var viewContext = new ViewContext(controllerContext, new EmptyView(), viewData, new TempDataDictionary(), writer);
            return new HtmlHelper<TModel>(viewContext, new Container { ViewData = viewData }, RouteTable.Routes);
        }
    }
}
