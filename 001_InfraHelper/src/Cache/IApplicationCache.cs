/*
 * Cache contract: store objects by string key, optionally tied to a file path or an
 * AppCacheDependency, then read, remove or check them, plus bulk, group and query lookups.
 */
using System.Collections.Generic;
using System.Collections;

namespace Infra.Helper.Cache
{
    /// <summary>
    /// Cache/ NCache based operation functional module to provide generic/consistent strategy.
    /// </summary>
    public interface IApplicationCache
    {
        #region Cache behavior define

        void Insert(string strKey, object objData);
        void Insert(string strKey, object objData, string strFileNameWithPath);
        void Insert(string strKey, object objData, AppCacheDependency objCacheDependency);
        object GetData(string strKey);
        void Remove(string strKey);
        bool IsValidCache(string strKey);

        #endregion

        #region NCache Specified behavior

        /// <summary>
        /// GetBulk takes an array of keys and returns a dictionary, and GetGroupKeys lists keys
        /// under a group and subgroup name.
        /// </summary>
        IDictionary GetBulk(string[] keys);
        ArrayList GetGroupKeys(string groupName,
                                                        string subGroupName);
        /// <summary>
        /// Search takes a query string and a dictionary of keys, and SearchEntries takes one of
        /// keys and values; both return untyped collections.
        /// </summary>
        System.Collections.ICollection Search(string oqlQuery,
                                                                            IDictionary keys);
        IDictionary SearchEntries(string oqlQuery,
                                                                IDictionary keysAndValues);

        #endregion
    }
}
