/*
 * Static helpers for the infrastructure layer. They map data-reader rows and objects onto business
 * and DTO types by matching property names, and filter, sort and page EntityCollection lists in
 * memory, including Dynamic LINQ strings built from FilterParam lists. They also serialize to XML,
 * JSON, JavaScript and protobuf files, and keep the AppContext and parent program in the session.
 * Data typically flows from an IDataReader through CopyToList or CopyToBO into entities, then
 * through InjectFrom or CopyFrmEntityToDTO into DTOs, and on through Filter, OrderBy and TopN. The
 * file writers delete an existing file first and log through LoggerManager with an AppContext read
 * from the session. Many failures are rewrapped as BaseException or DataStoreException, while some
 * copy loops silently drop an item or property that fails.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Reflection;

using System.Data;
using System.Data.Common;

using System.IO;
using System.Xml.XPath;
using System.Xml;
using System.Xml.Serialization;
using Infra.Helper.Session;
using System.Globalization;

using Infra.Helper.Log;
using System.Linq.Dynamic;
using System.Web.Script.Serialization;
using Oracle.DataAccess.Client;
using Infra.Helper.DataAccess;
using Infra.Helper.Error;
using Omu.ValueInjecter;

namespace Infra.Helper.Common
{
    /// <summary>
    /// Holds only static members; most are extension methods on IDataReader, IDataRecord,
    /// EntityCollection, string or object, so callers invoke them as if they were instance methods
    /// on those values.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Ger Program code from the URL
        /// </summary>
        /// <param name="URL"></param>
        /// <returns></returns>
        public static string GetProgram(string URL)
        {
            return string.Empty;
        }
        /// <summary>
        /// Get Application code from the Program Name
        /// </summary>
        /// <param name="Program"></param>
        /// <returns></returns>
        public static string GetApplCode(string Program)
        {
            return string.Empty;
        }

        /// <summary>
        /// Entity to DTO Transform
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T InjectFrom<T>(object obj) where T : new()
        {
            // The new() constraint means T needs a public parameterless constructor;
            // ValueInjecter's InjectFrom then copies property values from obj into the fresh
            // instance, and that instance is returned even if no property matched.
            T t = new T();
            t.InjectFrom(obj);
            return t;
        }
        /// <summary>
        /// Entity to DTO Transform
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="from"></param>
        /// <returns></returns>
        public static EntityCollection<T> InjectFromColls<T>(IEnumerable from) where T : new()
        {
            // Items are added in the order the source enumerates them; an empty source gives an
            // empty collection.
            EntityCollection<T> result = new EntityCollection<T>();

            foreach (var item in from)
            {
                // An item whose construction or injection throws is dropped without logging, so
                // the result can hold fewer items than from while the rest keep their order.
                try
                {
                    T t = new T();
                    t.InjectFrom(item);
                    result.Add(t);
                }
                catch (Exception) { }
            }
            return result;
        }

        /// <summary>
        /// Create protobuf file from a list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="FilePath"></param>
        /// <param name="DataLst"></param>
        public static void CreateProtoBufFileFrmList<T>(string FilePath, T DataLst)
        {
            // Program, the upper-cased file name, is the logging source; it stays empty if
            // GetFileName throws before it is set.
            string Program = string.Empty;
            AppContext appContext = null;

            try
            {
                Program = Path.GetFileName(FilePath).ToUpper();
                // Depth 7 is counted in ReadExecutionPath's own stack trace, where frame 0 is
                // ReadExecutionPath, 1 is ReadAPPContext(int) and 2 is this method, so the
                // recorded method sits five frames above this one; a shallower stack yields an
                // empty path.
                appContext = Utility.ReadAPPContext(7);

                // Only an IOException from this block is caught and logged; others, such as
                // UnauthorizedAccessException, leave the method. File.Create below overwrites an
                // existing file anyway, so a failed delete does not by itself stop the write.
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            catch (IOException ex)
            {
                LoggerManager.LogInformation(Program, "Failed to delete " + ex.ToString() + FilePath, appContext);
            }

            // Exceptions from File.Create or serialization are not caught and reach the caller;
            // the using closes the stream even when Serialize throws, which can leave a partly
            // written file behind.
            using (FileStream file = File.Create(FilePath))
            {
                // The generic Serialize call uses T as the declared type, so T must be a type
                // protobuf-net can serialize.
                ProtoBuf.Serializer.Serialize(file, DataLst);
                LoggerManager.LogInformation(Program, "File created" + FilePath, appContext);
            }
        }

        /// <summary>
        /// Create JS file
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="FilePath"></param>
        public static void CreateJSFile(this string Data, string FilePath)
        {
            // Same delete-then-write pattern as CreateProtoBufFileFrmList, but the AppContext is
            // read only when logging a failed delete.
            string Program = string.Empty;

            try
            {
                Program = Path.GetFileName(FilePath).ToUpper();

                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }
            }
            catch (IOException ex)
            {
                // The context is read here solely to tag the log entry.
                var appContext = Utility.ReadAPPContext(7);
                LoggerManager.LogInformation(Program, "Failed to delete " + FilePath + ex.ToString(), appContext);
            }
            // WriteAllText creates the file or replaces its content; exceptions here propagate to
            // the caller.
            File.WriteAllText(FilePath, Data);
        }

        /// <summary>
        /// Create JS File with Column name list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="DataLst"></param>
        /// <param name="ColumeList"></param>
        /// <param name="FilePath"></param>
        public static void CreateJSFile<T>(this EntityCollection<T> DataLst, string ColumeList, string FilePath)
        {
            try
            {
                // ColumeList is a Dynamic LINQ projection such as "new (Id, Name)", applied to
                // every item before the result is serialized to JSON.
                string jSONData = DataLst.AsQueryable().Select(ColumeList).ToJSON();
                // An empty list still serializes to "[]", which passes this check, so an empty
                // JavaScript array is written; only an empty string skips the write.
                if (jSONData.Trim().Length > 0)
                {
                    string FileName = Path.GetFileName(FilePath).ToUpper();
                    // Example: FilePath "C:\data\codes.list.js" gives FileName "CODES.LIST.JS",
                    // Split('.')[0] gives "CODES", and the content becomes var CODES = [...]; the
                    // variable name is the upper-cased text before the first dot.
                    jSONData = "var " + FileName.Split('.')[0] + " = " + jSONData + ";";
                    jSONData.CreateJSFile(FilePath);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a bad projection string or an IO error, is logged with
                // FilePath as the source and not rethrown, so the caller gets no exception.
                LoggerManager.LogError(FilePath, "Failed to create " + FilePath + ex.ToString());
            }
        }
        /// <summary>
        /// Create JS File
        /// </summary>
        /// <param name="DataLst"></param>
        /// <param name="FilePath"></param>
        public static void CreateJSFile(this IQueryable DataLst, string FilePath)
        {
            try
            {
                // The query is enumerated while JavaScriptSerializer walks it, so deferred query
                // errors are caught by the handler below.
                string jSONData = DataLst.ToJSON();
                if (jSONData.Trim().Length > 0)
                {
                    string FileName = Path.GetFileName(FilePath).ToUpper();
                    // Same variable naming as the EntityCollection overload: the upper-cased file
                    // name up to its first dot.
                    jSONData = "var " + FileName.Split('.')[0] + " = " + jSONData + ";";
                    jSONData.CreateJSFile(FilePath);
                }
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(FilePath, "Failed to create " + FilePath + ex.ToString());
            }
        }

        /// <summary>
        /// Create Proto File from the data read by the BL
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="FilePath"></param>
        public static void CreateProtoBufFileFrmBL<T>(string FilePath)
        {
            string Program = string.Empty;
            try
            {
                Program = Path.GetFileName(FilePath).ToUpper();
                LoggerManager.LogInformation(Program, "Start to create " + FilePath);
                // T is resolved through DIContainer; because objBL is dynamic, ReadAllFromDB and
                // QueryData are bound at run time, and a missing member fails with a binder
                // exception that the last catch logs.
                dynamic objBL = DIContainer.ResolveObject<T>();
                // The argument passed on below is dynamic, so the generic
                // CreateProtoBufFileFrmList call is bound at run time and its T becomes the
                // runtime type of QueryData.
                dynamic objCondition = objBL.ReadAllFromDB();

                //Write the protobuf file
                CreateProtoBufFileFrmList(FilePath, objCondition.QueryData);
            }
            catch (BLException blEx)
            {
                // All three handlers log and return without rethrowing; the caller cannot tell
                // from the call whether the file was written.
                LoggerManager.LogError(Program, "Failed to create FilePath" + blEx.ToString());
            }
            catch (BaseException baseEx)
            {
                LoggerManager.LogError(Program, "Failed to create " + FilePath + baseEx.ToString());
            }
            catch (Exception ex)
            {
                LoggerManager.LogError(Program, "Failed to create " + FilePath + ex.ToString());
            }
        }

        /// <summary>
        /// Serialize object to JSON
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static string ToJSON(this Object obj)
        {
            var js = new JavaScriptSerializer();
            // Raising MaxJsonLength to int.MaxValue lets large lists serialize; with the default
            // limit Serialize throws on long output.
            js.MaxJsonLength = int.MaxValue;
            return js.Serialize(obj);
        }

        /// <summary>
        /// Read AppContext from session
        /// </summary>
        /// <returns></returns>
        public static AppContext ReadAPPContext(int ExecPathDepth = 1)
        {
            AppContext appContext = ReadAPPContext();
            // ExecutionPath is overwritten on every call; with the default depth 1 it names
            // ReadAPPContext itself, because frame 0 is ReadExecutionPath.
            appContext.ExecutionPath = ReadExecutionPath(ExecPathDepth);
            return appContext;
        }
        /// <summary>
        /// Read AppContext from the session, in case of error, return empty object
        /// </summary>
        /// <returns></returns>
        public static AppContext ReadAPPContext()
        {
            AppContext appContext = null;
            try
            {
                // An exception from the session lookup and a missing entry both fall back to a new
                // AppContext, so this method does not return null.
                appContext = SessionManager.Get<AppContext>("APPCONTEXT");
            }
            catch (Exception ex)
            {
                appContext = new AppContext();
            }
            if (appContext == null)
            {
                appContext = new AppContext();
            }

            //if a ParentProgram is stored in the session then set it as ParentProgram
            //When then parent page will call the functions from the child pages then
            //we should not change the ParentProgram
            string ParentProgram = ReadParentProgram();
            // A null or empty PARENTPROGRAM leaves whatever ParentProgram the stored context
            // already had; the session is read a second time for the value assigned.
            if (!string.IsNullOrEmpty(ParentProgram))
                appContext.ParentProgram = ReadParentProgram();
            return appContext;
        }

        /// <summary>
        /// Set the parent program in the session
        /// </summary>
        /// <param name="ParentProgram"></param>
        public static void SetParentProgram(string ParentProgram)
        {
            // ReadAPPContext copies a non-empty value stored here into each context it returns,
            // until it is replaced with null or empty.
            SessionManager.Add("PARENTPROGRAM", ParentProgram);
        }

        /// <summary>
        /// Read the parent program from the session
        /// </summary>
        public static string ReadParentProgram()
        {
            // ReadAPPContext treats a null and an empty result alike as absent.
            return SessionManager.Get<string>("PARENTPROGRAM");
        }

        /// <summary>
        /// Set the AppContext in the session
        /// </summary>
        /// <param name="APPCONTEXT"></param>
        public static void SetAppContext(AppContext APPCONTEXT)
        {
            // Stored under the same APPCONTEXT key that ReadAPPContext reads back.
            SessionManager.Add("APPCONTEXT", APPCONTEXT);
        }

        /// <summary>
        /// Get Execution Path (Namespace and Function name)
        /// </summary>
        /// <returns></returns>
        public static string ReadExecutionPath(int Depth = 1)
        {
            try
            {
                // Frame 0 of a new StackTrace is this method, so Depth 1 is the direct caller;
                // called from ReadAPPContext(int) with Depth 1 the result is
                // "Infra.Helper.Common.Utility.ReadAPPContext()".
                StackTrace st = new StackTrace();
                // If Depth is past the top of the stack GetFrame returns null, the resulting
                // exception is caught and the empty string is returned; a method without a
                // declaring type ends the same way.
                MethodBase mb = st.GetFrame(Depth).GetMethod();
                string ClassName = mb.DeclaringType.FullName;
                string MethodName = mb.Name;
                // Only the type's full name and the method name are kept, with no parameter list,
                // so overloads produce the same text.
                return ClassName + "." + MethodName + "()";
            }
            catch (Exception) { return string.Empty; }
        }
        
        /// <summary>
        /// Take only Error code from th exception meg
        /// </summary>
        /// <param name="strExcetionMsg"></param>
        /// <returns></returns>
        public static string ErrorCode(string strExcetionMsg)
        {
            // Messages are expected as "code@description"; null or empty input throws
            // DataStoreException.
            if (string.IsNullOrEmpty(strExcetionMsg))
                throw new DataStoreException("ErrorCode argument can't be null");


            // Example: "-1002@Error occured in X" yields "-1002"; a message without '@' yields
            // "Unknown Error", and "@text" yields an empty code because words[0] is empty.
            string[] words = strExcetionMsg.Split('@');
            string output = string.Empty;
            if (words.Length > 1)
            {
                output = words[0];
            }
            else
                output = "Unknown Error";
            return output;
        }
        /// <summary>
        /// Take only Error description from the exception
        /// </summary>
        /// <param name="strExcetionMsg"></param>
        /// <returns></returns>
        public static string ErrorDesc(string strExcetionMsg)
        {
            if (string.IsNullOrEmpty(strExcetionMsg))
                throw new DataStoreException("ErrorDesc argument can't be null");

            // Example: "-1002@Error occured in X" yields "Error occured in X"; a message without
            // '@' is returned whole, and with several separators, as in "A@B@C", only "B" is
            // returned.
            string[] words = strExcetionMsg.Split('@');
            string output = string.Empty;
            if (words.Length > 1)
            {
                output = words[1];
            }
            else
            {
                output = strExcetionMsg;
            }
            return output;
        }
        /// <summary>
        /// Create Connection String
        /// </summary>
        /// <param name="objDBCon"></param>
        /// <returns></returns>
        public static string GetConnectionString(this DBCon objDBCon)
        {
            if (objDBCon == null)
                throw new DataStoreException("GetConnectionString argument can't be null");

            // Example: User "u", Password "p" and SID "db1" give "User ID=u;Password=p;Data
            // Source=db1"; values are appended as they are, and a null member becomes an empty
            // value.
            StringBuilder sb = new StringBuilder();
            sb.Append("User ID=");
            sb.Append(objDBCon.User);
            sb.Append(";Password=");
            sb.Append(objDBCon.Password);
            sb.Append(";Data Source=");
            sb.Append(objDBCon.SID);
            return sb.ToString();
        }
        /// <summary>
        /// Copy data reader to a BO List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objDataReader"></param>
        /// <returns></returns>
        public static QueryResult<T> CopyToList<T>(this IDataReader objDataReader, string RecCountColumName = "total_rec")
        {
            QueryResult<T> objQueryResult = new QueryResult<T>();
            EntityCollection<T> objEntityCollection = new EntityCollection<T>();
            int recordCount = 0;
            bool convertRecCount = false;
            // The loop reads the reader to its end and leaves it open; closing it stays with the
            // caller.
            while (objDataReader.Read())
            {
                // Only the first row is checked for the count column, with the name compared
                // ignoring case, and only that row's value is used; a page of 10 rows each
                // carrying total_rec = 250 gives RecordCount 250.
                if (!convertRecCount)
                {
                    if (Enumerable.Range(0, objDataReader.FieldCount).Any(i => objDataReader.GetName(i).Equals(RecCountColumName, StringComparison.OrdinalIgnoreCase)))
                        recordCount = Convert.ToInt32(objDataReader[RecCountColumName], CultureInfo.InvariantCulture);
                    convertRecCount = true;
                }
                // Each row becomes a new T through the column-to-property mapping of
                // CopyFrmReaderToBO, whose DataStoreException ends the whole read.
                T entity = objDataReader.CopyFrmReaderToBO<T>();
                objEntityCollection.Add(entity);
            }

            objQueryResult.QueryData.AddRange(objEntityCollection);
            // If the column is absent or its value is 0 or negative, RecordCount falls back to the
            // rows read, so 10 rows without total_rec give 10 and an empty reader gives 0.
            objQueryResult.RecordCount = (convertRecCount && recordCount > 0) ? recordCount : objQueryResult.QueryData.Count;
            return objQueryResult;
        }
        /// <summary>
        /// Copy datareader to Bo
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objDataReader"></param>
        /// <returns></returns>
        public static T CopyToBO<T>(this IDataReader objDataReader)
        {
            // Reads at most one row; a reader with no rows yields default(T), which is null for
            // reference types, and later rows stay unread.
            return objDataReader.Read() ? objDataReader.CopyFrmReaderToBO<T>() : default(T);
        }

        /// <summary>
        /// Copy from BO to DTO
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Entity"></param>
        /// <returns></returns>
        public static T CopyFrmEntityToDTO<T>(this object Entity)
        {
            //Create which type of object we need to create
            Type tp = typeof(T);
            //Create the instance of DTO object
            object objT = Activator.CreateInstance(tp);
            //Read the Source Entity (Entity coming from data store)
            Type SourceEntityType = Entity.GetType();
            //Read all the properties
            foreach (PropertyInfo EntityPropInf in SourceEntityType.GetProperties())
            {
                // Names are matched case-sensitively against T's public properties; T needs a
                // public parameterless constructor for the Activator.CreateInstance call above.
                String proInfName = EntityPropInf.Name;
                //Read the property value from the Entity
                PropertyInfo DTOProInf = tp.GetProperty(proInfName);
                // The value is read outside the try, so a getter that throws is not caught and
                // ends the whole copy.
                object val = EntityPropInf.GetValue(Entity, null);
                try
                {
                    // Null values are skipped, leaving the DTO default; a property missing on T, a
                    // read-only target or a type mismatch throws inside the try and only that
                    // property is skipped.
                    if (val != null)
                    {
                        //Set the property value to DTO object
                        DTOProInf.SetValue(objT, val, null);
                    }
                }
                catch (Exception ex) { }
            }
            return (T)objT;
        }

        #region Internal functions

        /// <summary>
        /// Copy to BO from data reader
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objDataReader"></param>
        /// <returns></returns>
        private static T CopyFrmReaderToBO<T>(this IDataReader objDataReader)
        {
            // Each column fills the public property of T with exactly its name; columns without
            // such a property are ignored, and properties without a column keep their defaults.
            Type tp = typeof(T);
            object objT = Activator.CreateInstance(tp);
            if (objDataReader == null)
            {
                throw new DataStoreException("ConvertToBO argument can't be null");
            }
            for (int i = 0; i < objDataReader.FieldCount; i++)
            {
                string fieldName = objDataReader.GetName(i);
                object val = objDataReader[fieldName];
                PropertyInfo propInf = null;
                try
                {
                    // A DBNull value leaves the property at its default instead of being assigned.
                    if (val != DBNull.Value)
                    {
                        propInf = tp.GetProperty(fieldName);
                        if (propInf != null)
                        {
                            // Conversion runs only when the runtime types differ. The tests use
                            // Contains on the type name, so Nullable<decimal>, named
                            // System.Nullable`1[System.Decimal], also takes the decimal branch,
                            // and the boxed decimal is accepted by the nullable property.
                            if (val.GetType() != propInf.PropertyType)
                            {
                                if (propInf.PropertyType.ToString().Contains("System.Decimal"))
                                {
                                    val = Convert.ToDecimal(val, CultureInfo.InvariantCulture);
                                }
                                else if (propInf.PropertyType.ToString().Contains("System.Int64"))
                                {
                                    val = Convert.ToInt64(val, CultureInfo.InvariantCulture);
                                }
                                else if (propInf.PropertyType.ToString().Contains("System.Int32"))
                                {
                                    // Convert.ToInt32 on a decimal rounds to the nearest even
                                    // integer, so 2.5 becomes 2 and 3.5 becomes 4; a value outside
                                    // the Int32 range throws and is reported by the catch below.
                                    val = Convert.ToInt32(val, CultureInfo.InvariantCulture);
                                }
                                else if (propInf.PropertyType.ToString().Contains("System.Int16"))
                                {
                                    val = Convert.ToInt16(val, CultureInfo.InvariantCulture);
                                }
                                else if (propInf.PropertyType.ToString().Contains("System.DateTime"))
                                {
                                    val = Convert.ToDateTime(val, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    // Other targets, such as string or bool, go through
                                    // Convert.ChangeType with the invariant culture; a value that
                                    // cannot convert throws into the catch below.
                                    val = Convert.ChangeType(val, propInf.PropertyType, CultureInfo.InvariantCulture);
                                }
                            }
                            propInf.SetValue(objT, val, null);
                        }
                    }
                }
                catch
                {
                    // Any failure becomes a DataStoreException whose message starts "-1002@", so
                    // ErrorCode returns "-1002" and ErrorDesc returns the text naming the type,
                    // column and both types; the original exception is not attached.
                    throw new DataStoreException("-1002@Error occured in " + tp.ToString() + "." + fieldName + "...." +
                                                    " unable to convert from " + val.GetType().ToString() + " to " + propInf.PropertyType.ToString());
                }
            }
            return (T)objT;
        }
   
        /// <summary>
        /// Convert the datareader to BO
        /// </summary>
        /// <param name="objDataReader"></param>
        /// <param name="objBO"></param>
        public static void ConvertToBO(this IDataRecord objDataReader, object objBO)
        {
            // Same column-to-property mapping as CopyFrmReaderToBO, but it fills an existing
            // object using that object's runtime type, and both arguments are checked before any
            // work.
            if (objDataReader == null || objBO == null)
                throw new DataStoreException("ConvertToBO argument can't be null");

            for (int i = 0; i < objDataReader.FieldCount; i++)
            {
                string fieldName = objDataReader.GetName(i);
                object val = objDataReader[fieldName];
                Type tp = null;
                PropertyInfo propInf = null;
                try
                {
                    if (val != DBNull.Value)
                    {
                        tp = objBO.GetType();
                        propInf = tp.GetProperty(fieldName);
                        if (propInf != null)
                        {
                            if (val.GetType() != propInf.PropertyType)
                            {
                                // Int32 and Int16 have no branch here and go through
                                // Convert.ChangeType, which for a decimal source rounds the same
                                // way Convert.ToInt32 does.
                                if (propInf.PropertyType.ToString().Contains("System.Decimal"))
                                {
                                    val = Convert.ToDecimal(val, CultureInfo.InvariantCulture);
                                }
                                else if (propInf.PropertyType.ToString().Contains("System.Int64"))
                                {
                                    val = Convert.ToInt64(val, CultureInfo.InvariantCulture);
                                }
                                else if (propInf.PropertyType.ToString().Contains("System.DateTime"))
                                {
                                    val = Convert.ToDateTime(val, CultureInfo.InvariantCulture);
                                }
                                else
                                {
                                    val = Convert.ChangeType(val, propInf.PropertyType, CultureInfo.InvariantCulture);
                                }
                            }
                            propInf.SetValue(objBO, val, null);
                        }
                    }
                }
                catch
                {
                    // Uses the same "-1002@" message format as CopyFrmReaderToBO, so ErrorCode and
                    // ErrorDesc split it the same way.
                    throw new DataStoreException("-1002@Error occured in " + tp.ToString() + "." + fieldName + "...." +
                                                    " unable to convert from " + val.GetType().ToString() + " to " + propInf.PropertyType.ToString());
                }
            }
        }

        #endregion

        /// <summary>
        /// Apply TopN items to the existing collection
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objCols"></param>
        /// <param name="intStartIndex"></param>
        /// <param name="intRecordCount"></param>
        /// <returns></returns>
        public static EntityCollection<T> TopN<T>(this EntityCollection<T> objCols, int intStartIndex, int intRecordCount)
        {
            if (objCols == null)
                throw new BaseException("TopN argument can't be null");

            try
            {
                // Example: 30 items, intStartIndex 10 and intRecordCount 5 give items 10 to 14,
                // counting from zero; a start past the end or a count of 0 or less gives an empty
                // collection, and a negative start counts as 0.
                return objCols.Skip(intStartIndex).Take(intRecordCount).ToEntityCollection();
            }
            catch(InvalidOperationException ex)
            {
                throw new BaseException("Invalid filter expression",ex);
            }
        }
        /// <summary>
        /// Apply ascending order to the items
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objCols"></param>
        /// <param name="objSortExpression"></param>
        /// <returns></returns>
        public static EntityCollection<T> AscOrder<T>(this EntityCollection<T> objCols, Func<T, string> objSortExpression)
        {
            if (objCols == null || objSortExpression == null)
                throw new BaseException("AscOrder argument can't be null");

            try
            {
                // Keys are compared with the default string comparer, which is culture-sensitive,
                // and OrderBy is stable, so equal keys keep their original order; the sort runs
                // inside ToEntityCollection, so only selector errors of the listed types are
                // rewrapped.
                return objCols.OrderBy(objSortExpression).ToEntityCollection();
            }
            catch (System.Data.InvalidExpressionException ex)
            {
                throw new BaseException("Invalid sort expression", ex);
            }
            catch (System.InvalidOperationException ex)
            {
                throw new BaseException("Invalid sort expression", ex);
            }
            catch(System.Reflection.InvalidFilterCriteriaException ex)
            {
                throw new BaseException("Invalid sort expression", ex);
            }
            catch (ParseException ex)
            {
                throw new BaseException("Invalid sort expression", ex);
            }
        }
        /// <summary>
        /// Apply desceding order to the items
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objCols"></param>
        /// <param name="objSortExpression"></param>
        /// <returns></returns>
        public static EntityCollection<T> DescOrder<T>(this EntityCollection<T> objCols, Func<T, string> objSortExpression)
        {
            if (objCols == null || objSortExpression == null)
                throw new BaseException("DescOrder argument can't be null");

            try
            {
                // Descending counterpart of AscOrder; items with equal keys still keep their
                // original relative order.
                return objCols.OrderByDescending(objSortExpression).ToEntityCollection();
            }
            catch (System.Data.InvalidExpressionException ex)
            {
                throw new BaseException("Invalid sort expression", ex);
            }
            catch (System.InvalidOperationException ex)
            {
                throw new BaseException("Invalid sort expression", ex);
            }
            catch (System.Reflection.InvalidFilterCriteriaException ex)
            {
                throw new BaseException("Invalid sort expression", ex);
            }
            catch (ParseException ex)
            {
                throw new BaseException("Invalid sort expression", ex);
            }
        }
        /// <summary>
        /// Apply filter on the items
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objCols"></param>
        /// <param name="objFilterExpression"></param>
        /// <returns></returns>
        public static EntityCollection<T> Filter<T>(this EntityCollection<T> objCols, Func<T, bool> objFilterExpression)
        {
            if (objCols == null || objFilterExpression == null)
                throw new BaseException("Filter argument can't be null");

            try
            {
                // The predicate runs once per item while ToEntityCollection copies, so exceptions
                // of the listed types are rewrapped as BaseException with the original as inner
                // exception, and any other type passes through.
                return objCols.Where(objFilterExpression).ToEntityCollection();
            }
            catch (System.Data.InvalidExpressionException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
            catch (System.InvalidOperationException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
            catch (System.Reflection.InvalidFilterCriteriaException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
            catch (ParseException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
        }

        /// <summary>
        /// Deserialize the xml to the list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xml"></param>
        /// <returns></returns>
        public static T  ToXML<T>(this string xml)
        {
            if (String.IsNullOrEmpty(xml))
            {
                throw new BaseException("XMLSerialize argument can't be null");
            }
            try
            {
                // Deserializes xml into a T; malformed XML or a root element that does not map to
                // T makes Deserialize throw InvalidOperationException, which is not caught here.
                XmlSerializer x = new XmlSerializer(typeof(T));
                XmlReaderSettings settings = new XmlReaderSettings();
                using (StringReader stringReader = new StringReader(xml))
                {
                    using (XmlReader xmlReader = XmlReader.Create(stringReader, settings))
                        return (T)x.Deserialize(xmlReader);
                }
            }
            catch (OutOfMemoryException ex)
            {
                throw new BaseException("Unable to deserialize. object is too large", ex);
            }
        }
        /// <summary>
        /// Convert the List to XML
        /// </summary>
        /// <param name="Object"></param>
        /// <returns></returns>
        public static string ToXML(this object Object)
        {
            if (Object == null)
                throw new BaseException("XMLSerialize argument can't be null");
            
            try
            {
                XmlSerializer x = new XmlSerializer(Object.GetType());
                XmlWriterSettings settings = new XmlWriterSettings();
                // When the target is a StringWriter, the declaration takes the writer's own
                // encoding, UTF-16, rather than this setting.
                settings.Encoding = new UnicodeEncoding(false, false);
                settings.Indent = false;
                // Indent off and the declaration kept give an XML declaration followed by the
                // whole document on one line.
                settings.OmitXmlDeclaration = false;
                using (StringWriter stringWriter = new StringWriter())
                {
                    using (XmlWriter xmlWriter = XmlWriter.Create(stringWriter, settings))
                        x.Serialize(xmlWriter, Object);

                    // The inner using has already disposed the XmlWriter, which flushes its
                    // buffered output, so the string read here is complete.
                    return stringWriter.ToString();
                }
            }
            catch (OutOfMemoryException ex)
            {
                throw new BaseException("Unable to serialize. object is too large", ex);
            }
        }
        /// <summary>
        /// Convert bigloist to list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objCols"></param>
        /// <returns></returns>
        public static EntityCollection<T> ToEntityCollection<T>(this IEnumerable<T> objCols)
        {
            if (objCols == null)
                throw new BaseException("ToEntityCollection argument can't be null");
            try
            {
                EntityCollection<T> objLocalCols = new EntityCollection<T>();
                // Items are copied in enumeration order into a new collection; deferred LINQ
                // queries from the other helpers actually run here, so their exceptions surface
                // inside those helpers' try blocks.
                foreach (T item in objCols)
                    objLocalCols.Add(item);
                return objLocalCols;
            }
            catch (OutOfMemoryException ex)
            {
                throw new BaseException("Unable to convert. collection is too large", ex);
            }
        }
        /// <summary>
        /// Apply filter on the List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objCols"></param>
        /// <param name="strLamdaExpression"></param>
        /// <returns></returns>
        public static EntityCollection<T> Filter<T>(this EntityCollection<T> objCols, string strLamdaExpression)
        {
            if (objCols == null || string.IsNullOrEmpty(strLamdaExpression))
                throw new BaseException("Filter argument can't be null");

            try
            {
                // strLamdaExpression is a Dynamic LINQ predicate over T's members, such as "Qty >
                // 5 and Name != null"; parse errors arrive as ParseException and are rewrapped.
                return objCols.AsQueryable().Where(strLamdaExpression).ToEntityCollection();
            }
            catch (System.Data.InvalidExpressionException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
            catch (System.InvalidOperationException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
            catch (System.Reflection.InvalidFilterCriteriaException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
            catch (ParseException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
        }
        /// <summary>
        /// Sort by clause to the List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objCols"></param>
        /// <param name="strOrderByExpression"></param>
        /// <returns></returns>
        public static EntityCollection<T> OrderBy<T>(this EntityCollection<T> objCols, string strOrderByExpression)
        {
            if (objCols == null || string.IsNullOrEmpty(strOrderByExpression))
                throw new BaseException("Filter argument can't be null");

            // strOrderByExpression uses Dynamic LINQ ordering syntax such as "Name desc, Id";
            // there is no try here, so parse errors reach the caller unwrapped.
            return objCols.AsQueryable().OrderBy(strOrderByExpression).ToEntityCollection();
        }
        /// <summary>
        /// Convert the Filter to a linq express string
        /// </summary>
        /// <param name="objFilters"></param>
        /// <returns>Return in the Dynamic Linq format</returns>
        public static string GetDynamicLinqString(FilterParamCollection objFilters)
        {
            StringBuilder sb = new StringBuilder();
            // The constant " 1= 1 " lets every clause start with " and "; an empty filter
            // collection yields just " 1= 1 ", which keeps every item.
            sb.Append(" 1= 1 ");
            foreach (FilterParam item in objFilters)
            {
                if (item.FilterOperator == FilterOperatorOption.Contains)
                {
                    // Example: key Name and value ab"c give " and Name!=null and
                    // Name.ToString().ToUpper().Contains("AB""C")"; null members are excluded,
                    // both sides are upper-cased so case is ignored, and each double quote in the
                    // value is doubled.
                    string filterKey = FilterMember(item.FilterKey);
                    sb.Append(" and ");
                    sb.Append(filterKey);
                    sb.Append("!=null and ");
                    sb.Append(filterKey);
                    sb.Append(".ToString().ToUpper().Contains(\"");
                    sb.Append(item.FilterValue.ToUpper(CultureInfo.InvariantCulture).Replace("\"", "\"\""));
                    sb.Append("\")");
                }
                else if (item.FilterOperator == FilterOperatorOption.StartsWith )
                {
                    // Uses the same null guard, upper-casing and quote doubling as the Contains
                    // branch, with StartsWith instead.
                    string filterKey = FilterMember(item.FilterKey);
                    sb.Append(" and ");
                    sb.Append(filterKey);
                    sb.Append("!=null and ");
                    sb.Append(filterKey);
                    sb.Append(".ToString().ToUpper().StartsWith(\"");
                    sb.Append(item.FilterValue.ToUpper(CultureInfo.InvariantCulture).Replace("\"", "\"\""));
                    sb.Append("\")");
                }
                else if (item.FilterOperator == FilterOperatorOption.IsContainedNotIn)
                {
                    // Example: key Code and value "a,b" give " and Code!=null and
                    // !(Code.ToString().ToUpper().Equals("A") or
                    // Code.ToString().ToUpper().Equals("B"))", excluding items equal to any listed
                    // value; the split does not trim, so "a, b" compares against " B".
                    EntityCollection<string> values = item.FilterValue.Split(',').ToEntityCollection();
                    string filterKey = FilterMember(item.FilterKey);
                    sb.Append(" and ");
                    sb.Append(filterKey);
                    sb.Append("!=null and !(");
                    sb.Append(string.Join(" or ", values.Select(f => filterKey + ".ToString().ToUpper().Equals(\"" + f.ToUpper(CultureInfo.InvariantCulture).Replace("\"", "\"\"") + "\")")));
                    sb.Append(")");
                }
                else if (item.FilterOperator == FilterOperatorOption.IsEqualTo)
                {
                    // Numbers are inserted unquoted, so key Qty and value " 10 " give " and
                    // Qty=10"; FilterNumber rejects text that decimal.TryParse cannot read.
                    if (item.FilterDataType == FilterDataType.Number)
                    {
                        sb.Append(" and ");
                        sb.Append(FilterMember(item.FilterKey));
                        sb.Append("=");
                        sb.Append(FilterNumber(item.FilterValue));
                    }
                    else if (item.FilterDataType == FilterDataType.VarChar 
                                || item.FilterDataType == FilterDataType.None)
                    {
                        // VarChar and None get a case-insensitive string equality; another data
                        // type under IsEqualTo, or an operator not tested here, adds no clause, so
                        // that filter has no effect.
                        string filterKey = FilterMember(item.FilterKey);
                        sb.Append(" and ");
                        sb.Append(filterKey);
                        sb.Append("!=null and ");
                        sb.Append(filterKey);
                        sb.Append(".ToString().ToUpper().Equals(");
                        sb.Append("\"");
                        sb.Append(item.FilterValue.ToUpper(CultureInfo.InvariantCulture).Replace("\"", "\"\""));
                        sb.Append("\")");
                    }
                }
                
            }
            return sb.ToString();
        }

        private static string FilterMember(string key)
        {
            // Keys may contain only letters, digits, underscores and dots, as in "Order.Id"; an
            // empty key or any other character, such as a space or parenthesis, raises
            // ParseException, which Filter rewraps as BaseException.
            if (string.IsNullOrEmpty(key) || !key.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '.'))
                throw new ParseException("Invalid filter key", 0);
            return key;
        }

        private static string FilterNumber(string value)
        {
            decimal number;
            // NumberStyles.Float with the invariant culture accepts forms such as "-1.5" or "1e3";
            // the trimmed original text is returned, not the parsed number, so "1e3" enters the
            // expression as written.
            if (value == null || !decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new ParseException("Invalid filter value", 0);
            return value.Trim();
        }
        /// <summary>
        /// Apply Filter parameter to the list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objCols"></param>
        /// <param name="objFilters"></param>
        /// <param name="strOrderByExpression"></param>
        /// <returns></returns>
        public static EntityCollection<T> Filter<T>(this EntityCollection<T> objCols, FilterParamCollection objFilters, string strOrderByExpression = null)
        {
            if (objCols == null || objFilters == null)
                throw new BaseException("Filter argument can't be null");

            try
            {
                // The whole expression is built before any item is read, so an invalid key or
                // number fails first and is rewrapped by the ParseException handler.
                string filterExpression = GetDynamicLinqString(objFilters);

                if (string.IsNullOrEmpty(strOrderByExpression))
                    objCols = objCols.AsQueryable().Where(filterExpression).ToEntityCollection();
                else
                    objCols = objCols.AsQueryable().Where(filterExpression).OrderBy(strOrderByExpression).ToEntityCollection();

                return objCols;
            }
            catch (System.Data.InvalidExpressionException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
            catch (System.InvalidOperationException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
            catch (System.Reflection.InvalidFilterCriteriaException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
            catch (ParseException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
            catch (OutOfMemoryException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
        }

        /// <summary>
        /// To convert the list to array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <returns></returns>
        public static T[] ConvertToArray<T>(this EntityCollection<T> collection)
        {
            if (collection == null)
                throw new BaseException("ConvertToArray argument can't be null");

            try
            {
                if (collection == null)
                {
                    return new T[0];
                }
                // ToArray copies the items in order into a new array.
                return collection.ToArray();
            }
            catch (OutOfMemoryException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
        }

        /// <summary>
        /// Add list items to the list
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="filterParamCols"></param>
        public static void AddRange(this FilterParamCollection collection, FilterParamCollection filterParamCols)
        {
            if (collection == null || filterParamCols == null)
                throw new BaseException("AddRange argument can't be null");

            try
            {
                // Items are appended in source order with duplicates kept, and the same
                // FilterParam instances end up referenced by both collections.
                foreach (FilterParam col in filterParamCols)
                {
                    collection.Add(col);
                }
            }
            catch (OutOfMemoryException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
        }
        /// <summary>
        /// Add list items to the list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="collection"></param>
        /// <param name="SourceCollection"></param>
        public static void AddRange<T>(this EntityCollection<T> collection, EntityCollection<T> SourceCollection)
        {
            if (collection == null || SourceCollection == null)
                throw new BaseException("AddRange argument can't be null");
            try
            {
                // Items are appended in source order with duplicates kept; reference-type items
                // are shared between the two collections.
                foreach (T col in SourceCollection)
                {
                    collection.Add(col);
                }
            }
            catch (OutOfMemoryException ex)
            {
                throw new BaseException("Invalid filter expression", ex);
            }
        }


        /// <summary>
        /// Convert expression from DTO to BO
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <typeparam name="TDTO"></typeparam>
        /// <param name="input"></param>
        /// <returns></returns>
        public static System.Linq.Expressions.Expression<Func<TEntity, bool>> 
                            ConvertExpr<TEntity, TDTO>(System.Linq.Expressions.Expression<Func<TDTO, bool>> input)
        {
            Type entityType = typeof(TEntity);

            // Only a lambda whose body is a BinaryExpression is supported, in three forms: d.Prop
            // == constant, d.Prop == another expression such as a captured local, or
            // d.Prop.Method(arg) == constant; any other body fails the cast with
            // InvalidCastException.
            var parm = input.Parameters[0];
            System.Linq.Expressions.BinaryExpression firstPhraseExpr = 
                                (System.Linq.Expressions.BinaryExpression)input.Body;

            //Condition on the properties
            if (!(firstPhraseExpr.Left is System.Linq.Expressions.MethodCallExpression))
            {
                // This cast admits only a member access on the left side; any other left side
                // throws InvalidCastException here.
                var left = (System.Linq.Expressions.MemberExpression)firstPhraseExpr.Left;

                // The exact type test sends literals to RightWithConstant; a captured variable
                // appears as a member access on a closure object and goes to RightWithMethod
                // instead.
                if (firstPhraseExpr.Right.GetType() == typeof(System.Linq.Expressions.ConstantExpression))
                    return RightWithConstant<TEntity, TDTO>(input, entityType);
                else
                    return RightWithMethod<TEntity, TDTO>(input, entityType);
            }
            else //Condition on the method
                return LeftWithMethod<TEntity, TDTO>(input, entityType);
        }

        private static System.Linq.Expressions.Expression<Func<TEntity, bool>> 
                            RightWithConstant<TEntity, TDTO>(System.Linq.Expressions.Expression<Func<TDTO, bool>> input,
                                                                Type type)
        {
            // Example: d => d.Code == "A" over the DTO becomes e => e.Code == "A" over TEntity,
            // keeping the parameter name d; TEntity needs a public property named Code, or
            // Expression.Property throws.
            var parm = input.Parameters[0];
            System.Linq.Expressions.BinaryExpression firstPhraseExpr = 
                                        (System.Linq.Expressions.BinaryExpression)input.Body;

            System.Linq.Expressions.MemberExpression left = 
                        (System.Linq.Expressions.MemberExpression)firstPhraseExpr.Left;
            System.Linq.Expressions.ConstantExpression right = 
                        (System.Linq.Expressions.ConstantExpression)firstPhraseExpr.Right;
            // The cast requires the member to be read directly from the lambda parameter, so
            // nested access such as d.Customer.Name fails here.
            System.Linq.Expressions.ParameterExpression leftExpr = 
                                (System.Linq.Expressions.ParameterExpression)left.Expression;
            System.Linq.Expressions.ParameterExpression dtoParam = 
                                    System.Linq.Expressions.Expression.Parameter(type, parm.Name);
            // A new constant is made from the old value, typed by that value's runtime type.
            System.Linq.Expressions.ConstantExpression rightEx = 
                                    System.Linq.Expressions.Expression.Constant(right.Value);
            System.Linq.Expressions.MemberExpression exLeft = 
                                    System.Linq.Expressions.Expression.Property(dtoParam, type.GetProperty(left.Member.Name));
            // Expression.Equal needs the property and constant types to have an equality operator
            // between them, otherwise it throws InvalidOperationException.
            System.Linq.Expressions.BinaryExpression exRaw = 
                                    System.Linq.Expressions.Expression.Equal(exLeft,rightEx);
            System.Linq.Expressions.Expression<Func<TEntity, bool>> output = 
                                    System.Linq.Expressions.Expression.Lambda<Func<TEntity, bool>>(exRaw, dtoParam);

            return output;
        }

        private static System.Linq.Expressions.Expression<Func<TEntity, bool>>
                            RightWithMethod<TEntity, TDTO>(System.Linq.Expressions.Expression<Func<TDTO, bool>> input,
                                                                Type type)
        {
            var parm = input.Parameters[0];
            System.Linq.Expressions.BinaryExpression firstPhraseExpr = 
                                (System.Linq.Expressions.BinaryExpression)input.Body;

            System.Linq.Expressions.MemberExpression left = 
                            (System.Linq.Expressions.MemberExpression)firstPhraseExpr.Left;
            // The right side is reused as it is, so with d => d.Code == code the new lambda keeps
            // reading the same captured closure field.
            System.Linq.Expressions.Expression right = 
                            firstPhraseExpr.Right;
            System.Linq.Expressions.ParameterExpression leftExpr = 
                        (System.Linq.Expressions.ParameterExpression)left.Expression;

            System.Linq.Expressions.ParameterExpression dtoParam = 
                    System.Linq.Expressions.Expression.Parameter(type, leftExpr.Name);
            System.Linq.Expressions.MemberExpression exLeft = 
                                        System.Linq.Expressions.Expression.Property(dtoParam, type.GetProperty(left.Member.Name));
            System.Linq.Expressions.BinaryExpression exRaw = 
                    System.Linq.Expressions.Expression.Equal(exLeft, right);
            System.Linq.Expressions.Expression<Func<TEntity, bool>> output = 
                    System.Linq.Expressions.Expression.Lambda<Func<TEntity, bool>>(exRaw, dtoParam);

            return output;
        }

        private static System.Linq.Expressions.Expression<Func<TEntity, bool>> 
                LeftWithMethod<TEntity, TDTO>(System.Linq.Expressions.Expression<Func<TDTO, bool>> input,
                                                    Type type)
        {
            var parm = input.Parameters[0];
            System.Linq.Expressions.BinaryExpression firstPhraseExpr = (System.Linq.Expressions.BinaryExpression)input.Body;

            // Expects d.Prop.Method(arg) == constant, as in d => d.Name.StartsWith("A") == true;
            // the original MethodInfo and only its first argument are reused, so the method must
            // take one argument and TEntity's property must be of a type that method can be called
            // on.
            System.Linq.Expressions.MethodCallExpression left =  (System.Linq.Expressions.MethodCallExpression)firstPhraseExpr.Left;
            System.Linq.Expressions.ConstantExpression right = (System.Linq.Expressions.ConstantExpression)firstPhraseExpr.Right;
            System.Linq.Expressions.MemberExpression memberExpr = (System.Linq.Expressions.MemberExpression)left.Object;

            System.Linq.Expressions.ParameterExpression leftExpr = 
                (System.Linq.Expressions.ParameterExpression)memberExpr.Expression;

            MethodInfo method = left.Method;
            System.Collections.ObjectModel.ReadOnlyCollection<System.Linq.Expressions.Expression> keys = left.Arguments;

            System.Linq.Expressions.ParameterExpression dtoParam = System.Linq.Expressions.Expression.Parameter(type, leftExpr.Name);
            System.Linq.Expressions.MemberExpression exLeft = 
                System.Linq.Expressions.Expression.Property(dtoParam, type.GetProperty(memberExpr.Member.Name));
            System.Linq.Expressions.MethodCallExpression exMethod = 
                System.Linq.Expressions.Expression.Call(exLeft , method, keys[0]);
            System.Linq.Expressions.BinaryExpression exRaw = 
                System.Linq.Expressions.Expression.Equal(exMethod, right);

            System.Linq.Expressions.Expression<Func<TEntity, bool>> output = 
                System.Linq.Expressions.Expression.Lambda<Func<TEntity, bool>>(exRaw, dtoParam);

            return output;
        }

        public static OracleParameter GetFilterParamMapper(string inputParamName, 
                                                                FilterParamCollection objFilterParam)
        {
            if (string.IsNullOrEmpty(inputParamName))
                throw new ArgumentException("Parameter Name can't be empty");

            // Builds an input parameter bound as an Oracle collection; each element is an
            // OraFilterParamMapper made from one FilterParam.
            OracleParameter filterParam = new OracleParameter(inputParamName, OracleDbType.Array,
                                            ParameterDirection.Input);
            OraFilterParamMapper[] oraFilterParams;

            EntityCollection<OraFilterParamMapper> filterParamMapper = new EntityCollection<OraFilterParamMapper>();
            if (objFilterParam != null && objFilterParam.Count > 0)
            {
                OraFilterParamMapper oraFilterMap;
                foreach (FilterParam item in objFilterParam)
                {
                    oraFilterMap = new OraFilterParamMapper(item);
                    // Key and value are assigned after construction, so they hold the
                    // FilterParam's values whatever the constructor set.
                    oraFilterMap.FilterKey = item.FilterKey;
                    oraFilterMap.FilterValue = item.FilterValue;
                    filterParamMapper.Add(oraFilterMap);
                }
                oraFilterParams = filterParamMapper.ConvertToArray();
            }
            else
                oraFilterParams = new OraFilterParamMapper[1];
            // The parameter is bound to the database collection type named FILTERPARAMTAB, which
            // must exist in the schema for the call to succeed.
            filterParam.UdtTypeName = "FILTERPARAMTAB";
            filterParam.Value = oraFilterParams;
            // ArrayBindSize gets one zero entry per element, so its length matches the bound
            // array.
            filterParam.ArrayBindSize = new int[oraFilterParams.Length];
            filterParam.Direction = ParameterDirection.Input;
            return filterParam;
        }      
    }
}
