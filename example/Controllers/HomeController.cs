using System;
using System.Web.Mvc;
using Infra.Helper.Cache;
using Infra.UI;
using Example.Models;

namespace Example.Controllers
{
    /// <summary>
    /// The site's page. UnityControllerFactory builds it from the container, which supplies the
    /// cache registered in Configuration/CacheUnity.config.
    /// </summary>
    public class HomeController : BaseController
    {
        private readonly IApplicationCache cache;

        public HomeController(IApplicationCache cache)
        {
            this.cache = cache;
        }

        public ActionResult Index()
        {
            ViewBag.Cache = cache.GetType().Name;
            return View(new HomeViewModel { PageTitle = "Home" });
        }

        /// <summary>An unhandled error: Global.asax hands it to ErrorController.</summary>
        public ActionResult Broken()
        {
            throw new InvalidOperationException("Save failed", new TimeoutException("Timeout"));
        }

        /// <summary>An error in a script call: answered as JSON with status 500, and logged.</summary>
        [AjaxHandleError]
        public ActionResult Fail()
        {
            throw new InvalidOperationException("Lookup failed");
        }
    }
}
