/*
 * Carries the user, password and SID for a database connection as plain read/write properties;
 * each property only stores and returns its backing field, with no checks.
 */
using Infra.Helper.DataAccess;
using System.Xml.Serialization;

namespace Infra.Helper.DataAccess
{
    public class DBCon
    {
        private string strUser;
        private string strPwd;
        private string strSID;
        public string User
        {
            get { return strUser; }
            set { strUser = value; }
        }
        public string Password
        {
            get { return strPwd; }
            set { strPwd = value; }
        }
        public string SID
        {
            get { return strSID; }
            set { strSID = value; }
        }
    }
}
