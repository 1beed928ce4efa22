namespace Infra.Helper.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using Infra.Helper.Cache;
    using Infra.Helper.Common;
    using AppContext = Infra.Helper.Common.AppContext;
    using Infra.Helper.Error;
    using Microsoft.Practices.EnterpriseLibrary.Data;
    using Oracle.DataAccess.Client;
    using Microsoft.Practices.EnterpriseLibrary.Data.Configuration;
    using System.Data.Common;

    /// <summary>
    /// Base class of the DBContext pattern, derived DBContext classes choose the database vendor specific strategy
    /// </summary>
    public abstract class DBContext
    {
        /// <summary>
        /// Pointer to the Strategy class instance, with this we can call required method implmented in that class.
        /// The objective of creating pointer objDbStrategy is to avoid the Switch case. Details please refer GOF book.
        /// </summary>
        private IDBStrategy objDbStrategy;

        /// <summary>
        /// Sets the database vendor specfic strategy class
        /// </summary>
        /// <param name="objDbStrategy">The database vendor specfic strategy class</param>
        protected void SetBehaviour(IDBStrategy objDbStrategy)
        {
            if (objDbStrategy == null)
            {
                throw new DataStoreException("SetBehaviour argument can't be null");
            }

            this.objDbStrategy = objDbStrategy;
        }

        /// <summary>
        /// Check whether database is online or not
        /// </summary>
        /// <returns>Returns true when db is online, otherwise false</returns>
        public bool IsDBOnline()
        {
            return this.objDbStrategy.IsDBOnline();
        }
  
        /// <summary>
        /// Sets the logged in user detail to DB session - V.Imp
        /// V.Imp
        /// </summary>
        /// <param name="DataBase">Database on which command is executed</param>
        /// <param name="objCon">The open connection (DB session) on which the command then runs</param>
        private void SetDBEnvironment(Database DataBase, DbConnection objCon)
        {            
            //// This is required, because we may not want to manipulate when ever opened a connection
            if (ConfigManager.IsDBEnvSetUpRequired())
            {
                AppContext objUserProfile = Utility.ReadAPPContext();
                string UserName = string.Empty;

                //// Get LogOnId from User Context
                if (objUserProfile != null && objUserProfile.User != null)
                {
                    UserName = Utility.ReadAPPContext().User.LOGON_ID;
                }

                if (!string.IsNullOrEmpty(UserName))
                {
                    EntityCollection<IDBParam> objDbParamLst = new EntityCollection<IDBParam>();
                    DBParam objDbParam = new DBParam("p_user", UserName, DbType.String);
                    objDbParamLst.Add(objDbParam);

                    //// Creating command object
                    object[] parameterValues = new object[objDbParamLst.Count];
                    using (DbCommand objCmd = DataBase.GetStoredProcCommand("SYSTEM_PKS.set_user", parameterValues))
                    {
                        SetParmsVal(DataBase, objCmd, objDbParamLst);
                        //// Odp.NET executes the Stored Procedure on the session's connection
                        objCmd.Connection = objCon;
                        objCmd.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// This is the generic method that you call whenever the routine returns data in the form of cursor.
        /// Warning - It is the caller's responsibility to close the data reader
        /// </summary>
        /// <param name="strDBPkg">The database SP that has to be executed</param>
        /// <param name="objDbParamLst">List of parameters that are passed to the SP</param>
        /// <returns>It returns a live result set, it is the responsibilty of the caller to close this.</returns>
        public IDataReader ExecuteReader(string strDBPkg, EntityCollection<IDBParam> objDbParamLst)
        {
            if (string.IsNullOrEmpty(strDBPkg) || (objDbParamLst == null))
            {
                throw new DataStoreException("ExecuteReader argument can't be null");
            }

            IDataReader objReader = null;
            DbConnection objCon = null;
            try
            {             
                ConvertFilterParamCollectionToVendorFormat(objDbParamLst);

                //// Creating database
                Database objDb = this.CreateDatabase();
                //// Set User Context for Database Session
                objCon = objDb.CreateConnection();
                objCon.Open();
                SetDBEnvironment(objDb, objCon);

                //// Creating command object
                object[] parameterValues = new object[objDbParamLst.Count];
                using (DbCommand objCmd = objDb.GetStoredProcCommand(strDBPkg, parameterValues))
                {
                    SetParmsVal(objDb, objCmd, objDbParamLst);
                    //// Odp.NET executes the Stored Procedure and returns data to assigned IDataReader object
                    objCmd.Connection = objCon;
                    objReader = objCmd.ExecuteReader(CommandBehavior.CloseConnection);
                    //// Get all the Out Parameter Values
                    GetOutParameterValue(objDb, objCmd, objDbParamLst);
                }

                return objReader;
            }
            catch (OracleException objOraExp)
            {
                throw new DataStoreException(objOraExp);
            }
            finally
            {
                //// The reader closes the connection; without one it is closed here
                if (objReader == null && objCon != null)
                    objCon.Close();
            }
        }

        /// <summary>
        /// This is overload to facilitate Single Param
        /// </summary>
        /// <param name="strDBPkg">The database SP that has to be executed</param>
        /// <param name="objDbParam"> parameter that are passed to the SP</param>
        /// <returns>It returns a live result set, it is the responsibilty of the caller to close this.</returns>
        public IDataReader ExecuteReader(string strDBPkg, IDBParam objDbParam)
        {
            if (string.IsNullOrEmpty(strDBPkg) || objDbParam == null)
            {
                throw new DataStoreException("ExecuteReader argument can't be null");
            }

            EntityCollection<IDBParam> objDbParamLst = new EntityCollection<IDBParam>();
            objDbParamLst.Add(objDbParam);

            return this.ExecuteReader(strDBPkg, objDbParamLst);
        }

        /// <summary>
        /// This is ovarload to support notification at orale level for table level
        /// This is used on the table caching
        /// This overload is executed only when cache dependency on oracle environment is enabled from the config file for each environment.
        ///  Enable -> TableCachingDB
        ///  Disable -> TableCachingFile
        /// </summary>
        /// <param name="strDBPkg">The database SP that has to be executed</param>
        /// <param name="objDbParam"> parameter that are passed to the SP</param>
        /// <param name="objCacheDepedency">Cache depedency object that holds dependency information - Only on this there will be registration of th rep id in the Oracle</param>
        /// <returns>It returns a live result set, it is the responsibilty of the caller to close this.</returns>
        public IDataReader ExecuteReader(string strDBPkg, IDBParam objDbParam, AppCacheDependency objCacheDepedency)
        {
            if (string.IsNullOrEmpty(strDBPkg) || objDbParam == null || objCacheDepedency == null)
            {
                throw new DataStoreException("ExecuteReader argument can't be null");
            }

            EntityCollection<IDBParam> objDbParamLst = new EntityCollection<IDBParam>();
            objDbParamLst.Add(objDbParam);

            return this.ExecuteReader(strDBPkg, objDbParamLst, objCacheDepedency);
        }

        /// <summary>
        /// This is ovarload to support notification at orale level for table level
        /// This is used on the table caching
        /// This overload is executed only when cache dependency on oracle environment is enabled from the config file for each environment.
        ///  Enable -> TableCachingDB
        ///  Disable -> TableCachingFile
        /// </summary>
        /// <param name="strDBPkg">The database SP that has to be executed</param>
        /// <param name="objDbParamLst">List of parameters that are passed to the SP</param>
        /// <param name="objCacheDepedency">Cache depedency object that holds dependency information - Only on this there will be registration of th rep id in the Oracle</param>
        /// <returns>It returns a live result set, it is the responsibilty of the caller to close this.</returns>
        public IDataReader ExecuteReader(string strDBPkg, EntityCollection<IDBParam> objDbParamLst, AppCacheDependency objCacheDepedency)
        {
            if (string.IsNullOrEmpty(strDBPkg) || objDbParamLst == null || objCacheDepedency == null)
            {
                throw new DataStoreException("ExecuteReader argument can't be null");
            }

            IDataReader objReader = null;
            DbConnection objCon = null;
            try
            {
                ConvertFilterParamCollectionToVendorFormat(objDbParamLst);

                //// Creating database
                Database objDb = this.CreateDatabase();

                //// Set User Context for Database Session
                objCon = objDb.CreateConnection();
                objCon.Open();
                SetDBEnvironment(objDb, objCon);

                //// Creating command object
                object[] parameterValues = new object[objDbParamLst.Count];
                using (DbCommand objCmd = objDb.GetStoredProcCommand(strDBPkg, parameterValues))
                {
                    objCacheDepedency.Command = objCmd;
                    SetParmsVal(objDb, objCmd, objDbParamLst);
                    //// Odp.NET executes the Stored Procedure and returns data to assigned IDataReader object
                    objCmd.Connection = objCon;
                    objReader = objCmd.ExecuteReader(CommandBehavior.CloseConnection);
                    //// Get all the Out Parameter Values
                    GetOutParameterValue(objDb, objCmd, objDbParamLst);
                }

                return objReader;
            }
            catch (OracleException objOraExp)
            {
                throw new DataStoreException(objOraExp);
            }
            finally
            {
                //// The reader closes the connection; without one it is closed here
                if (objReader == null && objCon != null)
                    objCon.Close();
            }
        }

        /// <summary>
        /// This is overload to facilitate use ExecuteNonQuery with one param
        /// </summary>
        /// <param name="strDBPkg">The database SP that has to be executed</param>
        /// <param name="objParam">parameter that are passed to the SP</param>
        /// <returns>It returns number of records affected in the given operation</returns>
        public int ExecuteNonQuery(string strDBPkg, IDBParam objParam)
        {
            if (string.IsNullOrEmpty(strDBPkg) || objParam == null)
            {
                throw new DataStoreException("ExecuteNonQuery argument can't be null");
            }

            EntityCollection<IDBParam> objDbParamLst = new EntityCollection<IDBParam>();
            objDbParamLst.Add(objParam);

            return this.ExecuteNonQuery(strDBPkg, objDbParamLst);
        }

        /// <summary>
        /// Executes non select routine(insert, update, delete) of database
        /// </summary>
        /// <param name="strDBPkg">The database SP that has to be executed</param>
        /// <param name="objDbParamLst">List of parameters that are passed to the SP</param>
        /// <returns>It returns number of records affected in the given operation</returns>
        public int ExecuteNonQuery(string strDBPkg, EntityCollection<IDBParam> objDbParamLst)
        {
            if (string.IsNullOrEmpty(strDBPkg) || (objDbParamLst == null))
            {
                throw new DataStoreException("ExecuteNonQuery argument can't be null");
            }

            DbConnection objCon = null;
            try
            {
                //// Creating database
                Database objDb = this.CreateDatabase();
                int iReturn = 0;

                //// Set User Context for Database Session
                objCon = objDb.CreateConnection();
                objCon.Open();
                SetDBEnvironment(objDb, objCon);

                //// Creating command object
                object[] parameterValues = new object[objDbParamLst.Count];
                using (DbCommand objCmd = objDb.GetStoredProcCommand(strDBPkg, parameterValues))
                {
                    SetParmsVal(objDb, objCmd, objDbParamLst);

                    //// Odp.NET executes the Stored Procedure
                    objCmd.Connection = objCon;
                    iReturn = objCmd.ExecuteNonQuery();

                    //// Get all the Out Parameter Values
                    GetOutParameterValue(objDb, objCmd, objDbParamLst);

                    return iReturn;
                }
            }
            catch (OracleException objOraExp)
            {
                throw new DataStoreException(objOraExp);
            }
            finally
            {
                if (objCon != null)
                    objCon.Close();
            }
        }

        /// <summary>
        /// Sets the input, output, return data types
        /// </summary>
        /// <param name="objDb">The current database on which command is executed</param>
        /// <param name="objCmd">Command object to which parameter to be bounded</param>
        /// <param name="objDbParamLst">List of paramter that needs to  be bounded</param>
        private void SetParmsVal(Database objDb, DbCommand objCmd, EntityCollection<IDBParam> objDbParamLst)
        {
            if (objDb == null || objDbParamLst == null || objCmd == null)
            {
                throw new DataStoreException("SetParmsVal argument can't be null");
            }

            for (int i = 0; i < objDbParamLst.Count; i++)
            {
                IDBParam objDbParam = objDbParamLst[i];
                this.SetParmVal(objDb, objCmd, objDbParam);
            }
        }

        /// <summary>
        /// Sets the input, output, return data type
        /// </summary>
        /// <param name="objDb">The current database on which command is executed</param>
        /// <param name="objCmd">Command object to which parameter to be bounded</param>
        /// <param name="objParam">The paramter that needs to  be bounded</param>
        private void SetParmVal(Database objDb, DbCommand objCmd, IDBParam objParam)
        {
            if (objDb == null || objParam == null || objCmd == null)
            {
                throw new DataStoreException("SetParmsVal argument can't be null");
            }

            if (objParam.ParamType == DBParamType.UdtInParameter)
            {
                this.AttachVendorSpecificParameter(objCmd, objParam);
            }
            else if (objParam.ParamType == DBParamType.InParameter || objParam.ParamType == DBParamType.OutParameter || objParam.ParamType == DBParamType.InOutParameter)
            {
                objDb.SetParameterValue(objCmd, objParam.ParamName, objParam.ParamValue);
            }
        }

        /// <summary>
        /// Gets all the out size parameter value after execution of non select routine
        /// </summary>
        /// <param name="objDb">The current database on which command is executed</param>
        /// <param name="objCmd">Command object to which parameter to be bounded</param>
        /// <param name="objDbParamLst">OutPut param will be set to this</param>
        private static void GetOutParameterValue(Database objDb, DbCommand objCmd, EntityCollection<IDBParam> objDbParamLst)
        {   
            if (objDb == null || objDbParamLst == null || objCmd == null)
            {
                throw new DataStoreException("GetOutParameterValue argument can't be null");
            }

            foreach (IDBParam objParam in objDbParamLst)
            {
                if (objParam.ParamType == DBParamType.OutParameter || objParam.ParamType == DBParamType.InOutParameter)
                {
                    objParam.ParamValue = objDb.GetParameterValue(objCmd, objParam.ParamName);
                }
            }
        }
       
        /// <summary>
        /// Create Database object
        /// </summary>
        /// <returns>Returns the database object on which command will be executed</returns>
        private Database CreateDatabase()
        {
            return this.objDbStrategy.CreateDatabase();
        }

        /// <summary>
        /// This method would take care of control flow and binding of certain parameter in database vendor specific data format
        /// </summary>
        /// <param name="objCmd">Command object to which parameter to be bounded</param>
        /// <param name="objParam">The paramter that needs to  be bounded</param>
        private void AttachVendorSpecificParameter(DbCommand objCmd, IDBParam objParam)
        {
            if (objCmd == null || objParam == null)
            {
                throw new DataStoreException("AttachVendorSpecificParameter argument can't be null");
            }

            this.objDbStrategy.SetVendorSpecificParameter(objCmd, objParam);
        }

        /// <summary>
        /// Convert Filter Param Collection To Vendor Format
        /// Currently Read Method is using this, as it is only place being used now.
        /// if used in other places refer to Read method to use this.
        /// </summary>
        /// <param name="objDbParamLst">The List Of parameters passed to sp</param>
        private void ConvertFilterParamCollectionToVendorFormat(EntityCollection<IDBParam> objDbParamLst)
        {
            if (objDbParamLst == null)
            {
                throw new DataStoreException("ConvertFilterParamCollectionToVendorFormat argument can't be null");
            }

            this.objDbStrategy.ConvertFilterParamCollectionToVendorFormat(objDbParamLst);
        }
    }
}
