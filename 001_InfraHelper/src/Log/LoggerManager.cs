#region NameSpaces

using System;
using System.Collections.Generic;
using Oracle.DataAccess.Client;
using System.Collections;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Diagnostics;
using Infra.Helper.Error;
using System.Globalization;
using Infra.Helper.Common;
using AppContext = Infra.Helper.Common.AppContext;


#endregion

namespace Infra.Helper.Log
{
    /// <summary>
    /// Manages Internal Logging and Notification Logging
    /// </summary>
    public static class LoggerManager
    {
        private static LogEntry GetLogEntryObject(Log log)
        {
            if (log == null)
                throw new BaseException("GetLogEntryObject argument can't be null");

            LogEntry logEntry = new LogEntry();
            IDictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("Program", log.AppContext.Program);
            dict.Add("ParentProgram", log.AppContext.ParentProgram);
            dict.Add("LoggedUser", log.AppContext.User);
            dict.Add("CallStack", Environment.StackTrace);

            if (log.ExtendedProperties != null)
            {
                foreach (KeyValuePair<string, object> kvp in log.ExtendedProperties)
                {
                    dict.Add(kvp.Key, kvp.Value);
                }
            }

            logEntry.ExtendedProperties = dict;
            logEntry.Title = log.Title;

            if (String.IsNullOrEmpty(log.AppContext.ExecutionPath))
                logEntry.Message = log.Message;
            else
                logEntry.Message = log.Message + " - Execution Path:- " + log.AppContext.ExecutionPath;

            return logEntry;
        }

        /// <summary>
        /// Creates the Log with the data passed
        /// </summary>
        /// <param name="Title">Title of the Log Message</param>
        /// <param name="Message">Message</param>
        /// <param name="AppContext">AppContext Object that holds the requestor, program name etc</param>
        /// <param name="ExtendedProperty">ExtenedProperty object</param>
        /// <returns>Log</returns>
        private static Log CreateLogObject(String Title, String Message, AppContext AppContext = null, object ExtendedProperty = null)
        {
            Log log = new Log();
            log.Title = Title;
            log.Message = Message;

            if (AppContext == null)
                AppContext = Utility.ReadAPPContext(5);

            log.AppContext = AppContext;
            return log;
        }

        /// <summary>
        /// Logs the Error
        /// </summary>
        /// <param name="log">log object</param>
        /// <exception cref="Infra.Helper.Error.BaseException">The exception is thrown in case of improper inputs or failures</exception>
        /// <example>
        /// try
        /// {
        /// //Code goes here
        /// }
        /// catch(Exception ex)
        /// {
        ///     LoggerManager.LogError(new Log("This is the test error msg message.", "Data-layer", "CustomRole"));
        /// } 
        /// </example>
        public static void LogError(Log log)
        {
            if (log == null)
                throw new BaseException("LogError argument can't be null");

            try
            {
                if (log.AppContext == null)
                    log.AppContext = Infra.Helper.Common.Utility.ReadAPPContext(4);

                LogEntry logEntry = GetLogEntryObject(log);
                logEntry.Severity = TraceEventType.Error;
                logEntry.Categories.Add(LogCategory.Error);

                if (ConfigManager.GetLogErrorCategory(log.AppContext.ApplCode).ToUpper(CultureInfo.InvariantCulture).Equals("ON"))
                    Logger.Write(logEntry);
            }
            catch (OracleException ex)
            {
                ExceptionManager.HandleDataLayerException(ex, false);
            }
        }

        /// <summary>
        /// Logs the Error
        /// </summary>
        /// <param name="Title">The title of the log entry</param>
        /// <param name="Message">Log message</param>
        public static void LogError(String Title, string Message)
        {
            LogError(Title, Message, null);
        }

        /// <summary>
        /// Logs the Error
        /// </summary>
        /// <param name="Title">The title of the log entry</param>
        /// <param name="Message">The message of the log entry</param>
        /// <param name="AppContext">Extended Properties</param>
        public static void LogError(String Title, string Message, AppContext AppContext = null)
        {
            if (String.IsNullOrEmpty(Title) || String.IsNullOrEmpty(Message))
                throw new BaseException("LogError argument can't be null");

            LogError(CreateLogObject(Title, Message, AppContext));
        }

        /// <summary>
        /// Logs the Warning
        /// </summary>
        /// <param name="log">log object</param>
        /// <exception cref="Infra.Helper.Error.BaseException">The exception is thrown in case of improper inputs or failures</exception>
        /// <example>
        /// try
        /// {
        /// //Code goes here
        /// }
        /// catch(Exception ex)
        /// {
        ///     LoggerManager.LogWarning(new Log("This is the test error msg message.", "Data-layer", "CustomRole"));
        /// } 
        /// </example>

        public static void LogWarning(Log log)
        {
            if (log == null)
                throw new BaseException("LogWarning argument can't be null");

            try
            {
                if (log.AppContext == null)
                    log.AppContext = Infra.Helper.Common.Utility.ReadAPPContext(4);

                LogEntry logEntry = GetLogEntryObject(log);
                logEntry.Severity = TraceEventType.Warning;
                logEntry.Categories.Add(LogCategory.Warning);

                if (ConfigManager.GetLogWarningCategory(log.AppContext.ApplCode).ToUpper(CultureInfo.InvariantCulture).Equals("ON"))
                    Logger.Write(logEntry);
            }
            catch (OracleException ex)
            {
                ExceptionManager.HandleDataLayerException(ex, false);
            }
        }

        /// <summary>
        /// Logs the Warning
        /// </summary>
        /// <param name="Title">The title of the log entry</param>
        /// <param name="Message">The message of the log entry</param>
        public static void LogWarning(String Title, string Message)
        {
            LogWarning(Title, Message, null);
        }

        /// <summary>
        /// Logs the Warning
        /// </summary>
        /// <param name="Title">The title of the log entry</param>
        /// <param name="Message">The message of the log entry</param>
        /// <param name="AppContext">Extended Properties</param>
        public static void LogWarning(String Title, string Message, AppContext AppContext = null)
        {
            if (String.IsNullOrEmpty(Title) || String.IsNullOrEmpty(Message))
                throw new BaseException("LogWarning argument can't be null");

            LogWarning(CreateLogObject(Title, Message, AppContext));
        }

        /// <summary>
        /// Logs the Information
        /// </summary>
        /// <param name="log">log object</param>
        /// <exception cref="Infra.Helper.Error.BaseException">The exception is thrown in case of improper inputs or failures</exception>
        /// <example>
        /// try
        /// {
        /// //Code goes here
        /// }
        /// catch(Exception ex)
        /// {
        ///     LoggerManager.LogInformation(new Log("This is the test error msg message.", "Data-layer", "CustomRole"));
        /// } 
        /// </example>

        public static void LogInformation(Log log)
        {
            if (log == null)
                throw new BaseException("LogInformation argument can't be null");

            try
            {
                if (log.AppContext == null)
                    log.AppContext = Infra.Helper.Common.Utility.ReadAPPContext(4);

                LogEntry logEntry = GetLogEntryObject(log);
                logEntry.Severity = TraceEventType.Information;
                logEntry.Categories.Add(LogCategory.Information);

                if (ConfigManager.GetLogInfoCategory(log.AppContext.ApplCode).ToUpper(CultureInfo.InvariantCulture).Equals("ON"))
                    Logger.Write(logEntry);
            }
            catch (OracleException ex)
            {
                ExceptionManager.HandleDataLayerException(ex, false);
            }
        }

        /// <summary>
        /// Logs the Information
        /// </summary>
        /// <param name="Title">The title of the log entry</param>
        /// <param name="Message">The message of the log entry</param>
        public static void LogInformation(String Title, string Message)
        {
            LogInformation(Title, Message, null);
        }

        /// <summary>
        /// Logs the Information
        /// </summary>
        /// <param name="Title">The title of the log entry</param>
        /// <param name="Message">The message of the log entry</param>
        /// <param name="AppContext">Extended Properties</param>
        public static void LogInformation(String Title, string Message, AppContext AppContext = null)
        {
            if (String.IsNullOrEmpty(Title) || String.IsNullOrEmpty(Message))
                throw new BaseException("LogInformation argument can't be null");

            LogInformation(CreateLogObject(Title, Message, AppContext));
        }
    }
}
