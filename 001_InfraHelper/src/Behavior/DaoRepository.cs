/*
 * Data-access repository over a Telerik OpenAccess context, where C is the context, E the stored
 * entity type and D the type handed to callers. ReadAll loads every E and maps it into D through
 * Utility helpers, and ReadBy filters that result in memory.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Telerik.OpenAccess;
using Infra.Helper.Error;
using Infra.Helper.Common;
using Infra.Helper.DataAccess;

namespace Infra.Helper.Behavior
{
    public abstract partial class DaoRepository<C, E, D> : IRepository<D> where C : OpenAccessContext , new() where E : new() where D : new()
    {
        C objDBContext = new C();

        public C DBContext
        {
            get { return objDBContext; }
            set { objDBContext = value; }
        }

        
        public virtual EntityCollection<D> ReadAll()
        {
            return Utility.InjectFromColls<D>(Utility.ToEntityCollection(objDBContext.GetAll<E>()));
        }

        public virtual QueryResult<D> ReadBy(Func<D, bool> predicate)
        {
            // The predicate runs on D objects after ReadAll has loaded every row, so no filtering
            // reaches the database.
            IEnumerable<D> matches = ReadAll().Where(predicate);
            EntityCollection<D> entityCollection = Utility.InjectFromColls<D>(matches);

            QueryResult<D> queryResult = new QueryResult<D>();
            queryResult.RecordCount = entityCollection.Count();
            Utility.AddRange(queryResult.QueryData, entityCollection);

            return queryResult;
        }
    }
}
