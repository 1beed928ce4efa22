// Stand-in for ODP.NET (Oracle.DataAccess.Client.OracleClientFactory): makes the stand-in's connections,
// commands and parameters (used by the Enterprise Library Database stand-in).
namespace Oracle.DataAccess.Client
{
    using System.Data.Common;

    public sealed class OracleClientFactory : DbProviderFactory
    {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();

        public override DbConnection CreateConnection()
        {
            return new OracleConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new OracleCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new OracleParameter();
        }
    }
}
