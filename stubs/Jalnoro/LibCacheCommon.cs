// Stand-in for the maker's Jalnoro.Lib.LibCacheCommon (cache search, column mapping and query
// builder contracts, Existence), as used by Infra.UI.AutoCompleteLovExtension and
// Infra.UI.Filters.ErrorUtility.
using System;
using System.Text;
using System.Web.Script.Serialization;

namespace Jalnoro.Lib.LibCacheCommon
{
    /// <summary>Form of the query text an ICacheQueryBuilder gives.</summary>
    public enum QueryType
    {
        Structured
    }

    /// <summary>
    /// A search in a cached table. Derived searches add their criteria as public properties;
    /// ToBase64 carries all of them to the browser and back.
    /// </summary>
    public class BaseCacheSearch
    {
        /// <summary>Key (name) of the cached table searched.</summary>
        public string TableKey { get; set; }

        /// <summary>The search's public properties as JSON, UTF-8, in base64.</summary>
        public string ToBase64()
        {
            string json = new JavaScriptSerializer().Serialize(this);
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }
    }
}

namespace Jalnoro.Lib.LibCacheCommon.Interfaces
{
    /// <summary>Describes how a cached table shows in an auto-complete or LOV grid.</summary>
    public interface ICacheHelper
    {
        /// <summary>
        /// Columns as "member:title:target;member:title:target;..." — title "null" hides the
        /// column, target names the page field the value goes to.
        /// </summary>
        string GetAutoCompleteColumns();

        /// <summary>True when only distinct rows are shown.</summary>
        bool ShowDistinctValuesOnly { get; }
    }

    /// <summary>Builds a filter applied to a cache search before the user's own.</summary>
    public interface ICacheQueryBuilder
    {
        string GetQuery(QueryType queryType);
    }
}

namespace Jalnoro.Lib.LibCacheCommon.Enums
{
    /// <summary>Whether a looked-up cache record exists, and if not, why.</summary>
    public enum Existence
    {
        Yes,
        No,
        Cancelled,
        Deleted,
        Expired,
        Inactive,
        Notvalid
    }
}
