/*
 * Keeps session values in Oracle, keyed by a unique session id plus a key, through PKG_LOGGER
 * stored procedures. Values are written as XML text and rebuilt as T on read. Any DAOException
 * from these calls is rethrown as BaseException, with the original kept as the inner exception.
 */
using System;
using Infra.Helper.DataAccess;
using System.Data;
using Infra.Helper.Common;
using Infra.Helper.Error;

namespace Infra.Helper.Session
{
    public class DataBaseSession : IApplicationSession
    {
        public void Add(String strUniqueID, String strKey, object objVal)
        {
            try
            {
                EntityCollection<IDBParam> objList = new EntityCollection<IDBParam>();

                objList.Add(new DBParam("p_session_id", strUniqueID, DbType.String));
                objList.Add(new DBParam("p_session_key", strKey, DbType.String));
                // The value is stored as the XML produced by Utility.ToXML, so Get must be called
                // with a type that can read that XML back.
                objList.Add(new DBParam("p_session_value", Utility.ToXML(objVal), DbType.String));

                DBFacade.Oracle().ExecuteNonQuery("PKG_LOGGER.AddSession", objList);
            }
            catch (DAOException ex)
            {
                throw new BaseException("Error in Session provider", ex);
            }
        }

        public T Get<T>(String strUniqueID, String strKey)
        {
            // Declared dynamic so that the null default can be cast to T at the end; when no row
            // is found, a reference type T comes back as null, while a non-nullable value type T
            // makes the final cast throw.
            dynamic objVal = null;

            try
            {
                EntityCollection<IDBParam> objList = new EntityCollection<IDBParam>();
                objList.Add(new DBParam("p_session_id", strUniqueID, DbType.String));
                objList.Add(new DBParam("p_session_key", strKey, DbType.String));
                objList.Add(new DBParam("p_ref_cursor", DBParamType.RefCursor));

                using (IDataReader reader = DBFacade.Oracle().ExecuteReader("PKG_LOGGER.ReadSession", objList))
                {
                    if (reader.Read())
                    {
                        // Only the first column of the first row is used; "as String" turns a
                        // non-string value into null.
                        String strXml = reader[0] as String;
                        objVal = Utility.ToXML<T>(strXml);
                    }
                }
            }
            catch (DAOException ex)
            {
                throw new BaseException("Error in Session provider", ex);
            }

            return (T)objVal;
        }
        public void Remove(String strUniqueID, String strKey)
        {
            try
            {
                EntityCollection<IDBParam> objList = new EntityCollection<IDBParam>();
                objList.Add(new DBParam("p_session_id", strUniqueID, DbType.String));
                objList.Add(new DBParam("p_session_key", strKey, DbType.String));

                DBFacade.Oracle().ExecuteNonQuery("PKG_LOGGER.RemoveSession", objList);
            }
            catch (DAOException ex)
            {
                throw new BaseException("Error in Session provider", ex);
            }
        }

        public void RemoveAll(String strUniqueID)
        {
            try
            {
                IDBParam SessionID = new DBParam("p_session_id", strUniqueID, DbType.String);

                // Deletes every key stored under this session id in one call, passing the single
                // parameter directly rather than in a collection.
                DBFacade.Oracle().ExecuteNonQuery("PKG_LOGGER.RemoveAllSession", SessionID);
            }
            catch (DAOException ex)
            {
                throw new BaseException("Error in Session provider", ex);
            }
        }
    }
}
