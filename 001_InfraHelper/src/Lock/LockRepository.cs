/*
 * Maps LockRecord objects to the Oracle object type TYPE_LOCK_OBJ and runs lock actions through a
 * stored procedure. The factory is registered for that type name so the Oracle client can build
 * mappers, and a mapper copies its LockRecord's properties into the UDT attributes of the same
 * names. LockRepository turns every single or collection request into one call per record. Each
 * call passes the action word CHECK, ACQUIRE or RELEASE, the record as a UDT, an elapsed time and
 * a ref cursor, then reads the first cursor row back into a new LockRecord.
 */
using System;
using System.Data;
using Oracle.DataAccess.Types;
using Oracle.DataAccess.Client;
using Infra.Helper.Common;
using Infra.Helper.DataAccess;

namespace Infra.Helper.Lock
{
    /// <summary>
    /// TYPE_LOCK_OBJMAPPER
    /// </summary>
    public class TYPE_LOCK_OBJMAPPER : IOracleCustomType
    {
        /// <summary>
        /// These mapping names are the TYPE_LOCK_OBJ attribute names. FromCustomObject writes the
        /// same names as literal strings, so both must change together.
        /// </summary>
        [OracleObjectMapping("LOCK_UID")]
        public Nullable<long> LOCK_UID;

        [OracleObjectMapping("SEQ_NO")]
        public Nullable<decimal> SEQ_NO;

        [OracleObjectMapping("TBL_NAME")]
        public string TBL_NAME;

        [OracleObjectMapping("LOCK_BY")]
        public string LOCK_BY;

        [OracleObjectMapping("ROW_ID")]
        public string ROW_ID;

        [OracleObjectMapping("UPDT_STAMP")]
        public Nullable<DateTime> UPDT_STAMP;

        [OracleObjectMapping("GROUP_KEY")]
        public Nullable<long> GROUP_KEY;


        [OracleObjectMapping("PROCESS_TYP")]
        public string PROCESS_TYP;

        [OracleObjectMapping("AGENT_UID")]
        public Nullable<long> AGENT_UID;

        [OracleObjectMapping("SESSION_UID")]
        public Nullable<long> SESSION_UID;


        [OracleObjectMapping("PROGRAM")]
        public string PROGRAM;

        [OracleObjectMapping("CLIENT_IP")]
        public string CLIENT_IP;

        [OracleObjectMapping("ISLOCK")]
        public string ISLOCK;

        [OracleObjectMapping("LOCK_OLD_REC")]
        public string LOCK_OLD_REC;


        [OracleObjectMapping("ERR_CODE")]
        public string ERR_CODE;

        [OracleObjectMapping("ERR_MSG")]
        public string ERR_MSG;


        /// <summary>
        /// objTYPE_LOCK_OBJMAPPER
        /// </summary>
        public LockRecord objTYPE_LOCK_OBJ { private set; get; }

        /// <summary>
        /// TYPE_LOCK_OBJMAPPER
        /// </summary>
        public TYPE_LOCK_OBJMAPPER()
        {

        }

        /// <summary>
        /// TYPE_LOCK_OBJMAPPER
        /// </summary>
        public TYPE_LOCK_OBJMAPPER(LockRecord objTYPE_LOCK_OBJ)
        {
            // Holds the record whose values FromCustomObject writes; the parameterless constructor
            // leaves it null.
            this.objTYPE_LOCK_OBJ = objTYPE_LOCK_OBJ;
        }



        /// <summary>
        /// FromCustomObject
        /// </summary>
        public virtual void FromCustomObject(OracleConnection objCon, IntPtr objUdt)
        {
            // Values come from the wrapped LockRecord properties, not from the public fields
            // above.
            OracleUdt.SetValue(objCon, objUdt, "LOCK_UID", objTYPE_LOCK_OBJ.LockUid);
            OracleUdt.SetValue(objCon, objUdt, "SEQ_NO", objTYPE_LOCK_OBJ.SeqNo);
            OracleUdt.SetValue(objCon, objUdt, "TBL_NAME", objTYPE_LOCK_OBJ.TableName);
            OracleUdt.SetValue(objCon, objUdt, "LOCK_BY", objTYPE_LOCK_OBJ.LockBy);
            OracleUdt.SetValue(objCon, objUdt, "ROW_ID", objTYPE_LOCK_OBJ.RowId);
            OracleUdt.SetValue(objCon, objUdt, "UPDT_STAMP", objTYPE_LOCK_OBJ.UpdateStamp);
            OracleUdt.SetValue(objCon, objUdt, "GROUP_KEY", objTYPE_LOCK_OBJ.GroupKey);
            OracleUdt.SetValue(objCon, objUdt, "PROCESS_TYP", objTYPE_LOCK_OBJ.ProcessType);
            OracleUdt.SetValue(objCon, objUdt, "AGENT_UID", objTYPE_LOCK_OBJ.AgentUid);
            OracleUdt.SetValue(objCon, objUdt, "SESSION_UID", objTYPE_LOCK_OBJ.SessionUid);
            OracleUdt.SetValue(objCon, objUdt, "PROGRAM", objTYPE_LOCK_OBJ.Program);
            OracleUdt.SetValue(objCon, objUdt, "CLIENT_IP", objTYPE_LOCK_OBJ.ClientIp);
            OracleUdt.SetValue(objCon, objUdt, "ISLOCK", objTYPE_LOCK_OBJ.IsLock);
            OracleUdt.SetValue(objCon, objUdt, "LOCK_OLD_REC", objTYPE_LOCK_OBJ.LockOldRecord);
            OracleUdt.SetValue(objCon, objUdt, "ERR_CODE", objTYPE_LOCK_OBJ.ErrorCode);
            OracleUdt.SetValue(objCon, objUdt, "ERR_MSG", objTYPE_LOCK_OBJ.ErrorMessage);
        }

        /// <summary>
        /// ToCustomObject
        /// </summary>
        public virtual void ToCustomObject(OracleConnection objCon, IntPtr objUdt)
        {
        }


    }

    /// <summary>
    /// LockRecordFactory
    /// </summary>
    [OracleCustomTypeMapping("TYPE_LOCK_OBJ")]
    public class TYPE_LOCK_OBJFactory : IOracleCustomTypeFactory
    {
        /// <summary>
        /// CreateObject
        /// </summary>
        public virtual IOracleCustomType CreateObject()
        {
            // Called by the Oracle client when it needs an instance for TYPE_LOCK_OBJ; the mapper
            // it returns wraps no LockRecord.
            return new TYPE_LOCK_OBJMAPPER();
        }

    }
    
    /// <summary>
    /// LockRepository: checks, acquires and releases record locks through the lock package of the record's program
    /// (program uid in LockRecord.Program, else the COMMON program of the lock reference file)
    /// </summary>
    public class LockRepository : ILock, ISingleLock, IMultipleLock
    {
        /// <summary>
        /// The six public members only choose the action word; all the work happens in CallLock.
        /// </summary>
        public LockRecord CheckLock(LockRecord LockRecord)
        {
            return CallLock("CHECK", LockRecord);
        }

        public LockRecord AcquireLock(LockRecord LockRecord)
        {
            return CallLock("ACQUIRE", LockRecord);
        }

        public LockRecord ReleaseLock(LockRecord LockRecord)
        {
            return CallLock("RELEASE", LockRecord);
        }

        public EntityCollection<LockRecord> CheckLock(EntityCollection<LockRecord> LockRecord)
        {
            return CallLock("CHECK", LockRecord);
        }

        public EntityCollection<LockRecord> AccuireLock(EntityCollection<LockRecord> LockRecord)
        {
            return CallLock("ACQUIRE", LockRecord);
        }

        public EntityCollection<LockRecord> ReleaseLock(EntityCollection<LockRecord> LockRecord)
        {
            return CallLock("RELEASE", LockRecord);
        }

        private static EntityCollection<LockRecord> CallLock(string Action, EntityCollection<LockRecord> LockRecords)
        {
            // Each record is sent in its own database call, in input order, so results line up by
            // index with the input. An empty collection gives an empty result and makes no
            // database call.
            EntityCollection<LockRecord> objResults = new EntityCollection<LockRecord>();
            foreach (LockRecord objLockRecord in LockRecords)
                objResults.Add(CallLock(Action, objLockRecord));
            return objResults;
        }

        /// <summary>
        /// Answers with the holder of the lock, or the error code and message when another user holds it
        /// </summary>
        private static LockRecord CallLock(string Action, LockRecord LockRecord)
        {
            long lngProgramId;
            // A Program that is not a whole number, such as null, empty or "ABC", falls back to
            // the default program id. A value of "42" selects program 42, whose package name and
            // elapsed time are then read.
            if (!long.TryParse(LockRecord.Program, out lngProgramId))
                lngProgramId = LockUtil.ReadDefaultProgramId;

            EntityCollection<IDBParam> objList = new EntityCollection<IDBParam>();
            objList.Add(new DBParam("p_action", Action, DbType.String));
            // Sent as the Oracle object type TYPE_LOCK_OBJ, built by the mapper from the caller's
            // record.
            objList.Add(new DBParam("p_lock_obj", new TYPE_LOCK_OBJMAPPER(LockRecord), "TYPE_LOCK_OBJ"));
            objList.Add(new DBParam("p_elapsed_time", LockUtil.ReadElapsedTime(lngProgramId), DbType.Int32));
            // The procedure returns its answer through this ref cursor, which ExecuteReader
            // exposes as the reader below.
            objList.Add(new DBParam("p_ref_cursor", DBParamType.RefCursor));

            LockRecord objResult;
            using (IDataReader reader = DBFacade.Oracle().ExecuteReader(LockUtil.ReadPkgName(lngProgramId), objList))
            {
                // Only the first row is read, and its err_code decides the shape of the result.
                reader.Read();
                // A null err_code builds a LockRecord from the holder columns of the row. Any
                // other value builds an error LockRecord from err_code and err_msg as text.
                if (reader["err_code"] is DBNull)
                    objResult = new LockRecord(reader["lock_uid"] as long?, reader["lock_by"] as string, reader["process_typ"] as string,
                                               reader["agent_uid"] as long?, reader["session_uid"] as long?, reader["program"] as string,
                                               reader["client_ip"] as string, null, null);
                else
                    objResult = new LockRecord(reader["err_code"].ToString(), reader["err_msg"].ToString());
            }

            // Neither constructor above receives the table name or row id. Copying them from the
            // request lets callers match results to records.
            objResult.TableName = LockRecord.TableName;
            objResult.RowId = LockRecord.RowId;
            return objResult;
        }
    }
}
