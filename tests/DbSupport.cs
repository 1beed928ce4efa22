using System.Configuration;
using Oracle.DataAccess.Client;

namespace Infra.Tests
{
    /// <summary>
    /// SQL on the test database (the Connection string), values as parameters @p0, @p1, ...
    /// </summary>
    public static class DbSupport
    {
        public static object Sql(string sql, params object[] values)
        {
            using (var con = new OracleConnection(ConfigurationManager.ConnectionStrings["Connection"].ConnectionString))
            {
                con.Open();
                var cmd = new OracleCommand(sql, con);
                for (int i = 0; i < values.Length; i++)
                {
                    cmd.Parameters.Add(new OracleParameter { ParameterName = "p" + i, Value = values[i] });
                }
                return cmd.ExecuteScalar();
            }
        }
    }
}
