using System;
using Infra.Helper.Error;

namespace Infra.UI.Filters
{
    /// <summary>
    /// Generic exception for UI wherein attribute is passed to help decipher the actual error
    /// </summary>
    public class ClientSideAttributeException : BaseException
    {
        /// <summary>
        /// Create a new client side attribute error
        /// </summary>
        /// <param name="attribute">client side attribute involved in exception</param>
        /// <param name="message">excdeption message</param>
        public ClientSideAttributeException(ClientSideAttribute attribute, string message)
            : base(message)
        {
            this.ClientSideAttribute = attribute;
        }

        /// <summary>
        /// Client Side Attribute that failed
        /// </summary>
        public ClientSideAttribute ClientSideAttribute { get; set; }
    }
}
