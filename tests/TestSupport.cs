using System.Configuration;
using System.Linq;
using System.Reflection;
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
        public static void SetAppSetting(string key, string value)
        {
            // Written as XML: under Mono, Configuration.Save dropped the other keys once the loaded
            // configuration was reset (below).
            string file = System.AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            XDocument config = XDocument.Load(file);
            XElement settings = config.Root.Element("appSettings");
            if (settings == null) config.Root.AddFirst(settings = new XElement("appSettings"));
            settings.Elements("add").Where(e => (string)e.Attribute("key") == key).Remove();
            if (value != null) settings.Add(new XElement("add", new XAttribute("key", key), new XAttribute("value", value)));
            config.Save(file);
            ConfigurationManager.RefreshSection("appSettings");
            // Mono keeps the configuration it loaded first and ignores RefreshSection: drop it, so the
            // next read loads the file again.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            FieldInfo loaded = system.GetType().GetField("cfg", BindingFlags.NonPublic | BindingFlags.Instance);
            if (loaded != null) loaded.SetValue(system, null);
        }

        public static UnityContainer NewContainer()
        {
            var container = new UnityContainer();
            ServiceLocator.SetLocatorProvider(() => new UnityServiceLocator(container));
            return container;
        }
    }
}
