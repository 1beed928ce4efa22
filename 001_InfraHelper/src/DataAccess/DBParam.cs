/*
 * Describes one database parameter for a data-access call: its name, kind, value, DbType, optional
 * user-defined type name, array bind size and optional filter collection. Each constructor rejects
 * a null or empty name with DataStoreException, then fills a different subset of fields and, for
 * the UDT, input and output forms, fixes ParamType itself. Fields a constructor leaves out keep
 * their defaults unless set later through the public setters.
 */
namespace Infra.Helper.DataAccess
{
    using Infra.Helper.Common;
    using Infra.Helper.Error;
    using System.Data;

    public class DBParam : IDBParam
    {
        private string _UdtTypeName;
        private string _paramName;
        private DBParamType _paramType;
        private object _paramValue;
        private DbType _paramValType;
        /// <summary>
        /// No constructor sets this, so it stays 0 unless a caller assigns it.
        /// </summary>
        private int _ArrayBindSize;
		private FilterParamCollection _objFilters;

        public string UdtTypeName
        {
            get
            {
                return this._UdtTypeName;
            }
            set
            {
                this._UdtTypeName = value;
            }
        }

        public string ParamName
        {
            get
            {
                return this._paramName;
            }
            set
            {
                this._paramName = value;
            }
        }

        public DBParamType ParamType
        {
            get
            {
                return this._paramType;
            }
            set
            {
                this._paramType = value;
            }
        }

        public object ParamValue
        {
            get
            {
                return this._paramValue;
            }
            set
            {
                this._paramValue = value;
            }
        }

        public DbType ParamValType
        {
            get
            {
                return this._paramValType;
            }
            set
            {
                this._paramValType = value;
            }
        }

        public int ArrayBindSize
        {
            get
            {
                return this._ArrayBindSize;
            }
            set
            {
                this._ArrayBindSize = value;
            }
        }
		
		public FilterParamCollection FilterParamCollection
        {
            get
            {
                return this._objFilters;
            }
            // The setter is private, so only the filter constructor can attach a collection.
            private set
            {
                this._objFilters = value;
            }
        }

		/// <summary>
		/// Both the name and the collection are required. ParamType, ParamValue and ParamValType
		/// are left at their defaults, so the collection is what carries this parameter's content.
		/// </summary>
		public DBParam(string strParamName, FilterParamCollection objFilters)
        {
            if (string.IsNullOrEmpty(strParamName) || objFilters == null)
            {
                throw new DataStoreException("DBParam argument can't be null");
            }
            this.ParamName = strParamName;
            this.FilterParamCollection = objFilters;
        }

        /// <summary>
        /// Only the name and the UDT type name are checked, so objParamValue may be null.
        /// ParamValType stays at default(DbType), DbType.AnsiString, and ParamType is forced to
        /// UdtInParameter.
        /// </summary>
        public DBParam(string strParamName, object objParamValue, string strUdtTypeName)
        {
            if ((string.IsNullOrEmpty(strParamName) || string.IsNullOrEmpty(strUdtTypeName)))
            {
                throw new DataStoreException("DBParam argument can't be null");
            }
            this.ParamName = strParamName;
            this.UdtTypeName = strUdtTypeName;
            this.ParamValue = objParamValue;
            this.ParamType = DBParamType.UdtInParameter;
        }

        /// <summary>
        /// Marks the parameter as an input with the given value and DbType. A null value is
        /// accepted.
        /// </summary>
        public DBParam(string strParamName, object objParamVal, DbType objInParamValType)
        {
            if (string.IsNullOrEmpty(strParamName))
            {
                throw new DataStoreException("DBParam argument can't be null");
            }
            this.ParamName = strParamName;
            this.ParamValue = objParamVal;
            this.ParamValType = objInParamValType;
            this.ParamType = DBParamType.InParameter;
        }

        /// <summary>
        /// Creates an output parameter. It carries a DbType but no value, so ParamValue stays null.
        /// </summary>
        public DBParam(string strParamName, DbType objParamValType)
        {
            if (string.IsNullOrEmpty(strParamName))
            {
                throw new DataStoreException("DBParam argument can't be null");
            }
            this.ParamName = strParamName;
            this.ParamValType = objParamValType;
            this.ParamType = DBParamType.OutParameter;
        }

        /// <summary>
        /// The caller picks the kind, but ParamValue stays null and ParamValType stays
        /// DbType.AnsiString.
        /// </summary>
        public DBParam(string strParamName, DBParamType objParamType)
        {
            if (string.IsNullOrEmpty(strParamName))
            {
                throw new DataStoreException("DBParam argument can't be null");
            }
            this.ParamName = strParamName;
            this.ParamType = objParamType;
        }

        /// <summary>
        /// Sets every core field directly, with no check that the chosen kind suits the value or
        /// DbType. For example, OutParameter with a non-null value is stored as given.
        /// </summary>
        public DBParam(string strParamName, DBParamType objParamType, object objParamVal, DbType objParamValType)
        {
            if (string.IsNullOrEmpty(strParamName))
            {
                throw new DataStoreException("DBParam argument can't be null");
            }
            this.ParamName = strParamName;
            this.ParamType = objParamType;
            this.ParamValue = objParamVal;
            this.ParamValType = objParamValType;
        }
    }
}
