/*
 * Stores application data in the ASP.NET process-wide cache, HttpRuntime.Cache, keyed by string,
 * as one implementation of IApplicationCache. All three Insert overloads use the same policy: no
 * absolute expiry, a six-hour sliding expiry, NotRemovable priority, and the removal delegate
 * built in the constructor, which logs each eviction as a warning. Entries live in the worker
 * process, so all requests share them and they are lost when the process recycles. Bulk, group and
 * query operations are not offered and throw.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using Infra.Helper.Common;
using AppContext = Infra.Helper.Common.AppContext;
using Infra.Helper.Log;

namespace Infra.Helper.Cache
{
    public class WebCache: IApplicationCache
    {
        /// <summary>
        /// OnRemove
        /// </summary>
        private CacheItemRemovedCallback OnRemove = null;


        /// <summary>
        /// WebCache
        /// </summary>
        public WebCache()
        {
            // Bound once per instance and handed to every Insert, so each removal of an entry,
            // whatever its reason, reaches CacheCallBack.
            OnRemove += new CacheItemRemovedCallback(CacheCallBack);
        }


        /// <summary>
        /// Insert
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="objData"></param>
        /// <param name="strFileNameWithPath"></param>
        public void Insert(string strKey, object objData, string strFileNameWithPath)
        {
            CacheDependency objCacheDependency = new CacheDependency(strFileNameWithPath);
            // NotRemovable only stops the cache from dropping the entry under memory pressure. The
            // entry still leaves after six hours without a read, when the watched file changes or
            // is deleted, or on Remove. Inserting an existing key replaces the old entry and fires
            // the callback for it.
            HttpRuntime.Cache.Insert(strKey, objData, objCacheDependency, System.Web.Caching.Cache.NoAbsoluteExpiration,
                                new TimeSpan(6, 0, 0), CacheItemPriority.NotRemovable, // never remove 
                                OnRemove);

        }

        /// <summary>
        /// Insert
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="objData"></param>
        /// <param name="objCacheDependency"></param>
        public void Insert(string strKey, object objData, AppCacheDependency objCacheDependency)
        {
            HttpRuntime.Cache.Insert(strKey, objData, objCacheDependency, System.Web.Caching.Cache.NoAbsoluteExpiration,
                                new TimeSpan(6, 0, 0), CacheItemPriority.NotRemovable, // never remove 
                                OnRemove);
        }

        /// <summary>
        /// GetData
        /// </summary>
        public object GetData(string strKey)
        {

            // Returns null when the key was never stored or has already been removed or expired.
            return HttpRuntime.Cache[strKey];
        }

        /// <summary>
        /// Remove
        /// </summary>
        public void Remove(string strKey)
        {
            HttpRuntime.Cache.Remove(strKey);
        }

        /// <summary>
        /// IsCache
        /// </summary>
        public bool IsValidCache(string strKey)
        {

            if (null == HttpRuntime.Cache[strKey])
                return false;
            else
                return true;
        }

        /// <summary>
        /// Insert
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="objData"></param>
        public void Insert(string strKey, object objData)
        {
            // With no dependency, only the sliding expiry or an explicit Remove ends this entry.
            HttpRuntime.Cache.Insert(strKey, objData, null, System.Web.Caching.Cache.NoAbsoluteExpiration,
                              new TimeSpan(6, 0, 0), CacheItemPriority.NotRemovable, // never remove  
                              OnRemove);

        }


        public System.Collections.IDictionary GetBulk(string[] keys)
        {
            // The ASP.NET cache has no bulk read, so this method and the next three fail with
            // BaseException instead of returning empty results.
            throw new Infra.Helper.Error.BaseException("GetBulk operation not supported");
        }

        public System.Collections.ArrayList GetGroupKeys(string groupName, string subGroupName)
        {
            throw new Infra.Helper.Error.BaseException("GetGroupKeys operation not supported");
        }

        public System.Collections.ICollection Search(string oqlQuery, System.Collections.IDictionary keys)
        {
            throw new Infra.Helper.Error.BaseException("Search operation not supported");
        }

        public System.Collections.IDictionary SearchEntries(string oqlQuery, System.Collections.IDictionary keysAndValues)
        {
            throw new Infra.Helper.Error.BaseException("SearchEntries operation not supported");
        }

        /// <summary>
        /// CacheCallBack
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="Value"></param>
        /// <param name="RemovedReason"></param>
        public void CacheCallBack(string Key, object Value, CacheItemRemovedReason RemovedReason)
        {
            // The warning carries the key and the removal reason, such as Expired,
            // DependencyChanged or Removed.
            AppContext context = new AppContext("-1", "-1", ".NETRUNTIME");

            LoggerManager.LogWarning(Key + " REMOVED", RemovedReason.ToString(), context);


        }
    }
}
