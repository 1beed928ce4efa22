namespace Infra.Helper.Common
{
    using System;
    using System.Configuration;
    using Infra.Helper.Error;
    using Infra.Helper.Cache;
    using System.Diagnostics;

    /// <summary>
    /// This class read all seeting that are stored in config file and provided to caller in the form
    /// they will be comsuming. So one place to manage the configuation setting this class should be used
    /// It is extesible and open for any other ocnfiguration setting we reequire
    /// </summary>
    public static class ConfigManager
    {
        /// <summary>
        /// Read the Value for the Trace category
        /// </summary>
        /// <param name="ApplCode">The application unique code</param>
        /// <returns>Whether to have trace on or off</returns>
        private static string GetTraceLoggerSetting(string ApplCode)
        {
            return "ON";
        }

        /// <summary>
        /// Read the Value for Info Trace Category
        /// </summary>
        /// <param name="ApplCode">Application System Unique Code</param>
        /// <returns>Info Trace setting</returns>
        public static string GetLogInfoCategory(string ApplCode)
        {
            return GetTraceLoggerSetting(ApplCode);
        }

        /// <summary>
        /// Read the Value for Warning Trace Category
        /// </summary>
        /// <param name="ApplCode">Application System Unique Code</param>
        /// <returns>Warning Trace setting</returns>
        public static string GetLogWarningCategory(string ApplCode)
        {
            return GetTraceLoggerSetting(ApplCode);
        }

        /// <summary>
        /// Read the Value for Error Trace Category
        /// </summary>
        /// <param name="ApplCode">Application System Unique Code</param>
        /// <returns>Error Trace setting</returns>
        public static string GetLogErrorCategory(string ApplCode)
        {
            return GetTraceLoggerSetting(ApplCode);
        }

        /// <summary>
        /// Lock Refereance file path
        /// </summary>
        /// <returns>Lockref file path</returns>
        public static string GetLockRefDataFilePath
        {
            get
            {               
                return GetAppSettingsSectionValue("LOCKREFFILEPATH");
            }
        }

        /// <summary>
        /// Lock reference cache name
        /// </summary>
        /// <returns>Lockref cache name</returns>
        public static string GetLockRefCacheName
        {
            get
            {             
                return GetAppSettingsSectionValue("LOCKREFCACHE");
            }
        }

        /// <summary>
        /// external client-server message  file path
        /// </summary>
        /// <returns>message file path</returns>
        public static string GetMessageDataFilePath
        {
            get
            {             
                return GetAppSettingsSectionValue("MESSAGEFILEPATH");
            }
        }

        /// <summary>
        /// Message cache name
        /// </summary>
        /// <returns>message cache name</returns>
        public static string GetMessageCacheName
        {
            get
            {            
                return GetAppSettingsSectionValue("MESSAGECACHE");
            }
        }

        /// <summary>
        /// Get the application session listener fully quallified name
        /// </summary>
        /// <returns>Listener name to be used</returns>
        public static string GetApplicationSessionListener
        {
            get
            {             
                return GetAppSettingsSectionValue("APPLICATIONSESSIONLISTENER");
            }
        }

        /// <summary>
        /// Get whether Oracle Notification service is enabled or not
        /// true - enabled, false - disabled
        /// </summary>
        /// <returns>Whether Oracle Notification service is enabled or not</returns>
        public static bool IsOraNotificationServiceEnable
        {
            get
            {              
                if (GetAppSettingsSectionValue("ORANOTIFICATIONSERVICE").Equals("ENABLE"))
                {
                    return true;
                }
                                
                return false;
            }
        }

        /// <summary>
        /// Get the whether to use cache. 
        /// Unless N - cache will be bypasssed in all scenatio irrespective of other config setting
        /// </summary>
        /// <returns>Whether to use cache</returns>
        public static bool IgnoreCache
        {
            get
            {             
                if (GetAppSettingsSectionValue("IGNORECACHE").Equals("N"))
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Get the cache name. 
        /// </summary>
        /// <returns>Cache name to be used for application. This is the Ncache name defined as per deploymnet target</returns>
        public static string GetCacheName
        {
            get
            {              
                return GetAppSettingsSectionValue("CACHENAME");
            }
        }

        /// <summary>
        /// Get the Error handler exception policy value for the data access layer
        /// </summary>
        /// <returns>Exception policy value for the data access layer</returns>
        public static string GetDALExceptionPolicy
        {
            get
            {             
                return GetAppSettingsSectionValue("DALEXCEPTIONPOLICY");
            }
        }

        /// <summary>
        /// Get the Error handler exception policy value for the business logic layer
        /// </summary>
        /// <returns>Exception policy value for the business logic layer</returns>
        public static string GetBLExceptionPolicy
        {
            get
            {              
                return GetAppSettingsSectionValue("BLEXCEPTIONPOLICY");
            }
        }

        /// <summary>
        /// Get the Error handler exception policy value for the user interface and logic layer
        /// </summary>
        /// <returns>Exception policy value for the user interface and logic layer</returns>
        public static string GetUILExceptionPolicy
        {
            get
            {             
                return GetAppSettingsSectionValue("UILEXCEPTIONPOLICY");
            }
        }

        /// <summary>
        /// Get the Error handler exception policy value for the common layer
        /// </summary>
        /// <returns>Exception policy value for the common layer</returns>
        public static string GetCLExceptionPolicy
        {
            get
            {             
                return GetAppSettingsSectionValue("CLEXCEPTIONPOLICY");
            }
        }

        /// <summary>
        /// Get the Error handler exception policy value for the service layer
        /// </summary>
        /// <returns>Exception policy value for the service layer</returns>
        public static string GetSVLExceptionPolicy
        {
            get
            {             
                return GetAppSettingsSectionValue("SVLEXCEPTIONPOLICY");
            }
        }

        /// <summary>
        /// Get the configuration source for the validation
        /// </summary>
        /// <param name="strBusinessObject">String name </param>
        /// <returns>Configuration source</returns>
        public static Tuple<string, string> GetValiDationConfig(string strBusinessObject)
        {          
            string strValidationConfigValue = GetAppSettingsSectionValue(strBusinessObject);

            string[] strValues = strValidationConfigValue.Split(',');
            if (strValues.Length < 2)
            {
                throw new ArgumentException("Validation config setting must have file path and default rule");
            }

            return Tuple.Create(strValues[0], strValues[1]);
        }

        /// <summary>
        ////// Gets the Value for a given key from the appsettings section of config file
        //////</summary>
        /// <param name="strKeyName">Key Name Whos value is needed</param>
        /// <returns>gets the App setting settings</returns>        
        private static string GetAppSettingsSectionValue(string strKeyName)
        {
            if (string.IsNullOrEmpty(strKeyName))
            {
                throw new BaseException("App Setting Key is null or empty");
            }

            string strKeyValue = ConfigurationManager.AppSettings[strKeyName];
            if (string.IsNullOrEmpty(strKeyValue))
            {
                throw new BaseException("App Setting Key is null or empty");
            }

            return strKeyValue;
        }

        /// <summary>
        /// Whether DBEnv setup need to be triggered
        /// If True - then when ever SP runs it will set USER CONTEXT In Session
        /// Why is this required?
        /// To store audit trial in each table. Each sp then updates the LastMaintId with
        /// the logged in user name. It, then need to be read from Oracle environmnet. 
        /// It require to be done per session.
        /// </summary>
        /// <returns>whether db Session Needs to be set</returns>
        public static bool IsDBEnvSetUpRequired()
        {
            if (GetAppSettingsSectionValue("DBENVSETUP").Equals("TRUE"))
            {
                return true;
            }

            return false;
        }
    }
}
