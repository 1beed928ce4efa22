/*
 * Shows error pages: Index joins the exception's message with its inner exception's message and
 * returns the Errorp view for AJAX requests or the Error view otherwise, both with a BaseViewModel
 * carrying that text.
 */
using System;
using System.Web;
using System.Web.Mvc;

namespace Infra.UI
{
    /// <summary>
    /// Base error controller to redirect default system level error page
    /// to Site directory's common views area.
    /// 
    /// The following pages should always stand alone in
    /// sharing between areas:
    /// Error.cshtml
    /// Errorp.cshtml
    /// These 2 standalone pages does not use _Layout.cshtml
    /// to whatever kind of layout.
    /// </summary>
    public class ErrorController : BaseController
    {
        #region Public Methods

        /// <summary>
        /// Base error handler.
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public ActionResult Index(Exception error)
        {
            // include the inner exception message
            string message = error.Message;
            // Only one inner level is added; for example, outer Save failed with inner Timeout
            // gives Save failed | Timeout.
            if (error.InnerException != null) { message += " | " + error.InnerException.Message; }

            if (Request.IsAjaxRequest())
            {
                return View("Errorp", new BaseViewModel() { Message = message });
            }
            return View("Error", new BaseViewModel() { Message = message });
        }

        public ActionResult HttpError404(Exception error)
        {
            // Returns the view named after the action.
            return View();
        }

        public ActionResult HttpError505(Exception error)
        {
            return View();
        }

        #endregion Public Methods
    }
}
