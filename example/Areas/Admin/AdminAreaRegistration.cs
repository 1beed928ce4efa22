/*
 * Registers the Admin area's route, so Admin/{controller}/{action}/{id} URLs reach controllers in
 * Example.Areas.Admin.Controllers, with Home/Index as the default.
 */
using System.Web.Mvc;

namespace Example.Areas.Admin
{
    public class AdminAreaRegistration : AreaRegistration
    {
        public override string AreaName
        {
            get { return "Admin"; }
        }

        public override void RegisterArea(AreaRegistrationContext context)
        {
            // The namespace list keeps this route from picking the site's own HomeController,
            // which has the same name.
            context.MapRoute("Admin_default", "Admin/{controller}/{action}/{id}",
                new { controller = "Home", action = "Index", id = UrlParameter.Optional },
                new[] { "Example.Areas.Admin.Controllers" });
        }
    }
}
