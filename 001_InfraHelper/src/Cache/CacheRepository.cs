using System.Collections.Generic;
using System.Linq;
using Infra.Helper.Common;
using Infra.Helper.Error;
using Infra.Helper.Message;
using Infra.Helper.Sequence;

namespace Infra.Helper.Cache
{
    /// <summary>
    /// CacheRepository. Cache validation exists here.
    /// and deifine function for ReadAll, which can be overridden when new filter is added.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class CacheRepository<T>
    {
        /// <summary>
        /// CacheItemConfig
        /// cache settings injected through SetCLBehavior
        /// </summary>
        private CacheItemSetting CacheItemConfig;

        /// <summary>
        /// SetCLBehavior
        /// Inject the CacheItemConfig
        /// </summary>
        /// <param name="CacheItemConfig"></param>
        public void SetCLBehavior(CacheItemSetting CacheItemConfig) {
            this.CacheItemConfig = CacheItemConfig;
        }

        /// <summary>
        /// ReadAll
        /// Read from cache, if cache doesn't exists. it will refresh the cache.
        /// </summary>
        /// <returns></returns>
        public virtual Infra.Helper.Common.QueryResult<T> ReadAll()
        {
            Infra.Helper.Common.QueryResult<T> qr = new Infra.Helper.Common.QueryResult<T>();

            try
            {
                if (!ConfigManager.IgnoreCache)
                {
                    /*
                     * -------Non Event Driven CS  Cache Creation----------
                     *  (cache is acquired w/o any cache validaion)
                     */
                    string strCacheName = this.CacheItemConfig.CacheName;
                    // check the cache is null or not
                    if (CacheManager.IsValidCache(strCacheName))
                    {
                        // cache is valid
                        //get the data from the cache, and add the data to query restul
                        EntityCollection<T> collectionSource = CacheManager.GetData(strCacheName) as EntityCollection<T>;
                        Infra.Helper.Common.Utility.AddRange(qr.QueryData, collectionSource);
                        qr.RecordCount = collectionSource.Count;
                    }
                    else
                    {
                        //take the data from the DB
                        qr = ((Infra.Helper.Behavior.IDataReadAll<T>)CacheItemConfig.DalObject).ReadAll();
                        // save the value in the cache
                        CacheManager.Insert(CacheItemConfig.CacheName, qr.QueryData, CacheItemConfig.FileDependencyPath);
                    }

                }
                else
                {
                    //take the data from the DB
                    qr = ((Infra.Helper.Behavior.IDataReadAll<T>)CacheItemConfig.DalObject).ReadAll();
                }

            }
            catch (DAOException eDataLayer)
            {
                ExceptionManager.HandleCacheLayerException(eDataLayer, true);
            }
            catch (BaseException eApplication)
            {
                ExceptionManager.HandleCacheLayerException(eApplication, true);
            }
            return qr;
        }
    }
}
