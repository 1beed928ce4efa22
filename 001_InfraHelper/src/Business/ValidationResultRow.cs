/*
 * Holds one validation finding as a key and message pair.
 */
using System;

using Infra.Helper.Error;

namespace Infra.Helper.Business
{
    public class ValidationResultRow
    {
        private string _key;
        private string _message;

        public String Key
        {
            get { return this._key; }
            set { this._key = value; }
        }

        public String Message
        {
            get { return this._message; }
            set { this._message = value; }
        }

        public ValidationResultRow() { }

        /// <summary>
        /// The two-argument constructor rejects a null or empty key or message with BLException,
        /// while the parameterless constructor and the setters accept any value, including null.
        /// </summary>
        public ValidationResultRow(string strKey, string strMessage)
        {
            if (string.IsNullOrEmpty(strKey) || string.IsNullOrEmpty(strMessage))
                throw new BLException("ValidationResultRow argument can't be null");

            this.Key = strKey;
            this.Message = strMessage;
        }
    }
}
