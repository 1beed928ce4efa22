using System.Configuration;
using System.Linq;
using System.Xml.Linq;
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
            // Written as XML: under Mono, Configuration.Save dropped the other keys once the loaded
            // configuration was replaced (ReadConfigAfresh).
            string file = System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            XDocument config = XDocument.Load(file);
            XElement settings = config.Root.Element("appSettings");
            if (settings == null) config.Root.AddFirst(settings = new XElement("appSettings"));
            settings.Elements("add").Where(e => (string)e.Attribute("key") == key).Remove();
            if (value != null) settings.Add(new XElement("add", new XAttribute("key", key), new XAttribute("value", value)));
            config.Save(file);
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
