/*
 * Defines the serializable base exception for the helpers and a data-store subclass. An error code
 * and a message can be packed into one Message string joined by "@", and ErrorCode and ErrorDesc
 * read the parts back out of Message through Utility.
 */
using System;
using Infra.Helper.Common;
using System.Runtime.Serialization;
namespace Infra.Helper.Error
{
    [Serializable()]
    public partial class BaseException : Exception
    {
        public String ErrorCode
        {
            get { return Utility.ErrorCode(Message); }
        }

        public String ErrorDesc
        {
            get { return Utility.ErrorDesc(Message); }
        }

        public BaseException()
        {
        }

        public BaseException(Exception exception) :
            base(exception.Message, exception)
        {

        }

        /// <summary>
        /// Example: ("E100", " Not found ") gives Message "E100@Not found"; a null message fails in
        /// Trim before the base constructor runs.
        /// </summary>
        public BaseException(String errorcode, String message) :
            base(errorcode + "@" + message.Trim())
        {

        }

        public BaseException(String message) :
            base(message)
        {

        }

        public BaseException(String message, Exception exception) :
            base(message, exception){ }

        protected BaseException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable()]
    public class DataStoreException : BaseException
    {
        public DataStoreException()
        {
        }

        public DataStoreException(String errorcode, String message) : base(errorcode, message)
        { }

        /// <summary>
        /// Keeps the caught exception as InnerException but replaces its text with the form
        /// produced by ExceptionManager.FormateDataStoreExceptionMsg.
        /// </summary>
        public DataStoreException(Exception exception) :
            base(ExceptionManager.FormateDataStoreExceptionMsg(exception.Message), exception)
        { }

        public DataStoreException(String message) :
            base(message)
        {
        }

        public DataStoreException(String message, Exception exception) :
            base(message, exception) { }

        protected DataStoreException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
