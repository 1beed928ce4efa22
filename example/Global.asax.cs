using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Infra.UI;

namespace Example
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // Builds the container from Configuration/*.config and Areas/*/unity.config, registers
            // the areas and runs the IBootstrapperTasks named there (routes, filters, site map, settings).
            Bootstrapper.Run();
            // InfraRequired renders the client-side rule of the RequiredAttribute it derives from.
            DataAnnotationsModelValidatorProvider.RegisterAdapter(typeof(InfraRequiredAttribute), typeof(RequiredAttributeAdapter));
        }

        /// <summary>Shows an unhandled error through Infra.UI's ErrorController.</summary>
        protected void Application_Error()
        {
            Exception error = Server.GetLastError();
            var httpError = error as HttpException;
            int status = httpError != null ? httpError.GetHttpCode() : 500;
            Response.Clear();
            Server.ClearError();
            Response.StatusCode = status;
            Response.TrySkipIisCustomErrors = true;

            var routeData = new RouteData();
            routeData.Values["controller"] = "Error";
            routeData.Values["action"] = status == 404 ? "HttpError404" : status == 505 ? "HttpError505" : "Index";
            routeData.Values["error"] = error;
            IController controller = new ErrorController();
            controller.Execute(new RequestContext(new HttpContextWrapper(Context), routeData));
        }
    }
}
