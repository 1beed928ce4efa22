using Infra.Helper.Common;


namespace Infra.Helper.Behavior
{
    /// <summary>
    /// read by query with filter syntax and page info
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IDataReadByQueryWithPage<T>
    {
        QueryResult<T> ReadByQuery(FilterParamCollection objFilters, int intStartIndex, int intRecCount, string strSortOrder = null);
    }
}
