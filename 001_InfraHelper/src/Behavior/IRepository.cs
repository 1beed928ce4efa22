/*
 * Repository contract for a T with a public parameterless constructor: read all or by predicate,
 * and create, delete or update single items without returning a result.
 */
using System;
using Infra.Helper.Common;

namespace Infra.Helper.Behavior
{
    public interface IRepository<T> where T : new()
    {
        #region READ
        EntityCollection<T> ReadAll();
        QueryResult<T> ReadBy(Func<T, bool> predicate);
        #endregion

        #region CREATE
        void Create(T Dto);
        #endregion 

        #region DELETE
        void Delete(T Dto);
        #endregion

        #region UPDATE
        void Update(T Dto);
        #endregion
    }
}
