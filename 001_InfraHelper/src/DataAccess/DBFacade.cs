/*
 * Hands out a DBContext per store: Oracle returns a new OracleHelper, optionally built from a
 * DBCon, while SQLServer and Access always throw DataStoreException.
 */
using Infra.Helper.Error;

namespace Infra.Helper.DataAccess
{
    public static class DBFacade
    {
        public static DBContext Oracle()
        {
            return new OracleHelper();

        }

        public static DBContext Oracle(DBCon dbConn)
        {
            return new OracleHelper(dbConn);

        }

        public static DBContext SQLServer()
        {
            throw new DataStoreException("SQL Server : Not Implemented");
        }

        public static DBContext Access()
        {
            throw new DataStoreException("Access : Not Implemented");
        }
    }
}
