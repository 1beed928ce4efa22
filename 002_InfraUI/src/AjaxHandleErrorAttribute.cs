/*
 * Turns any exception in a marked action or controller into a status 500 reply with a JSON body.
 * The exception is passed to ExceptionManager.HandleUILayerException, and the client receives only
 * a fixed failure flag and apology text, never exception details.
 */
using System;
using System.Linq;
using System.Data.Common;

using System.Web;
using System.Web.Mvc;

using Starnet.Lib.DataTransfer;
using Infra.Helper.Error;
using Infra.Helper.Common;

namespace Infra.UI
{
    /// <summary>
    /// System.Web.Mvc.HandleErrorAttribute is not applicable when custom error is on.
    /// To override this behaviour, this attribute is created to work against apply
    /// custom error handling for Ajax requests from client side scripts.
    /// This exception attribute can be applied to any specific action method
    /// that is needed, or to a controller class to have
    /// it applied to all of its action methods.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Method,
        AllowMultiple = false, Inherited = true),
    ]
    public sealed class AjaxHandleErrorAttribute : FilterAttribute, IExceptionFilter
    {
        #region Public Methods

        /// <summary>
        /// Handles custom error at the framework level.
        /// 
        /// Marks the exception as handled, sets status 500
        /// and returns a JSON result with a failure message.
        /// </summary>
        /// <param name="filterContext"></param>
        public void OnException(ExceptionContext filterContext)
        {
            // Marking the exception handled keeps the framework from rethrowing it, and filters
            // that check the flag skip it.
            filterContext.ExceptionHandled = true;

            filterContext.HttpContext.Response.StatusCode = 500;
            // Stops IIS from replacing the 500 response with its own custom error page, so the
            // JSON body reaches the calling script.
            filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;

            ExceptionManager.HandleUILayerException(filterContext.Exception, false);

            // AllowGet lets the JSON be returned for GET requests too; without it JsonResult
            // throws on GET.
            filterContext.Result = new JsonResult()
            {
                Data = new h<bool, string>(false, "We apologize for any inconvenience, but an unexpected error occurred processing your requset."),
                JsonRequestBehavior = JsonRequestBehavior.AllowGet
            };
        }

        #endregion Public Methods

    }
}
