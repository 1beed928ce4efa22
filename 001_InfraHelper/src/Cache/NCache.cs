/*
 * IApplicationCache implementation over an NCache client. One static Cache handle is opened in the
 * static constructor with the name from ConfigManager.GetCacheName and shared by all instances,
 * and each method forwards to it.
 */
using System;
using System.Collections;
using Infra.Helper.Common;
using Alachisoft.NCache.Web;
using Alachisoft.NCache.Web.Caching;

namespace Infra.Helper.Cache
{
    public partial class NCache: IApplicationCache
    {

        #region members

        /// <summary>
        /// Static, so every NCache instance reads and writes through the same cache handle.
        /// </summary>
        static Alachisoft.NCache.Web.Caching.Cache objCache;

        #endregion


        #region Constructor

        static NCache()
        {
            objCache = Alachisoft.NCache.Web.Caching.NCache.InitializeCache(ConfigManager.GetCacheName);
        }

        #endregion


        #region Implementation of IApplicationCache

        public object GetData(string strKey)
        {
            //Get Cache Server Name in Config File.
            if (objCache == null)
            {
                // Reopens the handle if it is null; only GetData does this, and the other methods
                // use objCache as they find it.
                objCache = Alachisoft.NCache.Web.Caching.NCache.InitializeCache(ConfigManager.GetCacheName);
            }

            long i = objCache.Count;
            return objCache.Get(strKey);
        }


        public bool IsValidCache(string strKey)
        {
            // Reports only whether the key is present; the stored value is not read.
            if (!objCache.Contains(strKey))
            {
                return false;
            }

            return true;
            
        }


        public IDictionary GetBulk(string[] keys)
        {
            return objCache.GetBulk(keys, default(DSReadOption));
        }


        public ArrayList GetGroupKeys(string groupName, string subGroupName)
        {
            return objCache.GetGroupKeys(groupName, subGroupName);
        }


        public ICollection Search(string oqlQuery, IDictionary keys)
        {
            return objCache.Search(oqlQuery, keys);
        }


        public IDictionary SearchEntries(string oqlQuery, IDictionary keysAndValues)
        {
            return objCache.SearchEntries(oqlQuery, keysAndValues);
        }


        #endregion


    }
}
