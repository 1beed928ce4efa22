using System.Linq;
using System.Runtime.Serialization;

namespace Infra.Helper.Common
{
    /// <summary>
    /// Contains the serializable object in byte array.
    /// </summary>    	         	
    [DataContract]
    public class XferObject
    {
        /// <summary>
        /// zipped data
        /// </summary>
        [DataMember]
        private byte[] _data;

        /// <summary>
        /// Errors
        /// </summary>
        [DataMember]
        public ErrorInfo[] Errors { get; set; }
        

        /// <summary>
        /// XferObject
        /// </summary>
        public XferObject()
        { }

        /// <summary>
        /// get the object at server side
        /// </summary>
        public object Data
        {
            set
            { _data = DataZipper.Zip(value); }

            get
            { return DataZipper.Unzip(_data); }
        }

        /// <summary>
        /// Checks the _errors object to see if we had any server-side
        /// errors when calling the method
        /// </summary>
        public bool HasErrors
        {
            get
            {
                if (Errors != null && Errors.Length > 0)
                    return true;
                else
                    return false;
            }
        }

        
    }
}
