// Stand-in for Enterprise Library's Database (Microsoft.Practices.EnterpriseLibrary.Data): runs commands on
// a connection string through an ADO.NET provider. Each call opens a (pooled) connection and closes it.
namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    using System;
    using System.Collections.Concurrent;
    using System.Data;
    using System.Data.Common;

    public abstract class Database
    {
        /// <summary>Parameters found per connection string and procedure, as Enterprise Library caches them.</summary>
        private static readonly ConcurrentDictionary<string, DbParameter[]> ParameterCache =
            new ConcurrentDictionary<string, DbParameter[]>(StringComparer.OrdinalIgnoreCase);

        private readonly string connectionString;
        private readonly DbProviderFactory providerFactory;

        protected Database(string connectionString, DbProviderFactory dbProviderFactory)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentException("The connection string is empty.", "connectionString");
            }

            if (dbProviderFactory == null)
            {
                throw new ArgumentNullException("dbProviderFactory");
            }

            this.connectionString = connectionString;
            this.providerFactory = dbProviderFactory;
        }

        /// <summary>
        /// A stored procedure command whose parameters are found from the database (always, so that out and
        /// cursor parameters are known); the values go in order to its In / InOut parameters.
        /// </summary>
        public virtual DbCommand GetStoredProcCommand(string storedProcedureName, params object[] parameterValues)
        {
            if (string.IsNullOrEmpty(storedProcedureName))
            {
                throw new ArgumentException("The stored procedure name is empty.", "storedProcedureName");
            }

            DbCommand command = this.providerFactory.CreateCommand();
            command.CommandType = CommandType.StoredProcedure;
            command.CommandText = storedProcedureName;
            // Parameters are looked up from the database even when no values are passed. In
            // Enterprise Library, the overload without values does not query the database.
            this.DiscoverParameters(command);
            // Values are matched in order to In and InOut parameters only. Extra values are
            // ignored, and parameters past the last value are left without one. Enterprise Library
            // instead throws when the number of values does not match the number of parameters.
            if (parameterValues != null)
            {
                int v = 0;
                foreach (DbParameter p in command.Parameters)
                {
                    if (v >= parameterValues.Length)
                    {
                        break;
                    }

                    if (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput)
                    {
                        p.Value = parameterValues[v++] ?? DBNull.Value;
                    }
                }
            }

            return command;
        }

        public virtual void SetParameterValue(DbCommand command, string parameterName, object value)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            command.Parameters[this.BuildParameterName(parameterName)].Value = value ?? DBNull.Value;
        }

        public virtual object GetParameterValue(DbCommand command, string name)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            return command.Parameters[this.BuildParameterName(name)].Value;
        }

        public virtual object ExecuteScalar(CommandType commandType, string commandText)
        {
            using (DbCommand command = this.providerFactory.CreateCommand())
            using (DbConnection connection = this.OpenConnection())
            {
                command.CommandType = commandType;
                command.CommandText = commandText;
                command.Connection = connection;
                return command.ExecuteScalar();
            }
        }

        /// <summary>Fills the command's parameters from the database's description of the procedure.</summary>
        protected abstract void DeriveParameters(DbCommand discoveryCommand);

        /// <summary>The parameter name as the provider knows it (unchanged here; the provider matches loosely).</summary>
        protected virtual string BuildParameterName(string name)
        {
            return name;
        }

        /// <summary>A new connection on the connection string, not yet open.</summary>
        public virtual DbConnection CreateConnection()
        {
            DbConnection connection = this.providerFactory.CreateConnection();
            connection.ConnectionString = this.connectionString;
            return connection;
        }

        protected DbConnection OpenConnection()
        {
            DbConnection connection = this.CreateConnection();
            connection.Open();
            return connection;
        }

        private void DiscoverParameters(DbCommand command)
        {
            string key = this.connectionString + "|" + command.CommandText.Trim();
            DbParameter[] cached;
            if (!ParameterCache.TryGetValue(key, out cached))
            {
                using (DbConnection connection = this.OpenConnection())
                using (DbCommand discovery = this.providerFactory.CreateCommand())
                {
                    discovery.CommandType = CommandType.StoredProcedure;
                    discovery.CommandText = command.CommandText;
                    discovery.Connection = connection;
                    this.DeriveParameters(discovery);
                    cached = new DbParameter[discovery.Parameters.Count];
                    discovery.Parameters.CopyTo(cached, 0);
                }

                ParameterCache[key] = cached;
            }

            command.Parameters.Clear();
            foreach (DbParameter p in cached)
            {
                command.Parameters.Add(((ICloneable)p).Clone());
            }
        }
    }
}
