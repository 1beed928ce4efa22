/*
 * Deletes an object of type T and returns an untyped result.
 */
using Infra.Helper.Common;

namespace Infra.Helper.Behavior
{
    public interface IDataDelete<T>
    {
        object Delete(T objBo);
    }
}
