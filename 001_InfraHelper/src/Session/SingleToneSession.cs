namespace Infra.Helper.Session
{
    using System.Collections;
    using Infra.Helper.Error;

    using System.Collections.Generic;

    /// <summary>
    /// This is simplest implmentation of the Session. It is singletone class
    /// So it may be fast but will not scale if memory utilsation goes very high.
    /// In the absence of distributed cache this will act as default way of storing
    /// session informations
    /// </summary>
    public class SingleToneSession : IApplicationSession
    {
        /// <summary>
        /// Static session member: one table of values per unique id
        /// </summary>
        private static Hashtable sessions = new Hashtable();

        /// <summary>
        /// Add the session information
        /// </summary>
        /// <param name="strUniqueID">unique id like session id</param>
        /// <param name="strKey">Key name to index</param>
        /// <param name="objVal">Value that has to be stored</param>
        public void Add(string strUniqueID, string strKey, object objVal)
        {
            lock (sessions)
            {
                Hashtable objSession = Session(strUniqueID);
                if (objSession.ContainsKey(strKey))
                {
                    objSession.Remove(strKey);
                }

                objSession.Add(strKey, objVal);
            }
        }

        /// <summary>
        /// Get the session information based on the key
        /// </summary>
        /// <typeparam name="T">Generics type of the property that need to be returned</typeparam>
        /// <param name="strUniqueID">unique id like session id</param>
        /// <param name="strKey">Key name to index</param>
        /// <returns>return the session information if it exists otherwise throws exception</returns>
        public T Get<T>(string strUniqueID, string strKey)
        {
            lock (sessions)
            {
                return (T)Session(strUniqueID)[strKey];
            }
        }

        /// <summary>
        /// Delete the session information
        /// </summary>
        /// <param name="strUniqueID">unique id like session id</param>
        /// <param name="strKey">Key name to index</param>
        public void Remove(string strUniqueID, string strKey)
        {
            lock (sessions)
            {
                Session(strUniqueID).Remove(strKey);
            }
        }

        /// <summary>
        /// Clear all the session information
        /// </summary>
        /// <param name="strUniqueID">unique id like session id</param>
        public void RemoveAll(string strUniqueID)
        {
            lock (sessions)
            {
                sessions.Remove(strUniqueID);
            }
        }

        /// <summary>
        /// The table of one unique id, made on first use; called under the lock
        /// </summary>
        /// <param name="strUniqueID">unique id like session id</param>
        private static Hashtable Session(string strUniqueID)
        {
            Hashtable objSession = (Hashtable)sessions[strUniqueID];
            if (objSession == null)
            {
                objSession = new Hashtable();
                sessions.Add(strUniqueID, objSession);
            }

            return objSession;
        }
    }
}
