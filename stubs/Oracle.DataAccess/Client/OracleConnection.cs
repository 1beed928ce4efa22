// Stand-in for ODP.NET (Oracle.DataAccess.Client.OracleConnection): an open line to the database,
// here a PostgreSQL connection through Npgsql (pooled by Npgsql).
namespace Oracle.DataAccess.Client
{
    using System;
    using System.Data;
    using System.Data.Common;
    using Npgsql;

    public sealed class OracleConnection : DbConnection
    {
        private string connectionString = string.Empty;
        private NpgsqlConnection inner;

        public OracleConnection()
        {
        }

        public OracleConnection(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        /// <summary>
        /// An Npgsql connection string (Host=...;Port=...;Database=...;Username=...;Password=...) is taken as it is.
        /// An Oracle-style "Data Source" key is read as host[:port]/database, or as a database name on localhost.
        /// </summary>
        public override string ConnectionString
        {
            get { return this.connectionString; }
            // There is no state check, so a string set while open is used only once the connection
            // is closed and opened again; ODP.NET throws InvalidOperationException when the string
            // is set on an open connection.
            set { this.connectionString = value ?? string.Empty; }
        }

        public override string Database
        {
            get { return this.inner == null ? string.Empty : this.inner.Database; }
        }

        public override string DataSource
        {
            get { return this.inner == null ? string.Empty : this.inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return this.inner == null ? string.Empty : this.inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return this.inner == null ? ConnectionState.Closed : this.inner.State; }
        }

        /// <summary>The PostgreSQL connection under this one.</summary>
        internal NpgsqlConnection Inner
        {
            get { return this.inner; }
        }

        /// <summary>The transaction begun on this connection and not yet ended, if any.</summary>
        internal OracleTransaction CurrentTransaction { get; set; }

        public override void Open()
        {
            // An open connection makes Open return quietly, where ODP.NET throws
            // InvalidOperationException.
            if (this.inner != null && this.inner.State == ConnectionState.Open)
            {
                return;
            }

            try
            {
                this.inner = new NpgsqlConnection(ToNpgsql(this.connectionString));
                this.inner.Open();
            }
            catch (Exception e)
            {
                this.inner = null;
                throw OracleException.From(e, true);
            }
        }

        public override void Close()
        {
            if (this.inner != null)
            {
                this.inner.Close();
                this.inner.Dispose();
                this.inner = null;
            }

            this.CurrentTransaction = null;
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("ChangeDatabase is not supported.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (this.inner == null)
            {
                throw new InvalidOperationException("The connection is not open.");
            }

            // Any isolation level is passed on to PostgreSQL; ODP.NET accepts only ReadCommitted
            // and Serializable and throws ArgumentException for the others.
            NpgsqlTransaction tx = isolationLevel == IsolationLevel.Unspecified
                ? this.inner.BeginTransaction()
                : this.inner.BeginTransaction(isolationLevel);
            this.CurrentTransaction = new OracleTransaction(this, tx);
            return this.CurrentTransaction;
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OracleCommand { Connection = this };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Close();
            }

            base.Dispose(disposing);
        }

        /// <summary>Makes an Npgsql connection string of this one (only "Data Source" is translated).</summary>
        internal static string ToNpgsql(string connectionString)
        {
            DbConnectionStringBuilder source = new DbConnectionStringBuilder();
            source.ConnectionString = connectionString;
            if (!source.ContainsKey("Data Source"))
            {
                return connectionString;
            }

            string dataSource = Convert.ToString(source["Data Source"]).Trim();
            source.Remove("Data Source");
            string host = "localhost";
            string port = null;
            // A bare "orcl" becomes Database=orcl on Host=localhost, where ODP.NET would resolve a
            // TNS alias; "db1:5433/sales" gives Host=db1, Port=5433, Database=sales.
            string database = dataSource;
            if (dataSource.StartsWith("//", StringComparison.Ordinal))
            {
                dataSource = dataSource.Substring(2);
            }

            int slash = dataSource.IndexOf('/');
            if (slash >= 0 || dataSource.IndexOf(':') >= 0)
            {
                string hostPart = slash >= 0 ? dataSource.Substring(0, slash) : dataSource;
                database = slash >= 0 ? dataSource.Substring(slash + 1) : null;
                int colon = hostPart.IndexOf(':');
                host = colon >= 0 ? hostPart.Substring(0, colon) : hostPart;
                port = colon >= 0 ? hostPart.Substring(colon + 1) : null;
            }

            if (!source.ContainsKey("Host") && !source.ContainsKey("Server"))
            {
                source["Host"] = host;
            }

            if (!string.IsNullOrEmpty(port) && !source.ContainsKey("Port"))
            {
                source["Port"] = port;
            }

            if (!string.IsNullOrEmpty(database) && !source.ContainsKey("Database"))
            {
                source["Database"] = database;
            }

            return source.ConnectionString;
        }
    }
}
