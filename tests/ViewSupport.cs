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
            var request = new HttpRequest("", "http://localhost/Home/Index", "");
            HttpContext.Current = new HttpContext(request, new HttpResponse(writer));
            var httpContext = new HttpContextWrapper(HttpContext.Current);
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
