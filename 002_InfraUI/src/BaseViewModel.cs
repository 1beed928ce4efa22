/*
 * Base view model whose site title, root URL and user data are read fresh from
 * ConfigManager.Settings on every access, and whose IsAuthenticated reads the current request's
 * user. It also carries settable id, title and message values.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Infra.UI
{
    public class BaseViewModel
    {
        public string SiteTitle
        {
            get
            {
                return ConfigManager.Settings.SiteTitle;
            }
        }

        public Uri RootUrl
        {
            get
            {
                return ConfigManager.Settings.RootUrl;
            }
        }

        public bool IsAuthenticated
        {
            get
            {
                // Depends on HttpContext.Current, so reading it outside a web request throws
                // NullReferenceException.
                return System.Web.HttpContext.Current.User.Identity.IsAuthenticated;
            }
        }

        public object UserData
        {
            get
            {
                return ConfigManager.Settings.WebSecurity.GetLoggedInUserData();
            }
        }

        public string LogonUserId { get; set; }
        public string PageTitle { get; set; }
        public string Message { get; set; }
    }
}
