using Infra.Helper.Common;

namespace Infra.Helper.Behavior
{
    /// <summary>
    /// read all with filter and sort syntax 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IDataReadAllByPage<T>
    {
        QueryResult<T> ReadAll(int intStartIndex, int intRecCount, string strSortOrder = null);
    }
}
