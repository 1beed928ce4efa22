/*
 * Exception for the service layer; each constructor hands its arguments to the matching
 * BaseException constructor and adds nothing.
 */
using System;
using System.Runtime.Serialization;

namespace Infra.Helper.Error
{
    [Serializable]
    public class ServiceException : BaseException
    {
        #region constructors
        public ServiceException()
        {
        }

        public ServiceException(string errorcode, string message)
            : base(errorcode, message) { }

        public ServiceException(string message)
            : base(message)
        {
        }

        public ServiceException(string message, Exception exception)
            : base(message, exception) { }

        /// <summary>
        /// Serialization constructor, the one runtime deserialization calls to rebuild a
        /// [Serializable] exception.
        /// </summary>
        protected ServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }
        #endregion
    }
}
