/*
 * Serves the Admin area's index page, whose title reaches the constructor as a string supplied by
 * the container.
 */
using System.Web.Mvc;
using Infra.UI;

namespace Example.Areas.Admin.Controllers
{
    /// <summary>The area's page; its title comes from Areas/Admin/unity.config.</summary>
    public class HomeController : BaseController
    {
        private readonly string title;

        public HomeController(string title)
        {
            this.title = title;
        }

        public ActionResult Index()
        {
            return View(new BaseViewModel { PageTitle = title });
        }
    }
}
