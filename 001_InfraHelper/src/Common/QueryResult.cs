/*
 * Pairs a query's result rows with a record count that the caller sets separately.
 */
using Infra.Helper.Common;

namespace Infra.Helper.Common
{
    public class QueryResult<T>
    {
        #region Member Variables
        private EntityCollection<T> QueryResultSet = null;

        private int intRecordCount;

        #endregion

        #region Constructor
        public QueryResult()
        {
            // QueryData has a private setter used only here, so it is never null and callers fill
            // it in place.
            QueryData = new EntityCollection<T>();
        }
        #endregion

        #region Property
        public EntityCollection<T> QueryData 
        {
            get { return QueryResultSet; }
            private set { QueryResultSet = value; }
        }

        public int RecordCount 
        {
            get { return intRecordCount; }
            set { intRecordCount = value; } 
        }
        #endregion
    }
}
