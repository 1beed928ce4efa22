// Stand-in for ODP.NET (Oracle.DataAccess.Client.OracleCommandBuilder): only DeriveParameters, which asks
// PostgreSQL's catalog (pg_proc) for the function's arguments: names, in/out modes and declared types.
// A function's RETURNS TABLE columns are not parameters. Overloaded functions: the oldest one is taken.
namespace Oracle.DataAccess.Client
{
    using System;
    using System.Data;
    using Npgsql;

    public sealed class OracleCommandBuilder
    {
        private const string Lookup =
            "SELECT p.proargnames, p.proargmodes::text[], " +
            "ARRAY(SELECT pg_catalog.format_type(u.t, NULL) " +
            "FROM unnest(COALESCE(p.proallargtypes, p.proargtypes::oid[])) WITH ORDINALITY AS u(t, i) ORDER BY u.i) " +
            "FROM pg_catalog.pg_proc p JOIN pg_catalog.pg_namespace n ON n.oid = p.pronamespace " +
            "WHERE p.prokind = 'f' AND p.proname = @fn AND ";

        /// <summary>Fills command.Parameters with the arguments of the function that command.CommandText names.</summary>
        public static void DeriveParameters(OracleCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // CommandType is never checked, so any command text is looked up as a function name;
            // ODP.NET throws InvalidOperationException unless CommandType is StoredProcedure.
            string schema;
            string function;
            OracleCommand.SplitName(command.CommandText, out schema, out function);
            NpgsqlConnection pg = command.OpenInner();
            string[] names = null;
            string[] modes = null;
            string[] types = null;
            bool found = false;
            try
            {
                string where = schema == null ? "pg_catalog.pg_function_is_visible(p.oid)" : "n.nspname = @schema";
                using (NpgsqlCommand cmd = new NpgsqlCommand(Lookup + where + " ORDER BY p.oid LIMIT 1", pg))
                {
                    cmd.Parameters.AddWithValue("fn", function);
                    if (schema != null)
                    {
                        cmd.Parameters.AddWithValue("schema", schema);
                    }

                    using (NpgsqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            found = true;
                            names = reader.IsDBNull(0) ? null : (string[])reader.GetValue(0);
                            modes = reader.IsDBNull(1) ? null : (string[])reader.GetValue(1);
                            types = (string[])reader.GetValue(2);
                        }
                    }
                }
            }
            catch (NpgsqlException e)
            {
                throw OracleException.From(e, false);
            }

            if (!found)
            {
                string qualified = schema == null ? function : schema + "." + function;
                throw new OracleException(
                    6550,
                    "PLS-00201 identifier '" + command.CommandText + "' must be declared (no function " + qualified + " in PostgreSQL)",
                    null);
            }

            command.Parameters.Clear();
            for (int i = 0; i < types.Length; i++)
            {
                string mode = modes == null ? "i" : modes[i];
                if (mode == "t")
                {
                    continue;
                }

                string name = names != null && i < names.Length && !string.IsNullOrEmpty(names[i])
                    ? names[i]
                    : "$" + (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                OracleParameter p = new OracleParameter();
                p.ParameterName = name;
                p.Direction = mode == "o" ? ParameterDirection.Output
                    : mode == "b" ? ParameterDirection.InputOutput
                    : ParameterDirection.Input;
                p.PgType = types[i];
                p.OracleDbType = TypeOf(types[i]);
                command.Parameters.Add(p);
            }
        }

        private static OracleDbType TypeOf(string pgType)
        {
            if (pgType.EndsWith("[]", StringComparison.Ordinal))
            {
                return OracleDbType.Array;
            }

            string t = pgType;
            int paren = t.IndexOf('(');
            if (paren > 0)
            {
                t = t.Substring(0, paren);
            }

            switch (t)
            {
                case "refcursor": return OracleDbType.RefCursor;
                case "smallint": return OracleDbType.Int16;
                case "integer": return OracleDbType.Int32;
                case "bigint": return OracleDbType.Int64;
                case "numeric": return OracleDbType.Decimal;
                case "real":
                case "double precision": return OracleDbType.Double;
                case "date": return OracleDbType.Date;
                case "bytea": return OracleDbType.Blob;
                case "json":
                case "jsonb": return OracleDbType.Object;
                default:
                    return t.StartsWith("timestamp", StringComparison.Ordinal) ? OracleDbType.TimeStamp : OracleDbType.Varchar2;
            }
        }
    }
}
