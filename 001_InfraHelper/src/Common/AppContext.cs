using System;
using Jalnoro.Lib.LibSecurity;

namespace Infra.Helper.Common
{
    /// <summary>
    /// Context of the request: program, parent program, execution path and user; kept in the session
    /// </summary>
    [Serializable]
    public class AppContext
    {
        public AppContext()
        {
        }

        public AppContext(string ParentProgram, string Program, string UserName)
        {
            this.ParentProgram = ParentProgram;
            this.Program = Program;
            this.ApplCode = Utility.GetApplCode(Program);
            this.User = new LoggedOnUser { LOGON_ID = UserName };
        }

        public string Program { get; set; }

        public string ParentProgram { get; set; }

        public string ExecutionPath { get; set; }

        public string ApplCode { get; set; }

        public string ClientIP { get; set; }

        public LoggedOnUser User { get; set; }
    }
}
