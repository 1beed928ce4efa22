namespace Infra.UI
{
    /// <summary>
    /// WebSecurity interface
    /// </summary>
    public interface IWebSecurity
    {
        /// <summary>
        /// Gets the logged in user data.
        /// </summary>
        /// <returns>Object</returns>
        object GetLoggedInUserData();

        /// <summary>
        /// Attaches the roles to logged user.
        /// </summary>
        void AttachRolesToLoggedUser();

        /// <summary>
        /// Sets the authenticated user.
        /// </summary>
        /// <param name="objUser">The object user.</param>
        /// <param name="createPersistantCookie">if set to <c>true</c> [create persistant cookie].</param>
        void SetAuthenticatedUser(object objUser, bool createPersistantCookie);

        /// <summary>
        /// Determines whether [is user in roles] [the specified roles].
        /// </summary>
        /// <param name="roles">The roles.</param>
        /// <returns>true or false</returns>
        bool IsUserInRoles(string roles);

        /// <summary>
        /// Creates the random salt.
        /// </summary>
        /// <returns>int</returns>
        int CreateRandomSalt();

        /// <summary>
        /// Encrypts the password.
        /// </summary>
        /// <param name="strUsrName">Name of the USR.</param>
        /// <param name="strPsWord">The str ps word.</param>
        /// <param name="strSaltValue">The str salt value.</param>
        /// <returns>String</returns>
        string EncryptPassword(string strUsrName, string strPsWord, string strSaltValue);
    }
}
