using Infra.Helper.Common;

namespace Infra.Helper.Behavior
{
    /// <summary>
    /// read all without filter and sort syntax
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IDataReadAll<T>
    {
        QueryResult<T> ReadAll();
    }
}
