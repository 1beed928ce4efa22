namespace Infra.Helper.DataAccess
{
    using System.Data.Common;
    using Infra.Helper.Common;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Oracle.DataAccess.Client;
    using System;
    using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Data.Oracle;
    using Infra.Helper.Error;
    using System.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

    /// <summary>
    /// This is concrete implmentation of IDBStrategy class related to Oracle.
    /// </summary>
    public class OracleStrategy : IDBStrategy
    {
        /// <summary>
        /// Holds db connections details on which command needs to execute
        /// </summary>
        private DBCon objDbCon;

        /// <summary>
        /// Parameterless constructor, Initialises using default entry in the config file
        /// </summary>
        public OracleStrategy()
        {
        }

        /// <summary>
        /// Parametrised Constructor, pass the vendor specific object to execute the commands
        /// </summary>
        /// <param name="objDbCon">Holds db connections details on which command needs to execute</param>
        public OracleStrategy(DBCon objDbCon)
        {
            if (objDbCon == null)
            {
                throw new DataStoreException("OracleHelper argument can't be null");
            }

            this.objDbCon = objDbCon;
        }

        /// <summary>
        /// SelectOne 1 from DUAL
        /// </summary>
        /// <returns>Returns true when db is on, otherwise false</returns>
        public bool IsDBOnline()
        {
            bool bIsDBOnline;
            try
            {
                // Creating database                
                Database objDb = this.CreateDatabase();

                objDb.ExecuteScalar(System.Data.CommandType.Text, "SELECT USER FROM DUAL");
                bIsDBOnline = true;
            }
            catch (OracleException)
            {
                bIsDBOnline = false;
            }

            return bIsDBOnline;
        }

        /// <summary>
        /// Based on the initilisation - default or custom create the db object
        /// </summary>
        /// <returns>Returns Database object</returns>
        public Database CreateDatabase()
        {
            try
            {
                if (this.objDbCon == null)
                {
                    //// Dynamically creating database instance: Refer START help document for details
                    string strDbConn = System.Configuration.ConfigurationManager.ConnectionStrings["Connection"].ToString();
                    DbProviderMapping mapping = new DbProviderMapping("Oracle.DataAccess.Client", "EnterPrise.Library.Extender.DataAccessBlock.OracleDatabase, EnterPrise.Library.Extender.DataAccessBlock");
                    ConnectionStringsSection connectionSettings = new ConnectionStringsSection();
                    connectionSettings.ConnectionStrings.Add
                    (new ConnectionStringSettings("DBConnectionString", strDbConn, "Oracle.DataAccess.Client"));

                    DatabaseSettings keyOraDbSettings = new DatabaseSettings();
                    keyOraDbSettings.ProviderMappings.Add(mapping);
                    keyOraDbSettings.DefaultDatabase = "DBConnectionString";
                    DictionaryConfigurationSource objDictCfgSrc = new DictionaryConfigurationSource();
                    objDictCfgSrc.Add("dataConfiguration", keyOraDbSettings);
                    objDictCfgSrc.Add("connectionStrings", connectionSettings);
                    DatabaseProviderFactory factory = new DatabaseProviderFactory(objDictCfgSrc);
                    return factory.Create("DBConnectionString");
                }
                else
                {
                    //// Dynamically creating database instance: Refer START help document for details
                    DbProviderMapping mapping = new DbProviderMapping("Oracle.DataAccess.Client", "EnterPrise.Library.Extender.DataAccessBlock.OracleDatabase, EnterPrise.Library.Extender.DataAccessBlock");
                    ConnectionStringsSection connectionSettings = new ConnectionStringsSection();
                    connectionSettings.ConnectionStrings.Add
                    (new ConnectionStringSettings("DBConnectionString", Utility.GetConnectionString(this.objDbCon), "Oracle.DataAccess.Client"));

                    DatabaseSettings keyOraDbSettings = new DatabaseSettings();
                    keyOraDbSettings.ProviderMappings.Add(mapping);
                    keyOraDbSettings.DefaultDatabase = "DBConnectionString";
                    DictionaryConfigurationSource objDictCfgSrc = new DictionaryConfigurationSource();
                    objDictCfgSrc.Add("dataConfiguration", keyOraDbSettings);
                    objDictCfgSrc.Add("connectionStrings", connectionSettings);
                    DatabaseProviderFactory factory = new DatabaseProviderFactory(objDictCfgSrc);
                    return factory.Create("DBConnectionString");
                }
            }
            catch (OracleException objOraExp)
            {
                throw new DataStoreException(objOraExp);
            }
        }

        /// <summary>
        /// Override default implmentation, this implmentation is oracle specific
        /// When the requires paramtere is not specific type then MS default implementation works, 
        /// However when database object needs something special parameter tranformation then it needs access to oracle environment 
        /// In that case we will over ride this method for specific variation
        /// </summary>
        /// <param name="objCmd">Command object to which parameter to be bounded</param>
        /// <param name="objParam">The paramter that needs to  be bounded</param>
        public void SetVendorSpecificParameter(DbCommand objCmd, IDBParam objParam)
        {
            if (objCmd == null || objParam == null)
            {
                throw new DataStoreException("SetVendorSpecificParameter argument can't be null");
            }

            try
            {
                OracleParameter param = new OracleParameter();
                if (objParam.ArrayBindSize > 0)
                {
                    param.OracleDbType = OracleDbType.Array;
                    param.ArrayBindSize = new int[objParam.ArrayBindSize];
                }
                else
                {
                    param.OracleDbType = OracleDbType.Object;
                }
                
                param.UdtTypeName = objParam.UdtTypeName;
                param.Value = objParam.ParamValue;
                param.Direction = System.Data.ParameterDirection.Input;
                objCmd.Parameters[objParam.ParamName] = param;
            }
            catch (OracleException objOraExp)
            {
                throw new DataStoreException(objOraExp);
            }
        }

        /// <summary>
        /// Performs conversion of custom FilterParam list structure to Oracle specific USER DEFINED TYPE structures
        /// It use the concept of FilterParamCollection and OraFilterParamCollection
        /// </summary>
        /// <param name="objDbParamLst">Give List Of Parameter To Be Send To DB In Data Driven Environment</param>
        public void ConvertFilterParamCollectionToVendorFormat(EntityCollection<IDBParam> objDbParamLst)
        {
            if (objDbParamLst == null)
            {
                throw new DataStoreException("ConvertFilterParamCollectionToVendorFormat argument can't be null");
            }

            OraFilterParamMapper[] objOraFlt;
            EntityCollection<OraFilterParamMapper> objOraFltLst;
            try
            {
                foreach (IDBParam objParam in objDbParamLst)
                {
                    //// Check Argument tye is Filter Param, -this should be done only when argument type is Filter Param
                    if (objParam.FilterParamCollection != null)
                    {
                        objOraFltLst = new EntityCollection<OraFilterParamMapper>();

                        if (objParam.FilterParamCollection.Count > 0)
                        {
                            foreach (FilterParam objFilter in objParam.FilterParamCollection)
                            {
                                objOraFltLst.Add(new OraFilterParamMapper(objFilter));
                            }

                            objOraFlt = Utility.ConvertToArray(objOraFltLst);
                        }
                        else
                        {
                            objOraFlt = new OraFilterParamMapper[1];
                        }

                        objParam.UdtTypeName = "FILTERPARAMTAB";
                        objParam.ParamValue = objOraFlt;
                        objParam.ArrayBindSize = objOraFlt.Length;
                        objParam.ParamType = DBParamType.UdtInParameter;
                    }
                }
            }
            catch (OracleException objOraExp)
            {
                throw new DataStoreException(objOraExp);
            }
        }
    }
}
