// Stand-in for ODP.NET (Oracle.DataAccess.Client.OracleCommand): runs a command, here on PostgreSQL.
//
// CommandType.StoredProcedure "PKG.PROC" runs   SELECT * FROM "pkg"."proc"(args)   (names lower-cased;
// "A.B.C" uses the last two parts; a name without a dot is found on the search_path), inside a transaction
// of its own when the connection has none:
//   - In / InOut parameters are the arguments: by position when the parameters came from DeriveParameters
//     (each cast to the declared type, e.g. @a0::integer), else by name ("name" => @a0).
//   - An Oracle object or collection value (IOracleCustomType, or an array of them) goes as json text
//     (see UdtJson); cast to json/jsonb/text if the argument is declared so, to a composite type through
//     jsonb_populate_record, to an array of a composite type through jsonb_populate_recordset.
//   - The row the function returns gives the Out / InOut values (column matched by name, else by position).
//   - Every refcursor column (a refcursor OUT parameter) is read with FETCH ALL in the same transaction;
//     the reader then gives those rows (one result per cursor, in order) and the parameter's Value is the
//     DataTable. With no refcursor the reader gives the function's own rows (RETURNS SETOF / TABLE).
// An OracleDependency tied to the command learns the tables the function read (see OracleDependency).
// CommandType.Text is handed to Npgsql as it is.
// Everything is read into memory before returning (the reader is a DataTableReader), so no connection or
// transaction stays open behind a reader that the caller forgets to close.
namespace Oracle.DataAccess.Client
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using System.Text;
    using Npgsql;
    using NpgsqlTypes;
    using Oracle.DataAccess.Types;

    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();
        private OracleConnection connection;
        private string commandText = string.Empty;
        private int commandTimeout = 30;
        private CommandType commandType = CommandType.Text;

        public OracleCommand()
        {
        }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            this.CommandText = commandText;
            this.connection = connection;
        }

        public override string CommandText
        {
            get { return this.commandText; }
            set { this.commandText = value ?? string.Empty; }
        }

        public override int CommandTimeout
        {
            get { return this.commandTimeout; }
            set { this.commandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return this.commandType; }
            set { this.commandType = value; }
        }

        public new OracleConnection Connection
        {
            get { return this.connection; }
            set { this.connection = value; }
        }

        public new OracleParameterCollection Parameters
        {
            get { return this.parameters; }
        }

        public override bool DesignTimeVisible { get; set; }

        /// <summary>The change notification tied to this command (OracleDependency), if any.</summary>
        internal OracleDependency Dependency { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return this.connection; }
            set { this.connection = (OracleConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return this.parameters; }
        }

        protected override DbTransaction DbTransaction { get; set; }

        /// <summary>
        /// Empty here: ODP.NET's Cancel asks the server to stop the running command, while in this
        /// stub a running call goes on until it ends or hits CommandTimeout.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        /// <summary>Runs the command: -1 for a stored procedure (as ODP.NET), rows affected for SQL text.</summary>
        public override int ExecuteNonQuery()
        {
            return this.Run().RecordsAffected;
        }

        public override object ExecuteScalar()
        {
            DataTable first = this.Run().Tables[0];
            return first.Rows.Count > 0 && first.Columns.Count > 0 ? first.Rows[0][0] : null;
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OracleParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            Outcome outcome = this.Run();
            // The connection is closed at once, after every row has been read into memory.
            // ADO.NET's CloseConnection closes it only when the reader is closed. Every other
            // CommandBehavior flag, such as SingleRow or SchemaOnly, is ignored, so all rows and
            // results are always read.
            if ((behavior & CommandBehavior.CloseConnection) != 0)
            {
                this.connection.Close();
            }

            return new DataTableReader(outcome.Tables.ToArray());
        }

        /// <summary>Splits "PKG.PROC" into schema and function name, lower case (schema null when no dot).</summary>
        internal static void SplitName(string commandText, out string schema, out string function)
        {
            string[] parts = commandText.Trim().Split('.');
            function = parts[parts.Length - 1].Trim().ToLowerInvariant();
            schema = parts.Length > 1 ? parts[parts.Length - 2].Trim().ToLowerInvariant() : null;
        }

        internal static string QuoteIdent(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        internal NpgsqlConnection OpenInner()
        {
            if (this.connection == null || this.connection.Inner == null || this.connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("OracleCommand needs an open Connection.");
            }

            return this.connection.Inner;
        }

        private static bool IsDriverError(Exception e)
        {
            return e is NpgsqlException || e is System.IO.IOException || e is System.Net.Sockets.SocketException || e is TimeoutException;
        }

        private static bool IsJsonType(string pgType)
        {
            return pgType == "json" || pgType == "jsonb";
        }

        private static DataTable ReadTable(DbDataReader reader, List<string> typeNames)
        {
            DataTable table = new DataTable();
            table.Locale = CultureInfo.InvariantCulture;
            for (int i = 0; i < reader.FieldCount; i++)
            {
                string name = reader.GetName(i);
                if (string.IsNullOrEmpty(name))
                {
                    name = "column" + i.ToString(CultureInfo.InvariantCulture);
                }

                string unique = name;
                for (int n = 1; table.Columns.Contains(unique); n++)
                {
                    unique = name + "_" + n.ToString(CultureInfo.InvariantCulture);
                }

                Type fieldType;
                try
                {
                    fieldType = reader.GetFieldType(i);
                }
                catch (Exception)
                {
                    fieldType = null;
                }

                if (fieldType == null || fieldType == typeof(DBNull))
                {
                    fieldType = typeof(object);
                }

                table.Columns.Add(unique, fieldType);
                typeNames.Add(reader.GetDataTypeName(i));
            }

            object[] values = new object[reader.FieldCount];
            while (reader.Read())
            {
                reader.GetValues(values);
                table.Rows.Add(values);
            }

            return table;
        }

        /// <summary>A .NET value as Npgsql takes it.</summary>
        private static object ToPgValue(object v)
        {
            if (v == null)
            {
                return DBNull.Value;
            }

            if (v is Enum)
            {
                return Convert.ToInt64(v, CultureInfo.InvariantCulture);
            }

            if (v is char)
            {
                return v.ToString();
            }

            if (v is sbyte || v is ushort)
            {
                return Convert.ToInt32(v, CultureInfo.InvariantCulture);
            }

            if (v is uint)
            {
                return Convert.ToInt64(v, CultureInfo.InvariantCulture);
            }

            if (v is ulong)
            {
                return Convert.ToDecimal(v, CultureInfo.InvariantCulture);
            }

            return v;
        }

        private Outcome Run()
        {
            NpgsqlConnection pg = this.OpenInner();
            try
            {
                return this.commandType == CommandType.StoredProcedure ? this.RunFunction(pg) : this.RunText(pg);
            }
            catch (Exception e) when (IsDriverError(e))
            {
                throw OracleException.From(e, false);
            }
        }

        private NpgsqlCommand NewPgCommand(NpgsqlConnection pg, string sql)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(sql, pg);
            cmd.CommandTimeout = this.commandTimeout;
            return cmd;
        }

        private Outcome RunText(NpgsqlConnection pg)
        {
            Outcome outcome = new Outcome();
            using (NpgsqlCommand cmd = this.NewPgCommand(pg, this.commandText))
            {
                foreach (OracleParameter p in this.parameters)
                {
                    if (p.Direction == ParameterDirection.Input || p.Direction == ParameterDirection.InputOutput)
                    {
                        object v = UdtJson.IsUdt(p.Value) ? UdtJson.Write(p.Value, this.connection) : p.Value;
                        cmd.Parameters.AddWithValue(p.ParameterName.TrimStart(':', '@', '?'), ToPgValue(v));
                    }
                }

                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    do
                    {
                        outcome.Tables.Add(ReadTable(reader, new List<string>()));
                    }
                    while (reader.NextResult());
                    outcome.RecordsAffected = reader.RecordsAffected;
                }
            }

            return outcome;
        }

        private Outcome RunFunction(NpgsqlConnection pg)
        {
            bool ownTransaction = this.connection.CurrentTransaction == null;
            if (this.Dependency != null)
            {
                this.Dependency.Arm(this.connection.ConnectionString);
            }

            NpgsqlTransaction tx = ownTransaction ? pg.BeginTransaction() : null;
            try
            {
                Outcome outcome = new Outcome { RecordsAffected = -1 };
                DataTable row;
                List<string> typeNames = new List<string>();
                using (NpgsqlCommand cmd = this.NewPgCommand(pg, string.Empty))
                {
                    cmd.CommandText = this.BuildCall(cmd.Parameters);
                    using (NpgsqlDataReader reader = cmd.ExecuteReader())
                    {
                        row = ReadTable(reader, typeNames);
                    }
                }

                Dictionary<int, DataTable> cursors = new Dictionary<int, DataTable>();
                for (int c = 0; c < typeNames.Count; c++)
                {
                    string cursorName = row.Rows.Count > 0 ? row.Rows[0][c] as string : null;
                    if (typeNames[c] == "refcursor" && cursorName != null)
                    {
                        using (NpgsqlCommand fetch = this.NewPgCommand(pg, "FETCH ALL FROM " + QuoteIdent(cursorName)))
                        using (NpgsqlDataReader reader = fetch.ExecuteReader())
                        {
                            DataTable rows = ReadTable(reader, new List<string>());
                            cursors[c] = rows;
                            outcome.Tables.Add(rows);
                        }
                    }
                }

                if (outcome.Tables.Count == 0)
                {
                    outcome.Tables.Add(row);
                }

                this.AssignOutputs(row, cursors);
                if (this.Dependency != null)
                {
                    this.Dependency.Register(pg);
                }

                if (ownTransaction)
                {
                    tx.Commit();
                }

                return outcome;
            }
            catch (Exception)
            {
                if (this.Dependency != null)
                {
                    this.Dependency.Disarm();
                }

                if (ownTransaction)
                {
                    try
                    {
                        tx.Rollback();
                    }
                    catch (Exception)
                    {
                        // the connection may be gone; the first error is the one to report
                    }
                }

                throw;
            }
            finally
            {
                if (tx != null)
                {
                    tx.Dispose();
                }
            }
        }

        /// <summary>Builds SELECT * FROM "schema"."function"(...) and its Npgsql parameters.</summary>
        private string BuildCall(NpgsqlParameterCollection args)
        {
            string schema;
            string function;
            SplitName(this.commandText, out schema, out function);
            bool positional = false;
            foreach (OracleParameter p in this.parameters)
            {
                positional |= p.PgType != null;
            }

            StringBuilder sql = new StringBuilder("SELECT * FROM ");
            if (schema != null)
            {
                sql.Append(QuoteIdent(schema)).Append('.');
            }

            sql.Append(QuoteIdent(function)).Append('(');
            int n = 0;
            foreach (OracleParameter p in this.parameters)
            {
                if (p.Direction != ParameterDirection.Input && p.Direction != ParameterDirection.InputOutput)
                {
                    continue;
                }

                string placeholder = "@a" + n.ToString(CultureInfo.InvariantCulture);
                if (n > 0)
                {
                    sql.Append(", ");
                }

                // Without derived parameters, arguments bind by name in PostgreSQL's named
                // notation ("name" => @a0). ODP.NET binds by position unless BindByName is set,
                // and this stub has no BindByName, so the parameter names must match the
                // function's argument names.
                if (!positional)
                {
                    sql.Append(QuoteIdent(OracleParameter.Normalize(p.ParameterName))).Append(" => ");
                }

                object v = p.Value;
                bool hasValue = v != null && !(v is DBNull);
                NpgsqlParameter arg;
                if (hasValue && (UdtJson.IsUdt(v) || (IsJsonType(p.PgType) && !(v is string))))
                {
                    arg = new NpgsqlParameter(placeholder.Substring(1), NpgsqlDbType.Text);
                    arg.Value = v is string ? v : UdtJson.Write(v, this.connection);
                    sql.Append(UdtArgument(placeholder, p.PgType));
                }
                else
                {
                    arg = new NpgsqlParameter(placeholder.Substring(1), ToPgValue(v));
                    sql.Append(placeholder);
                    if (p.PgType != null)
                    {
                        sql.Append("::").Append(p.PgType);
                    }
                }

                args.Add(arg);
                n++;
            }

            sql.Append(')');
            return sql.ToString();
        }

        /// <summary>How json text reaches an argument of the given declared type.</summary>
        private static string UdtArgument(string placeholder, string pgType)
        {
            if (pgType == null)
            {
                return placeholder + "::jsonb";
            }

            if (IsJsonType(pgType) || pgType == "text" || pgType.StartsWith("character", StringComparison.Ordinal))
            {
                return placeholder + "::" + pgType;
            }

            if (pgType.EndsWith("[]", StringComparison.Ordinal))
            {
                string element = pgType.Substring(0, pgType.Length - 2);
                return "(SELECT COALESCE(array_agg(r), ARRAY[]::" + pgType + ") FROM jsonb_populate_recordset(NULL::"
                    + element + ", " + placeholder + "::jsonb) r)";
            }

            return "jsonb_populate_record(NULL::" + pgType + ", " + placeholder + "::jsonb)";
        }

        /// <summary>Out / InOut / ReturnValue parameters take the returned row's values.</summary>
        private void AssignOutputs(DataTable row, Dictionary<int, DataTable> cursors)
        {
            int k = 0;
            foreach (OracleParameter p in this.parameters)
            {
                if (p.Direction == ParameterDirection.Input)
                {
                    continue;
                }

                int column = ColumnOf(row, p.ParameterName);
                if (column < 0 && k < row.Columns.Count)
                {
                    column = k;
                }

                k++;
                if (column < 0)
                {
                    continue;
                }

                DataTable cursor;
                if (cursors.TryGetValue(column, out cursor))
                {
                    p.Value = cursor;
                }
                else
                {
                    p.Value = row.Rows.Count > 0 ? row.Rows[0][column] : DBNull.Value;
                }
            }
        }

        private static int ColumnOf(DataTable table, string parameterName)
        {
            return OracleParameter.IndexOfName(parameterName, table.Columns.Count, i => table.Columns[i].ColumnName);
        }

        private sealed class Outcome
        {
            internal readonly List<DataTable> Tables = new List<DataTable>();

            internal int RecordsAffected;
        }
    }
}
