namespace Infra.UI
{
    using System.Web.Mvc;
    using System.Web.Routing;

    /// <summary>
    /// Registers the routes.
    /// </summary>
    public class RegisterRoutes : IBootstrapperTask
    {
        private RouteCollection _routes;
        private string _defaultNamespace;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterRoutes"/> class.
        /// </summary>
        /// <param name="defaultNamespace">The default namespace.</param>
        public RegisterRoutes(string defaultNamespace)
        {
            if (string.IsNullOrEmpty(defaultNamespace))
            {
                throw new System.Exception("defaultNamespace cannot be null.");
            }
            _defaultNamespace = defaultNamespace;
        }
        /// <summary>
        /// Executes this instance.
        /// </summary>
        public void Execute()
        {
            _routes = RouteTable.Routes;

            _routes.IgnoreRoute("{resource}.axd/{*pathInfo}");

            //Required until this routing issue is resolved:
            //http://aspnet.uservoice.com/forums/41199-general-ideas/suggestions/1233418-favicon-route-handler-on-iis7
            _routes.IgnoreRoute("{*favicon}", new { favicon = @"(.*/)?favicon.ico(/.*)?" });

            _routes.MapRoute("Default",
                   "{controller}/{action}/{id}",
                   new { controller = "Home", action = "Index", id = UrlParameter.Optional },
                   new[] { _defaultNamespace });
        }
    }
}
