/*
 * Builds MVC controllers through the Unity container in MvcUnityContainer.Container, so their
 * constructor arguments come from its registrations.
 */
using System;
using System.Web.Mvc;
using System.Web.Routing;
using Microsoft.Practices.Unity;

namespace Infra.UI
{
    /// <summary>
    /// Controller factory that takes controllers from MvcUnityContainer.Container
    /// </summary>
    public class UnityControllerFactory : DefaultControllerFactory
    {
        protected override IController GetControllerInstance(RequestContext requestContext, Type controllerType)
        {
            // A null type means no controller matched the request, and the base class answers that
            // with a 404 HttpException.
            if (controllerType == null)
            {
                return base.GetControllerInstance(requestContext, controllerType);
            }

            return (IController)MvcUnityContainer.Container.Resolve(controllerType);
        }
    }
}
