using Infra.Helper.Common;

namespace Infra.Helper.Behavior
{
    /// <summary>
    /// read by query with filter syntax
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IDataReadByQuery<T>
    {
        QueryResult<T> ReadByQuery(FilterParamCollection objFilters, string strSortOrder = null);
    }
}
