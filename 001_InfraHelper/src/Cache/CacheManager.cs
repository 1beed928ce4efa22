/*
 * Static entry point for the application cache: each call goes to one IApplicationCache resolved
 * from DIContainer when the class is first used. Insert, GetData, IsValidCache and Remove check
 * their arguments before delegating. They throw BaseException on a null or empty key, null data,
 * or a missing path or dependency. GetBulk, GetGroupKeys, Search and SearchEntries pass their
 * arguments on unchecked.
 */
using System.Collections;
using Infra.Helper.Common;
using Infra.Helper.Error;

namespace Infra.Helper.Cache
{
    public static class CacheManager
    {
        #region ' Modify Zone 

        /// <summary>
        /// Resolved once, at type initialization, and shared by every caller. The as cast yields
        /// null if the container returns an object that is not an IApplicationCache.
        /// </summary>
        static IApplicationCache objAppCache = DIContainer.ResolveObject(typeof(IApplicationCache)) as IApplicationCache;

        #endregion

        #region ' public method '

        public static void Insert(string strKey, object objData)
        {
            if (string.IsNullOrEmpty(strKey) || objData == null)
                throw new Error.BaseException("Insert argument can't be null");

            objAppCache.Insert(strKey, objData);
        }


        public static void Insert(string strKey, object objData, string strFileNameWithPath)
        {
            // An empty file path is refused just like a null one, since string.IsNullOrEmpty
            // covers both.
            if (string.IsNullOrEmpty(strKey) || objData == null || string.IsNullOrEmpty(strFileNameWithPath))
                throw new Error.BaseException("Insert argument can't be null");

            objAppCache.Insert(strKey, objData, strFileNameWithPath);
        }


        public static void Insert(string strKey, object objData, AppCacheDependency objCacheDependency)
        {
            if (string.IsNullOrEmpty(strKey) || objData == null || objCacheDependency == null )
                throw new Error.BaseException("Insert argument can't be null");

            objAppCache.Insert(strKey, objData, objCacheDependency);
        }


        public static object GetData(string strKey)
        {
             if (string.IsNullOrEmpty(strKey))
                throw new Error.BaseException("GetData argument can't be null");

             return objAppCache.GetData(strKey);
        }

        public static bool IsValidCache(string strKey)
        {
            if (string.IsNullOrEmpty(strKey))
                throw new Error.BaseException("IsValidCache argument can't be null");

            return objAppCache.IsValidCache(strKey);
        }


        public static void Remove(string strKey)
        {
            if (string.IsNullOrEmpty(strKey))
                throw new Error.BaseException("Remove argument can't be null");

            objAppCache.Remove(strKey);
        }

        public static IDictionary GetBulk(string[] keys)
        {
            return objAppCache.GetBulk(keys);
        }

        public static ArrayList GetGroupKeys(string groupName, string subGroupName)
        {
            return objAppCache.GetGroupKeys(groupName, subGroupName);
        }

        /// <summary>
        /// The query text and its parameter dictionary go to the cache unchanged, and building them
        /// is left to the caller.
        /// </summary>
        public static ICollection Search(string oqlQuery, IDictionary keys)
        {
            return objAppCache.Search(oqlQuery, keys);
        }

        public static IDictionary SearchEntries(string oqlQuery, IDictionary keysAndValues)
        {
            return objAppCache.SearchEntries(oqlQuery, keysAndValues);
        }

        #endregion
        
    }
}
