/*
 * Plain data holder for one log entry: title, message, a dictionary of extra named values and the
 * AppContext it was written from.
 */
using System;
using System.Collections.Generic;
using Infra.Helper.Common;
using AppContext = Infra.Helper.Common.AppContext;

namespace Infra.Helper.Log
{
    public class Log
    {
        private string strTitle;
        private string strMessage;
        /// <summary>
        /// Not created by the constructor, so ExtendedProperties stays null until a caller assigns
        /// a dictionary.
        /// </summary>
        IDictionary<string, object> m_ExtendedProperties;
        private AppContext m_AppContext;

        public Log() { }

        public string Title
        {
            get { return strTitle; }
            set { strTitle = value; }
        }

        public string Message
        {
            get { return strMessage; }
            set { strMessage = value; }
        }

        public IDictionary<string, object> ExtendedProperties
        {
            get { return m_ExtendedProperties; }
            set { m_ExtendedProperties = value; }
        }


        public AppContext AppContext
        {
            get { return m_AppContext; }
            set { m_AppContext = value; }
        }
    }
}
