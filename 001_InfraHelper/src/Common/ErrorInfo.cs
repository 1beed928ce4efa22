/*
 * Data-contract object carrying an integer error code and its description, both marked DataMember
 * so DataContractSerializer includes them.
 */
using System.Runtime.Serialization;

namespace Infra.Helper.Common
{
    [DataContract]
    public class ErrorInfo
    {
        private int _ErrorCode;
        private string _ErrorDescription;
        [DataMember]
        public int ErrorCode
        {
            get { return _ErrorCode; }
            set { _ErrorCode = value; }
        }
        [DataMember]
        public string ErrorDescription
        {
            get { return _ErrorDescription; }
            set { _ErrorDescription = value; }
        }
    }
}
