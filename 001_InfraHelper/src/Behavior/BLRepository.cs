/*
 * Business-layer repository that passes every IRepository call straight to the data-access object
 * given through DaoObject and returns its result unchanged. Each method is virtual, so a subclass
 * can add business rules around the delegated call.
 */
using System;
using Infra.Helper.Error;
using Infra.Helper.Common;
using Infra.Helper.DataAccess;

namespace Infra.Helper.Behavior
{
    public abstract class BLRepository<D> : IRepository<D> where D : new()
    {
        private IRepository<D> objDao;

        /// <summary>
        /// Write-only, and it must be set before any method is called.
        /// </summary>
        public IRepository<D> DaoObject { set { objDao = value; } }

        public virtual EntityCollection<D> ReadAll()
        {
            return objDao.ReadAll();
        }

        public virtual void Create(D Dto)
        {
            objDao.Create(Dto);
        }

        public virtual void Delete(D Dto)
        {
            objDao.Delete(Dto);
        }

        public virtual void Update(D Dto)
        {
            objDao.Update(Dto);
        }

        public virtual QueryResult<D> ReadBy(Func<D, bool> predicate)
        {
            return objDao.ReadBy(predicate);                     
        }

    }
}
