// Stand-in for NCache's client (Alachisoft.NCache.Web): the error a cache operation or query raises.
using System;

namespace Alachisoft.NCache.Web
{
    [Serializable]
    public class CacheException : Exception
    {
        public CacheException(string message) : base(message) { }
        public CacheException(string message, Exception inner) : base(message, inner) { }
    }
}
