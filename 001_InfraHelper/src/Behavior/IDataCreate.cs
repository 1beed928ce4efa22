using Infra.Helper.Common;

namespace Infra.Helper.Behavior
{
    /// <summary>
    /// Data Create data access component
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IDataCreate<T>
    {
        object Create(T objBO);
    }
}
