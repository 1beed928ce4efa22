namespace Infra.Helper.Error
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Exception raised by the caching layer.
    /// </summary>
    [Serializable]
    public class CacheException : BaseException
    {
        /// <summary>
        /// Parameterless construtor
        /// </summary>
        public CacheException()
        {
        }

        /// <summary>
        /// Parameterized construtor
        /// </summary>
        /// <param name="errorcode">Error Code</param>
        /// <param name="message">Message</param>
        public CacheException(string errorcode, string message)
            : base(errorcode, message)
        {
        }

        /// <summary>
        /// Parameterized construtor
        /// </summary>
        /// <param name="message">Message</param>
        public CacheException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Parameterized construtor
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="exception">Inner exception</param>
        public CacheException(string message, Exception exception)
            : base(message, exception)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheException" /> class
        /// </summary>
        /// <param name="info">serialized object data about the exception being thrown </param>
        /// <param name="context">contextual information about the source or destination</param>
        protected CacheException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
