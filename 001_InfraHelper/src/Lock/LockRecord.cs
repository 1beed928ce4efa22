using System;
using Infra.Helper.Common;
using AppContext = Infra.Helper.Common.AppContext;
using Jalnoro.Lib.LibSecurity;

namespace Infra.Helper.Lock
{
    public class LockRecord
    {
        #region class constants
        //General
        private System.Nullable<long> lngLockUid;
        private System.Nullable<int> intSeqNo;
        private string strTableName;
        private string strLockBy;
        //Status

        private string strRowId;
        private System.Nullable<DateTime> dtUpdateStamp;
        private System.Nullable<long> lngGroupKey;

        //Audit
        private string strProcessType;
        private System.Nullable<long> lngAgentUid;
        private System.Nullable<long> lngSessionUid;
        private string strProgram;
        private string strClientIp;

        //Error Handling
        private string strIsLock;
        private string strLockOldRec;
        private string strErrorCode;
        private string strErrorMessage;

        #endregion

        #region class contructor / deconstructor
        public LockRecord()
        {
            AppContext objContext = Infra.Helper.Common.Utility.ReadAPPContext();
            LoggedOnUser objUser = SecurityManager.GetLoggedInUser();

            strLockBy = objUser.LOGON_ID;

            //Initial lock - lock client record to prevent any change in client
            //				 record before pulling of closing trans form TE server.
            strProcessType = "W";

            lngAgentUid = objUser.AGENT_UID;
            lngSessionUid = objUser.SESSION_UID;
            strProgram = objContext.Program;
            strClientIp = objContext.ClientIP;
        }

        public LockRecord(string ErrorCode, string ErrorMessage)
        {
            this.strErrorCode = ErrorCode;
            this.strErrorMessage = ErrorMessage;
            this.lngGroupKey = default(System.Nullable<long>);
        }

        public LockRecord(System.Nullable<long> LockUid, string LockBy, string ProcessType,
                          System.Nullable<long> AgentUid, System.Nullable<long> SessionUid, string Program, string ClientIp,
                          string ErrorCode, string ErrorMessage)
        {
            this.lngLockUid = LockUid;
            this.strLockBy = LockBy;
            this.strProcessType = ProcessType;
            this.lngAgentUid = AgentUid;
            this.lngSessionUid = SessionUid;
            this.strProgram = Program;
            this.strClientIp = ClientIp;
            this.strErrorCode = ErrorCode;
            this.strErrorMessage = ErrorMessage;
            this.lngGroupKey = default(System.Nullable<long>);

        }
        #endregion

        #region public properties
        /// <summary>
        /// 	[Get] Returns LockUid for this object
        /// </summary>
        public System.Nullable<long> LockUid
        {
            get { return lngLockUid; }
        }

        /// <summary>
        /// 	[Get/Set] Stores/Returns SeqNo for this object
        /// </summary>
        public System.Nullable<int> SeqNo
        {
            get { return intSeqNo; }
            set { intSeqNo = value; }
        }

        /// <summary>
        /// 	[Get/Set] Stores/Returns TableName for this object
        /// </summary>
        public string TableName
        {
            get { return strTableName; }
            set { strTableName = value; }
        }

        /// <summary>
        /// 	[Get] Returns LockBy for this object
        /// </summary>
        public string LockBy
        {
            get { return strLockBy; }
        }

        /// <summary>
        /// 	[Get/Set] Stores/Returns RowId for this object
        /// </summary>
        public string RowId
        {
            get { return strRowId; }
            set { strRowId = value; }
        }

        /// <summary>
        /// 	[Get/Set] Stores/Returns UpdateStamp for this object
        /// </summary>
        public System.Nullable<DateTime> UpdateStamp
        {
            get { return dtUpdateStamp; }
            set { dtUpdateStamp = value; }
        }

        /// <summary>
        /// 	[Get/Set] Stores/Returns GroupKey for this object
        /// </summary>
        public System.Nullable<long> GroupKey
        {
            get { return lngGroupKey; }
            set { lngGroupKey = value; }
        }

        /// <summary>
        /// 	[Get] Returns ProcessType for this object
        /// </summary>
        public string ProcessType
        {
            get { return strProcessType; }
        }

        /// <summary>
        /// 	[Get] Returns AgentUid for this object
        /// </summary>
        public System.Nullable<long> AgentUid
        {
            get { return lngAgentUid; }
        }

        /// <summary>
        /// 	[Get] Returns SessionUid for this object
        /// </summary>
        public System.Nullable<long> SessionUid
        {
            get { return lngSessionUid; }
        }

        /// <summary>
        /// 	[Get] Returns Program for this object
        /// </summary>
        public string Program
        {
            get { return strProgram; }
        }

        /// <summary>
        /// 	[Get] Returns ClientIp for this object
        /// </summary>
        public string ClientIp
        {
            get { return strClientIp; }
        }
        /// <summary>
        /// 	[Get/Set] Stores/Returns 该记录是否已经被锁住
        /// </summary>
        public string IsLock
        {
            get { return strIsLock; }
            set { strIsLock = value; }
        }
        public string LockOldRecord
        {
            get { return strLockOldRec; }
            set { strLockOldRec = value; }
        }
        /// <summary>
        /// 	[Get] Returns ErrorCode for this object
        /// </summary>
        public string ErrorCode
        {
            get { return strErrorCode; }
        }

        /// <summary>
        /// 	[Get] Returns ErrorMessage for this object
        /// </summary>
        public string ErrorMessage
        {
            get { return strErrorMessage; }
        }
        #endregion
    }
}
