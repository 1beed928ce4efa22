/*
 * Static facade over the session store resolved from DIContainer in the static constructor. Each
 * call checks its arguments, then passes the current request's session id to the store as the
 * unique id. When there is no request or session, it passes an empty string instead. With
 * MemorySession that id is ignored and the HTTP session is used directly.
 */
using System.Collections.Generic;
using System.Web;
using Infra.Helper.Error;
using Infra.Helper.Common;

namespace Infra.Helper.Session
{
    public static class SessionManager
    {
        /// <summary>
        /// StrUniqueKey: the session id of the current request, read on every call
        /// </summary>
        private static string StrUniqueKey
        {
            get
            {
                HttpContext objContext = HttpContext.Current;
                // Read on every call rather than cached, since this static class serves all
                // requests.
                return objContext != null && objContext.Session != null ? objContext.Session.SessionID : string.Empty;
            }
        }

        /// <summary>
        /// objAppSession
        /// </summary>
        private static IApplicationSession objAppSession;


        /// <summary>
        /// SessionManager
        /// </summary>
        static SessionManager()
        {
            // Runs once per AppDomain. If resolving fails, every later use of SessionManager
            // throws TypeInitializationException.
            objAppSession = DIContainer.ResolveObject<IApplicationSession>();
        }
        /// <summary>
        /// Add
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="objVal"></param>
        public static void Add(string strKey, object objVal)
        {
            // Null values are refused, so storing null cannot clear a key; Remove does that.
            if (string.IsNullOrEmpty(strKey) || null == objVal)
                throw new BaseException("Add argument can't be null");

            objAppSession.Add(StrUniqueKey, strKey, objVal);

        }

        /// <summary>
        /// Get
        /// </summary>
        /// <param name="strKey"></param>
        public static T Get<T>(string strKey)
        {
            if (string.IsNullOrEmpty(strKey))
                throw new BaseException("Get argument can't be null");

            return objAppSession.Get<T>(StrUniqueKey, strKey);

        }


        /// <summary>
        /// Remove
        /// </summary>
        /// <param name="strKey"></param>
        public static void Remove(string strKey)
        {
            if (string.IsNullOrEmpty(strKey))
                throw new BaseException("Remove argument can't be null");

            objAppSession.Remove(StrUniqueKey, strKey);

        }


        /// <summary>
        /// RemoveAll
        /// </summary>
        public static void RemoveAll()
        {
            // There is no argument to check; this clears the whole store for the current session.
            objAppSession.RemoveAll(StrUniqueKey);

        }



    }
}
