using System;
using System.Collections.Generic;
using System.Linq;

using System.Configuration;

using Infra.Helper.Error;

namespace Infra.UI
{
    /// <summary>
    /// Centralized location for go out to the app settings config and retrieve values
    /// </summary>
    public static class AppSettingsManager
    {
        /// <summary>
        /// (NEW) Name of the current theme that should be attached.
        /// </summary>
        public static string CurrentThemeName
        {
            get
            {
                return AppSettingsManager.GetAppSettingsSectionValue("THEME");
            }
        }


        /// <summary>
        /// Load the registered unity containers into the unity framework
        /// </summary>
        public static List<string> GetRegisteredUnityModules()
        {
            try
            {
                return new List<string>(AppSettingsManager.GetAppSettingsSectionValue("UNITY-REGISTRATION").Split(','));
            }
            catch (BaseException)
            {
                return new List<string>();
            }
        }



        #region Helpers

        /// <summary>
        /// Provides the specified value for the key specified in the config file.
        /// </summary>
        /// <param name="KeyName">key to find the value</param>
        /// <returns>the value from the app setting config element</returns>
        private static string GetAppSettingsSectionValue(string KeyName)
        {
            if (String.IsNullOrEmpty(KeyName))
                throw new BaseException("-1001@App Setting Key is null or empty");

            string Value = ConfigurationManager.AppSettings[KeyName];

            if (string.IsNullOrEmpty(Value))
                throw new BaseException("-1001@Invalid App Setting Key");

            return Value;
        }



        #endregion




    }
}
