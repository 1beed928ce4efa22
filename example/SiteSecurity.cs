/*
 * Implements the site's security hooks against the request's own ASP.NET user. The logged-in data
 * is that user's name, or an empty string with no user, and role checks ask that user. Attaching
 * roles does nothing, and each sign-in, salt or password call throws NotSupportedException.
 */
using System;
using System.Web;

namespace Example
{
    /// <summary>
    /// The site's IWebSecurity (ConfigurationSettings.WebSecurity in Configuration/Unity.config).
    /// The example has no sign-in: the user data is the request's user name.
    /// </summary>
    public class SiteSecurity : Infra.UI.IWebSecurity
    {
        public object GetLoggedInUserData()
        {
            return HttpContext.Current.User == null ? string.Empty : HttpContext.Current.User.Identity.Name;
        }

        public void AttachRolesToLoggedUser()
        {
        }

        public void SetAuthenticatedUser(object objUser, bool createPersistantCookie)
        {
            throw new NotSupportedException("The example site has no sign-in.");
        }

        public bool IsUserInRoles(string roles)
        {
            // The roles string goes whole to IsInRole as a single role name, so a comma-separated
            // list is not split.
            return HttpContext.Current.User != null && HttpContext.Current.User.IsInRole(roles);
        }

        public int CreateRandomSalt()
        {
            throw new NotSupportedException("The example site has no sign-in.");
        }

        public string EncryptPassword(string strUsrName, string strPsWord, string strSaltValue)
        {
            throw new NotSupportedException("The example site has no sign-in.");
        }
    }
}
