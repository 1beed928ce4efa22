/*
 * Satisfies IApplicationSession without storing anything: each of the four operations throws a
 * BaseException that names the operation, so choosing this provider makes every session call fail
 * at run time.
 */
using System;
using System.Xml.Serialization;
using Infra.Helper.Session;
using Infra.Helper.Error;
using Infra.Helper.Log;

namespace Infra.Helper.Session
{
    public class XMLSession : IApplicationSession
    {
        public void Add(String strUniqueID, String strKey, object objVal)
        {
            throw new BaseException("Add operation not supported");
        }

        /// <summary>
        /// Get&lt;T&gt; never returns a value; the throw is its only outcome.
        /// </summary>
        public T Get<T>(String strUniqueID, String strKey)
        {
            throw new BaseException("Get operation not supported");
        }

        public void Remove(String strUniqueID, String strKey)
        {
            throw new BaseException("Remove operation not supported");
        }

        public void RemoveAll(String strUniqueID)
        {
            throw new BaseException("RemoveAll operation not supported");
        }
    }
}
