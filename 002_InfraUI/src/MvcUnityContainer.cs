/*
 * Holds process-wide state: a settable static Unity container, and the configuration settings that
 * ConfigManager stores when it is constructed; its Execute step does nothing, so the settings are
 * available as soon as an instance exists.
 */
using System.Web;
using System.Security.Policy;
using System.Web.Routing;
using System.Web.Mvc;

using Microsoft.Practices.Unity.Configuration;
using Microsoft.Practices.Unity;
using AutoMapper;
using Infra.Helper.Common;
using Infra.Helper.Error;

namespace Infra.UI
{
    /// <summary>
    /// Container object to access Unity IoC.
    /// 
    /// For accessing an instance of MvcUnityContainer,
    /// the target assembly should reference
    /// Infra.UI assembly.
    /// Otherwise, static dependency injection 
    /// management cannot take place.
    /// </summary>
    public static class MvcUnityContainer
    {
        /// <summary>
        /// An instance of UnityContainer.
        /// </summary>
        public static IUnityContainer Container { get; set; }
    }

    /// <summary>
    /// ConfigManager implements IBootstrapperTask
    /// and keeps the configuration settings it receives
    /// in a static property.
    /// </summary>
    public class ConfigManager : IBootstrapperTask
    {
        /// <summary>
        /// Constructor storing the given configuration settings.
        /// </summary>
        public ConfigManager(IConfigurationSettings value)
        {
            // A static assignment, so every new ConfigManager replaces the settings seen by all
            // callers.
            Settings = value;
        }

        /// <summary>
        /// Readable everywhere but set only through the constructor; null until the first instance
        /// is made.
        /// </summary>
        public static IConfigurationSettings Settings { get; private set; }

        #region IBootStrapperTask implementation

        /// <summary>
        /// Bootstrapper task entry point.
        /// </summary>
        public void Execute()
        {
        }

        #endregion IBootStrapperTask implementation

    }
}
