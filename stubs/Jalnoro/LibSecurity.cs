// Stand-in for the maker's Jalnoro.Lib.LibSecurity (SecurityManager, LoggedOnUser), as used by
// Infra.Helper.Lock.LockRecord and as the type of Infra.Helper.Common.AppContext.User. Sign-in is a
// plain process-wide setting: GetLoggedInUser returns whoever SignIn set last, or null.
using System;

namespace Jalnoro.Lib.LibSecurity
{
    /// <summary>The signed-in user. Kept in session through XmlSerializer, so plain and public.</summary>
    [Serializable]
    public class LoggedOnUser
    {
        public LoggedOnUser()
        {
        }

        public string LOGON_ID { get; set; }

        public long AGENT_UID { get; set; }

        public long SESSION_UID { get; set; }
    }

    public static class SecurityManager
    {
        private static volatile LoggedOnUser loggedInUser;

        /// <summary>Makes the user the signed-in one; null signs out.</summary>
        public static void SignIn(LoggedOnUser user)
        {
            loggedInUser = user;
        }

        /// <summary>The signed-in user, or null when no one is signed in.</summary>
        public static LoggedOnUser GetLoggedInUser()
        {
            return loggedInUser;
        }
    }
}
