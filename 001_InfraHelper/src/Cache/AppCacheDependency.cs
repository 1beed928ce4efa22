using System.Data.Common;
using System.Web.Caching;

namespace Infra.Helper.Cache
{
    /// <summary>
    /// Cache dependency on the data behind a database command
    /// </summary>
    public class AppCacheDependency : CacheDependency
    {
        public DbCommand Command { get; set; }
    }
}
