using System.Configuration;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Unity;
using Xunit;

// The libraries keep process-wide state (service locator, settings, session, HttpContext).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Infra.Tests
{
    /// <summary>
    /// What a host sets up for the libraries: settings and the container behind DIContainer.
    /// </summary>
    public static class TestSupport
    {
        static TestSupport()
        {
            ReadConfigAfresh();
        }

        /// <summary>
        /// Under Mono RefreshSection reloads nothing, and System.Web once started reads settings from a web.config
        /// (none here): start System.Web, then read this test configuration file afresh.
        /// </summary>
        public static void ReadConfigAfresh()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(System.Web.HttpRuntime).TypeHandle);
            object system = System.Activator.CreateInstance(typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem"), true);
            typeof(ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, system);
        }

        public static void SetAppSetting(string key, string value)
        {
            var map = new ExeConfigurationFileMap { ExeConfigFilename = System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(key);
            if (value != null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
            ReadConfigAfresh();
        }

        public static UnityContainer NewContainer()
        {
            var container = new UnityContainer();
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(container));
            return container;
        }
    }
}
