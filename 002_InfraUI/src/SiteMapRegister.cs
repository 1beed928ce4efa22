/*
 * A startup task that registers a Telerik XML site map named WebSiteMap, loaded from
 * ~/Web.sitemap.
 */
using Telerik.Web.Mvc;
using Microsoft.Practices.ServiceLocation;

namespace Infra.UI
{
    public class SiteMapRegister : IBootstrapperTask
    {
        public void Execute()
        {
            SiteMapManager.SiteMaps.Register<XmlSiteMap>("WebSiteMap", sitemap => sitemap.LoadFrom("~/Web.sitemap"));          
        }
    }
}
