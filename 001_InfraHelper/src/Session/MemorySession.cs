/*
 * Stores values in the ASP.NET session of the current request and ignores strUniqueID. Every call
 * needs HttpContext.Current with a session.
 */
using System.Collections.Generic;
using System.Web;
using Infra.Helper.Error;

namespace Infra.Helper.Session
{
    public class MemorySession : IApplicationSession
    {

        #region IApplicationSession Members

        public void Add(string strUniqueID, string strKey, object objVal)
        {
            HttpContext.Current.Session.Add(strKey, objVal);
        }

        public T Get<T>(string strUniqueID, string strKey)
        {
            // A missing key returns null for reference types, but unboxing null into a value type
            // such as int throws NullReferenceException.
            return (T)HttpContext.Current.Session[strKey];
        }

        public void Remove(string strUniqueID, string strKey)
        {
            HttpContext.Current.Session.Remove(strKey);
        } 

        #endregion



        public void RemoveAll(string strUniqueID)
        {
            HttpContext.Current.Session.RemoveAll();
        }
    }
}
