// Stand-in for NCache's client (Alachisoft.NCache.Web): a value to insert with its dependency and group.
using System;
using System.Web.Caching;

namespace Alachisoft.NCache.Web.Caching
{
    public class CacheItem
    {
        public CacheItem(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        /// <summary>When this dependency reports HasChanged, the item is dropped from the cache.</summary>
        public CacheDependency Dependency { get; set; }

        public string Group { get; set; }

        public string SubGroup { get; set; }
    }
}
