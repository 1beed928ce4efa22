// Stand-in for ODP.NET (Oracle.DataAccess.Client.OracleParameter): one argument of a command.
// For PostgreSQL it also remembers the type that the function declares for it (found by DeriveParameters).
namespace Oracle.DataAccess.Client
{
    using System;
    using System.Data;
    using System.Data.Common;

    public sealed class OracleParameter : DbParameter, ICloneable, IDisposable
    {
        private string parameterName = string.Empty;
        private string sourceColumn = string.Empty;
        private object value;
        private DbType dbType = DbType.String;
        private ParameterDirection direction = ParameterDirection.Input;

        public OracleParameter()
        {
        }

        public OracleParameter(string parameterName, OracleDbType type, ParameterDirection direction)
        {
            this.ParameterName = parameterName;
            this.OracleDbType = type;
            this.direction = direction;
        }

        public OracleDbType OracleDbType { get; set; }

        /// <summary>Name of the Oracle object or collection type; informative only (the value goes as json).</summary>
        public string UdtTypeName { get; set; }

        /// <summary>Sizes for array binding; informative only.</summary>
        public int[] ArrayBindSize { get; set; }

        public override DbType DbType
        {
            get { return this.dbType; }
            set { this.dbType = value; }
        }

        public override ParameterDirection Direction
        {
            get { return this.direction; }
            set { this.direction = value; }
        }

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return this.parameterName; }
            set { this.parameterName = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return this.sourceColumn; }
            set { this.sourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>PostgreSQL type the function declares for this argument (format_type text), or null.</summary>
        internal string PgType { get; set; }

        public override void ResetDbType()
        {
            this.dbType = DbType.String;
        }

        public object Clone()
        {
            OracleParameter copy = (OracleParameter)this.MemberwiseClone();
            return copy;
        }

        /// <summary>ODP.NET parameters are disposable; nothing is held here, so the value stays usable.</summary>
        public void Dispose()
        {
        }

        /// <summary>A name as compared: without a leading ':', '@' or '?', lower case.</summary>
        internal static string Normalize(string name)
        {
            return (name ?? string.Empty).TrimStart(':', '@', '?').ToLowerInvariant();
        }

        /// <summary>The normalized name without a leading "p_" (so "p_user" also matches "user").</summary>
        internal static string Bare(string name)
        {
            string n = Normalize(name);
            return n.StartsWith("p_", StringComparison.Ordinal) ? n.Substring(2) : n;
        }

        /// <summary>Index of the name that matches parameterName: first by Normalize, then by Bare; -1 if none.</summary>
        internal static int IndexOfName(string parameterName, int count, Func<int, string> nameAt)
        {
            string wanted = Normalize(parameterName);
            for (int i = 0; i < count; i++)
            {
                if (Normalize(nameAt(i)) == wanted)
                {
                    return i;
                }
            }

            wanted = Bare(parameterName);
            for (int i = 0; i < count; i++)
            {
                if (Bare(nameAt(i)) == wanted)
                {
                    return i;
                }
            }

            return -1;
        }
    }
}
