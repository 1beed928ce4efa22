// Stand-in for ODP.NET (Oracle.DataAccess.Client.OracleException): an error from the database.
// PostgreSQL errors arrive here and read as Oracle's "ORA-nnnnn: text".
namespace Oracle.DataAccess.Client
{
    using System;
    using System.Data.Common;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Npgsql;

    [Serializable]
    public sealed class OracleException : DbException
    {
        private static readonly Regex OraPrefix = new Regex(@"^\s*ORA-(\d{1,5})\s*:", RegexOptions.Compiled);

        private readonly int number;

        internal OracleException(int number, string text, Exception inner)
            : base("ORA-" + number.ToString("D5", CultureInfo.InvariantCulture) + ": " + text, inner)
        {
            this.number = number;
        }

        private OracleException(string oraMessage, int number, Exception inner)
            : base(oraMessage, inner)
        {
            this.number = number;
        }

        /// <summary>The Oracle error number (the nnnnn of ORA-nnnnn).</summary>
        public int Number
        {
            get { return this.number; }
        }

        /// <summary>
        /// Turns what Npgsql threw into an OracleException.
        /// A message that already starts "ORA-nnnnn:" (RAISE EXCEPTION 'ORA-20001: ...') is kept as it is;
        /// otherwise the SQLSTATE picks the nearest Oracle number (20000 when none fits).
        /// </summary>
        internal static OracleException From(Exception e, bool connecting)
        {
            OracleException ora = e as OracleException;
            if (ora != null)
            {
                return ora;
            }

            PostgresException pg = e as PostgresException;
            if (pg != null)
            {
                string text = pg.MessageText ?? string.Empty;
                Match m = OraPrefix.Match(text);
                if (m.Success)
                {
                    return new OracleException(text.Trim(), int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture), e);
                }

                return new OracleException(NumberFor(pg.SqlState), text, e);
            }

            if (e is NpgsqlException || e is System.Net.Sockets.SocketException || e is System.IO.IOException || e is TimeoutException)
            {
                return new OracleException(connecting ? 12541 : 3113, e.Message, e);
            }

            // e.g. an ArgumentException for a connection string Npgsql does not accept
            return new OracleException(connecting ? 12154 : 20000, e.Message, e);
        }

        private static int NumberFor(string sqlState)
        {
            switch (sqlState ?? string.Empty)
            {
                case "23505": return 1;      // unique constraint violated
                case "23503": return 2291;   // integrity constraint violated - parent key not found
                case "23502": return 1400;   // cannot insert NULL
                case "23514": return 2290;   // check constraint violated
                case "22001": return 12899;  // value too large for column
                case "22003": return 1438;   // value larger than specified precision
                case "22012": return 1476;   // divisor is equal to zero
                case "22P02": return 1722;   // invalid number
                case "22007":
                case "22008": return 1843;   // not a valid date
                case "40P01": return 60;     // deadlock detected
                case "55P03": return 54;     // resource busy
                case "57014": return 1013;   // user requested cancel
                case "42P01": return 942;    // table or view does not exist
                case "42703": return 904;    // invalid identifier
                case "42883": return 6550;   // function does not exist (PLS-00201)
                case "42601": return 900;    // invalid SQL statement
                case "42501": return 1031;   // insufficient privileges
                case "28000":
                case "28P01": return 1017;   // invalid username/password
                case "3D000": return 12514;  // database unknown
                case "P0002": return 1403;   // no data found
                case "P0003": return 1422;   // exact fetch returns more than requested
                default: return 20000;
            }
        }
    }
}
