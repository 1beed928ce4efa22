// Stand-in for EnterPrise.Library.Extender.DataAccessBlock.OracleDatabase: the Enterprise Library Database
// for the ODP.NET provider ("Oracle.DataAccess.Client"); here it runs on the ODP.NET stand-in, i.e. on PostgreSQL.
namespace EnterPrise.Library.Extender.DataAccessBlock
{
    public class OracleDatabase : Microsoft.Practices.EnterpriseLibrary.Data.Oracle.OracleDatabase
    {
        public OracleDatabase(string connectionString)
            : base(connectionString)
        {
        }
    }
}
