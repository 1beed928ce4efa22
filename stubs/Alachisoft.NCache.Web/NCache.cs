// Stand-in for NCache's client (Alachisoft.NCache.Web): an in-process cache per cache name.
using System;
using System.Collections.Generic;

namespace Alachisoft.NCache.Web.Caching
{
    /// <summary>Entry point: hands out the one in-process <see cref="Cache"/> kept for each cache name.</summary>
    public static class NCache
    {
        private static readonly Dictionary<string, Cache> caches =
            new Dictionary<string, Cache>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Returns the cache of that name (names ignore case), creating it on first use.</summary>
        public static Cache InitializeCache(string cacheId)
        {
            if (string.IsNullOrEmpty(cacheId)) throw new ArgumentNullException("cacheId");
            lock (caches)
            {
                Cache cache;
                if (!caches.TryGetValue(cacheId, out cache))
                {
                    cache = new Cache(cacheId);
                    caches.Add(cacheId, cache);
                }
                return cache;
            }
        }
    }

    /// <summary>How a read treats a miss; this in-process cache has no data source, so every option reads the cache only.</summary>
    public enum DSReadOption
    {
        None = 0,
        ReadThru = 1,
        OptionalReadThru = 2
    }
}
