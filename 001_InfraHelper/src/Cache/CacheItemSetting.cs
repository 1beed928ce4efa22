/*
 * Plain settings holder for one cache entry: its name, the path of a file it depends on, the
 * ASP.NET CacheItemPriority and a data-access object. Each is kept in a field with a matching
 * get/set property, and none is checked or defaulted.
 */
using System.Web.Caching;
using System.Xml.Serialization;

namespace Infra.Helper.Cache
{
    public class CacheItemSetting
    {
        #region " Member Variables "

        private string strCacheName;
        
        private string strFileDependencyPath;
        
        private CacheItemPriority enumSetPriority;

        private object objDAO;

        #endregion


        public string CacheName { get { return strCacheName; } set { strCacheName = value; } }

        public string FileDependencyPath { get { return strFileDependencyPath; } set { strFileDependencyPath = value; } }

        public CacheItemPriority Priority { get { return enumSetPriority; } set { enumSetPriority = value; } }

        public object DalObject { get { return objDAO; } set { objDAO = value; } }


    }
}
