// Stand-in for Enterprise Library's Oracle Database (Microsoft.Practices.EnterpriseLibrary.Data.Oracle):
// a Database on the ODP.NET stand-in (Oracle.DataAccess.Client), which hands commands on to PostgreSQL.
namespace Microsoft.Practices.EnterpriseLibrary.Data.Oracle
{
    using System.Data.Common;
    using global::Oracle.DataAccess.Client;

    public class OracleDatabase : Database
    {
        public OracleDatabase(string connectionString)
            : base(connectionString, OracleClientFactory.Instance)
        {
        }

        protected override void DeriveParameters(DbCommand discoveryCommand)
        {
            OracleCommandBuilder.DeriveParameters((OracleCommand)discoveryCommand);
        }
    }
}
