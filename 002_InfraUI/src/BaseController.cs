/*
 * Base for controllers that records an application context before each action. OnActionExecuting
 * calls the framework first and then SetAppContext, which builds an area/controller/action path
 * from route data. It stores that path with the parent program name and the current user's name
 * through Utility.SetAppContext. The other overrides only call the framework.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Transactions;
using System.Security.Policy;
using System.Data.Common;

using Infra.Helper.Common;
using IsolationLevel = System.Data.IsolationLevel;
using Infra.Helper.Error;

namespace Infra.UI
{
    /// <summary>
    /// Base controller class to override OnActionExecutting
    /// to create AppContext instance in core.
    /// </summary>
    public class BaseController : Controller
    {
        #region Private methods

        /// <summary>
        /// Set AppContext instance on application facilitator class
        /// that holds all the AppContext instances in different threads.
        /// </summary>
        private void SetAppContext()
        {
            string area = string.Empty;
            string prefix = string.Empty;

            // retrieve area name string
            if (RouteData.DataTokens.ContainsKey("area"))
            {
                area = RouteData.DataTokens["area"].ToString();
            }

            // if area is specified, set as prefix
            if (!string.IsNullOrEmpty(area))
            {
                // Route pieces are joined with slashes; for example, area Admin, controller Orders
                // and action Edit give Admin/Orders/Edit, and without an area the path is
                // Orders/Edit.
                prefix = area + "/";
            }

            // the name of the controller
            string controllerName = RouteData.GetRequiredString("controller");

            // if controllername exists, set as next in prefix
            if (!string.IsNullOrEmpty(controllerName))
            {
                // GetRequiredString throws when the route has no controller or action value, so
                // these empty checks only cover empty values.
                prefix = prefix + controllerName + "/";
            }

            // determine an action name
            string actionName = RouteData.GetRequiredString("action");
            
            // if action name exists,
            // set as next in prefix
            if (!string.IsNullOrEmpty(actionName))
            {
                prefix += actionName;
            }

            // read parent program name
            string program = Utility.ReadParentProgram();

            // create context entry-point of application level
            Infra.Helper.Common.AppContext context = new Infra.Helper.Common.AppContext(program, prefix, HttpContext.User.Identity.Name);
            // Set again before every action this controller runs.
            Utility.SetAppContext(context);
        }

        #endregion Private methods

        #region Protected/Public methods

        /// <summary>
        /// Base executor for actions in any controller.
        /// 
        /// Executes SetAppContext() for creating application context to be
        /// used in all layers including Core and DB.
        /// </summary>
        /// <param name="filterContext">ActionExecutingContext</param>
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            base.OnActionExecuting(filterContext);

            // Runs after the base call, so the context exists before the action method body
            // starts.
            SetAppContext();
        }

        /// <summary>
        /// Base executor after actions in any controller.
        /// </summary>
        /// <param name="filterContext">ActionExecutedContext</param>
        protected override void OnActionExecuted(ActionExecutedContext filterContext)
        {
            base.OnActionExecuted(filterContext);
        }

        /// <summary>
        /// Base exception handling for all re-settable context
        /// and transaction controller.
        /// </summary>
        /// <param name="filterContext">ExceptionContext</param>
        protected override void OnException(ExceptionContext filterContext)
        {
            // Only defers to the framework; no context or transaction is reset here.
            base.OnException(filterContext);
        }

        #endregion Protected/Public methods
    }
}
